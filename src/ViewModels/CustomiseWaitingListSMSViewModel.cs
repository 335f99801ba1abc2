/*
 * Lets the user edit the SMS text for one waiting list entry, showing a live preview and an SMS
 * count, and posts the text to an API endpoint chosen by message type. The constructor loads the
 * default templates and then picks the first type. That type's setter fills origText, currentText
 * and revertText from the entry's saved custom text, or from the template when there is none.
 * Editing currentText sets IsTextChanged, which shows the Save button and makes switching type or
 * closing ask to save first. save posts an empty text while isDefault is set. On success it copies
 * the text onto the waiting list entry and clears IsTextChanged, which callers check to tell
 * success from failure.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SpecialOrders_Calnetec.Models;
using System;
using CommunityToolkit.Mvvm.Input;
using RestSharp;
using Newtonsoft.Json;
using SpecialOrders_Calnetec.ViewModels.Common;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class CustomiseWaitingListSMSViewModel : ViewModelBase
    {
        private Window _currentWindow;
        private string _currentText;
        bool isTextChanged = false;
        /// <summary>
        /// Text last loaded for the selected type; the currentText setter compares against it to
        /// decide whether to set IsTextChanged.
        /// </summary>
        string origText;
        /// <summary>
        /// Default template of the selected type, which revert puts back into currentText.
        /// </summary>
        string revertText;
        string _convertedText;
        SpecialOrders_Calnetec.Models.SMSType _selectedSMSType;
        bool _isDefault;
        bool _isCustomEnabled;
        List<CustomSMS> _origSMSList;

        WaitingListViewModel currentWaitingList { get; set; }
        /// <summary>
        /// Order matters: currentWaitingList and origSMSList must be set before SelectedSMSType,
        /// because its setter reads both. IsTextChanged is still false at that point, so the setter
        /// does not prompt even though currentWindow is not yet set.
        /// </summary>
        public CustomiseWaitingListSMSViewModel(Window curWindow, WaitingListViewModel _currentWaitingList)
        {
            currentWaitingList = _currentWaitingList;
            getOriginalList();
            SelectedSMSType = SMSType.WaitingListAdded;
            
            currentWindow = curWindow;
            SaveCommand = new RelayCommand(save);
            CloseCommand = new RelayCommand(closeWindow);
            UnlockCommand = new RelayCommand(unlock);
            RevertCommand = new RelayCommand(revert);
        }

        private void getOriginalList()
        {
            // Fetches all templates in one call, and only from the constructor, so the templates
            // stay as they were when the window opened.
            origSMSList =  CalnetecApi.Select<List<CustomSMS>>(Method.Get, APICalls.SMS.Get, "", null, "", "");
        }
        public ICommand RevertCommand { get; }
        public ICommand UnlockCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand CloseCommand { get; }

        private void save()
        {
            // An empty text stands for the default template, because the SelectedSMSType setter
            // treats an empty custom text as none and loads the template instead.
            var _text = isDefault ? "" : currentText;
            var jsonString = JsonConvert.SerializeObject(new SpecialOrders_Calnetec.Models.WaitingListSMS() { SMSText = _text, orderBatchID = currentWaitingList.orderBatchID });

            // The endpoint comes from APIString, so the text goes to the update call of the type
            // that is selected now.
            var _res = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Post, APIString, "", jsonString, "", true,true, ""));
            if (_res.Result)
            {
                // Keeping the saved text on the entry means that switching back to this type later
                // loads it as the custom text, or loads the template when it was saved empty.
                switch (SelectedSMSType)
                {
                    case SMSType.WaitingListAdded:
                        currentWaitingList.customAddedSMS = _text;
                        break;
                    case SMSType.WaitingListReminder:
                        currentWaitingList.customReminderSMS = _text;
                        break;
                    case SMSType.WaitingListArrived:
                        currentWaitingList.customArrivedSMS = _text;
                        break;
                }
                // Cleared only on success; closeWindow and the SelectedSMSType setter read this
                // flag after calling save to tell whether it worked.
                IsTextChanged = false;
                ServiceManager.ShowNotification("SMS updated for " + SelectedSMSType.ToSentence(),
                    Notification.Wpf.NotificationType.Information);
            }
            else
            {
                ServiceManager.ShowNotification("Error updating SMS Text for " + SelectedSMSType.ToSentence(),
                    Notification.Wpf.NotificationType.Information);
            }
        }

        private void unlock()
        {
            // Only enables editing: the text and IsTextChanged stay as they are, so the Save
            // button appears only once the user types.
            isDefault = false;
        }

        private void revert()
        {
            if (msgBox.Show(currentWindow, "This will revert the text back to your default template for this message type. Are you sure?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
            {
                // Example: with a saved custom text, revert puts the template into currentText,
                // which differs from origText and so sets IsTextChanged. Saving then posts an
                // empty text because isDefault is true, and this clears the custom text on the
                // entry.
                isDefault = true;
                currentText = revertText;
            }
        }

        private string APIString
        {
            get
            {
                // Any type other than the three waiting list types gives an empty endpoint.
                switch (SelectedSMSType)
                {
                    case SMSType.WaitingListAdded:
                        return APICalls.WaitingLists.UpdateAddedSMS;
                    case SMSType.WaitingListReminder:
                        return APICalls.WaitingLists.UpdateReminderSMS;
                    case SMSType.WaitingListArrived:
                        return APICalls.WaitingLists.UpdateArrivedSMS;
                    default: return "";
                }
            }
        }


        private void closeWindow()
        {
            // This asks only about unsaved edits. Either answer closes the window afterwards,
            // unless the save fails.
            if(IsTextChanged)
            {
                if (msgBox.Show(currentWindow, $"You made a change.  Would you like to save the current SMS text for {SelectedSMSType}?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
                {
                    save();
                    // save clears the flag only on success, so a flag that is still set means the
                    // save failed.
                    if (IsTextChanged)
                    {
                        return;
                    }
                }

            }
            currentWindow.Close();
        }

        public Window currentWindow { get => _currentWindow; set => _currentWindow = value; }

        public string titleText
        {
            get { return "Customise Your Waiting List SMSs - " + currentWaitingList.itemName; }
        }

        public string currentText
        {
            get { return _currentText; }
            set
            {
                // Every edit rebuilds the preview and raises both counts, since they are computed
                // from ConvertedText.
                _currentText = value;
                ConvertedText = replaceTextVariables();
                RaisePropertyChanged("currentText");
                RaisePropertyChanged("ConvertedText");
                RaisePropertyChanged("countCharacters");
                RaisePropertyChanged("countSMS");
                // The flag is only ever set here, never cleared, so typing the text back to
                // origText still leaves it set; only a successful save or a change of type clears
                // it.
                if (origText != currentText)
                {
                    IsTextChanged = true;
                }
            }
        }

        public bool IsTextChanged
        {
            get { return isTextChanged; }
            set
            {
                isTextChanged = value;
                RaisePropertyChanged("IsTextChanged");
                RaisePropertyChanged("btnSaveVis");
            }
        }
        

        public string ConvertedText
        {
            get { return _convertedText; }
            set
            {
                _convertedText= value;
                RaisePropertyChanged("ConvertedText");
            }
        }

        /// <summary>
        /// Builds the preview by replacing each placeholder with a fixed sample value or a value
        /// from the chemist profile settings. string.Replace is case-sensitive, so {firstname} or
        /// any unlisted placeholder stays as typed. Example: "Order {OrderNumber} is here" becomes
        /// "Order 123 is here".
        /// </summary>
        string replaceTextVariables()
        {
            var fName = "John";
            var lName = "Smith";
            var itemName = "Panadol";
            var orderNum = "123";
            var eta = "30 Sep";
            var arrivalDate = "1 Oct";
            return _currentText.Replace("{FirstName}", fName)
                .Replace("{LastName}", lName)
                .Replace("{OrderNumber}", orderNum)
                .Replace("{ItemName}", itemName)
                .Replace("{PharmacyName}", CalnetecMasterSettings.chemistProfile.chemistName)
                .Replace("{PhoneNumber}", CalnetecMasterSettings.chemistProfile.phone)
                .Replace("{ETA}", eta)
                .Replace("{ArrivalDate}", arrivalDate)
                .Replace("{WaitingListWindow}", CalnetecMasterSettings.chemistProfile.waitingListWindow.ToString())
                .Replace("{WaitingListReminderWindow}", CalnetecMasterSettings.chemistProfile.waitingListReminderWindow.ToString());
        }

        public int countCharacters
        {
            // Adds a fixed 15 to the preview length; for example, a 150-character preview counts
            // as 165.
            get { return ConvertedText.Length + 15; }
        }

        public int countSMS
        {
            get
            {
                // Anything over 160 goes in parts of 153 characters each.
                if (countCharacters <= 160) { return 1; }
                else { return (countCharacters + 152) / 153; }
            }
        }

        public SpecialOrders_Calnetec.Models.SMSType SelectedSMSType
        {
            get { return _selectedSMSType; }
            set
            {
                
                // The prompt is built before _selectedSMSType changes, so it names the old type.
                // Answering No drops the edits, because the new type's text replaces them below.
                if(isTextChanged)
                {
                    if (msgBox.Show(currentWindow, "Would you like to save the current SMS text for " + SelectedSMSType.ToSentence() + " ?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
                    {
                        save();
                        // A failed save stays on this type with the edits.
                        if (isTextChanged)
                        {
                            // Raising the event without changing _selectedSMSType makes a bound
                            // selector show the old type again.
                            RaisePropertyChanged("SelectedSMSType");
                            return;
                        }
                    }
                }
                // Setting currentText below may set the flag again.
                IsTextChanged = false;
                _selectedSMSType = value;
                switch (SelectedSMSType)
                {

                    case SMSType.WaitingListAdded:
                        // An empty custom text on the entry means the template is in use and stays
                        // locked; otherwise the saved custom text is loaded unlocked.
                        if (string.IsNullOrEmpty(currentWaitingList.customAddedSMS))
                        {
                            // origText is set before currentText so that the currentText setter
                            // finds them equal and leaves IsTextChanged false.
                            origText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListAdded)).FirstOrDefault().SMSText;
                            currentText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListAdded)).FirstOrDefault().SMSText;
                            isDefault = true;
                        }
                        else
                        {
                            origText = currentWaitingList.customAddedSMS;
                            currentText = currentWaitingList.customAddedSMS;
                            isDefault = false;
                        }

                        // revertText is always the template, whichever text was loaded.
                        revertText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListAdded)).FirstOrDefault().SMSText;
                        break;
                    case SMSType.WaitingListReminder:
                        if(string.IsNullOrEmpty(currentWaitingList.customReminderSMS))
                        {
                            origText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListReminder)).FirstOrDefault().SMSText;
                            currentText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListReminder)).FirstOrDefault().SMSText;
                            isDefault = true;
                        }
                        else
                        {
                            origText = currentWaitingList.customReminderSMS;
                            currentText = currentWaitingList.customReminderSMS;
                            isDefault = false;
                        }
                        revertText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListReminder)).FirstOrDefault().SMSText;
                        break;
                    case SMSType.WaitingListArrived:

                        if (string.IsNullOrEmpty(currentWaitingList.customArrivedSMS))
                        {
                            origText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListArrived)).FirstOrDefault().SMSText;
                            currentText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListArrived)).FirstOrDefault().SMSText;
                            isDefault = true;
                        }
                        else
                        {
                            origText = currentWaitingList.customArrivedSMS;
                            currentText = currentWaitingList.customArrivedSMS;
                            isDefault = false;
                        }
                        revertText = origSMSList.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListArrived)).FirstOrDefault().SMSText;
                        break;
                }





                // A type not handled by the switch keeps the previous texts, and only these
                // notifications run.
                RaisePropertyChanged("SelectedSMSType");
                RaisePropertyChanged("notWaitingListsVis");
                RaisePropertyChanged("onlyWaitingListVis");
                RaisePropertyChanged("currentText");
                RaisePropertyChanged("CustomiseButtonVis");
                RaisePropertyChanged("RevertButtonVis");
            }
        }
        
        public bool isDefault
        {
            get { return _isDefault; }
            // Keeps isCustomEnabled as the inverse and swaps the two buttons: while default,
            // Customise shows and Revert is hidden, and after unlock it is the reverse.
            set
            {
                _isDefault = value;
                isCustomEnabled = !value;
                RaisePropertyChanged("isDefault");
                RaisePropertyChanged("CustomiseButtonVis");
                RaisePropertyChanged("RevertButtonVis");
                RaisePropertyChanged("isCustomEnabled");
            }
        }
        
        public bool isCustomEnabled
        {
            get { return _isCustomEnabled; }
            set
            {
                _isCustomEnabled = value;
                RaisePropertyChanged("isCustomEnabled");
            }
        }

        public Visibility CustomiseButtonVis
        {
            get
            {
                if (isDefault) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }

        public Visibility RevertButtonVis
        {
            get
            {
                if (isDefault) { return Visibility.Collapsed; }
                else { return Visibility.Visible; }
            }
        }
        /// <summary>
        /// notWaitingListsVis and onlyWaitingListVis are always opposite: the three waiting list
        /// types show the waiting-list-only parts and hide the others.
        /// </summary>
        public Visibility notWaitingListsVis
        {
            get
            {
                switch (SelectedSMSType)
                {
                    case SMSType.WaitingListAdded:
                        return Visibility.Collapsed;
                    case SMSType.WaitingListReminder:
                        return Visibility.Collapsed;
                    case SMSType.WaitingListArrived:
                        return Visibility.Collapsed;
                    default: 
                        return Visibility.Visible;
                }
            }
        }

        public Visibility btnSaveVis
        {
            get
            {
                // Visible only while there are unsaved edits; the IsTextChanged setter raises this
                // name on every assignment.
                if (isTextChanged) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }

        public Visibility onlyWaitingListVis
        {
            get
            {
                switch (SelectedSMSType)
                {
                    case SMSType.WaitingListAdded:
                        return Visibility.Visible;
                    case SMSType.WaitingListReminder:
                        return Visibility.Visible;
                    case SMSType.WaitingListArrived:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        public List<CustomSMS> origSMSList { get => _origSMSList; set { _origSMSList = value; RaisePropertyChanged("origSMSList"); } }
    }
}
