/*
 * Edits the pharmacy's custom SMS template for one SMSType at a time, working on the list held in
 * the shared settings. Selecting a type loads its stored text as both the original and the current
 * text. Each edit refreshes a preview with sample values filled in, updates the character and
 * message counts, and marks the text as changed. Saving sends the type and text to the API and, on
 * success, writes the text back into the in-memory list and clears the changed flag. Switching
 * type or closing with unsaved edits offers a save and stays put if that save fails.
 */
using CommunityToolkit.Mvvm.Input;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
        public class CustomiseSMSViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private Window _currentWindow;
        private string currentText;
        private bool isTextChanged;
        private string origText;
        private string _convertedText;
        public CustomiseSMSViewModel(Window curWindow)
        {
            // SMSList must be set before SelectedSMSType, because that setter looks up the
            // selected type's text in it. The window is assigned afterwards, which works only
            // because no edit is pending yet, so no prompt needs a window.
            SMSList = CalnetecMasterSettings.PharmacyCustomSMS;
            SelectedSMSType = SMSType.Requested;
            currentWindow = curWindow;
            SaveCommand = new RelayCommand(save);
            CloseCommand = new RelayCommand(closeWindow);
        }
        public ICommand SaveCommand { get; }

        public ICommand CloseCommand { get; }

        void save()
        {
            CustomSMS sms = new CustomSMS()
            {
                SMSText = currentText,
                SMSTypeEnum = SelectedSMSType
            };

            if (CalnetecApi.Update(APICalls.SMS.Update, sms))
            {
                // Updating the cached entry means that switching away and back shows the saved
                // text without another API call.
                SMSList.Where(p => p.SMSTypeEnum.Equals(SelectedSMSType)).FirstOrDefault().SMSText = currentText;
                IsTextChanged = false;
                ServiceManager.ShowNotification("SMS updated for " + SelectedSMSType.ToSentence());
            }
            else
            {
                ServiceManager.ShowNotification("Error updating SMS Text for " + SelectedSMSType.ToSentence());
            }
        }

        void closeWindow()
        {
            // Declining the prompt discards the edits and closes the window.
            if (IsTextChanged)
            {
                // save? 
                if (msgBox.Show(currentWindow, "You made a change.  Would you like to save the current SMS text for " + SelectedSMSType + "?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    this.save();
                    // A failed save keeps the window open with the edits.
                    if (IsTextChanged)
                    {
                        return;
                    }
                }
            }
            currentWindow.Close();
        }
        public Window currentWindow
        {
            get { return _currentWindow; }
            set { _currentWindow = value; }
        }
        public string CurrentText
        {
            get
            {
                return currentText;
            }
            set
            {
                currentText = value;
                // The preview is rebuilt before the notifications go out, so countCharacters and
                // countSMS read the new text.
                ConvertedText = replaceTextVariables();
                RaisePropertyChanged(nameof(CurrentText));
                RaisePropertyChanged(nameof(ConvertedText));
                RaisePropertyChanged(nameof(countCharacters));
                RaisePropertyChanged(nameof(countSMS));
                // Once set, the flag is not cleared here, even if the text is typed back to the
                // original; only a successful save or a type switch clears it.
                if (origText != CurrentText)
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
              RaisePropertyChanged(nameof(IsTextChanged));
                // The save button's visibility is derived from this flag, so it is notified
                // alongside it.
                RaisePropertyChanged(nameof(btnSaveVis));
            }
        }
        public string ConvertedText
        {
            get
            {
                return _convertedText;
            }
            set
            {
                _convertedText = value;
                RaisePropertyChanged(nameof(ConvertedText));
            }
        }
        /// <summary>
        /// Swaps each placeholder for a fixed sample value or a value from the chemist profile.
        /// Matching is exact and case-sensitive, so "{OrderNumber}" becomes "123" but
        /// "{ordernumber}" is left as typed.
        /// </summary>
        string replaceTextVariables()
        {
            string firstName = "John";
            string lastName = "Smith";
            string orderItemName = "Panadol";
            string orderNumber = "123";
            string Eta = "30 Sep";
            string ArrivalDate = "1 Oct";

            return currentText.Replace("{FirstName}", firstName)
                .Replace("{LastName}", lastName)
                .Replace("{OrderNumber}", orderNumber)
                .Replace("{ItemName}", orderItemName)
                .Replace("{PharmacyName}",CalnetecMasterSettings.chemistProfile.chemistName)
                .Replace("{PhoneNumber}", CalnetecMasterSettings.chemistProfile.phone)
                .Replace("{ETA}", Eta)
                .Replace("{ArrivalDate}", ArrivalDate)
                .Replace("{WaitingListWindow}", CalnetecMasterSettings.chemistProfile.waitingListWindow.ToString())
                .Replace("{WaitingListReminderWindow}", CalnetecMasterSettings.chemistProfile.waitingListReminderWindow.ToString())
                ;
        }

        public int countCharacters
        {
            get
            {
                // Adds a fixed 15 to the preview length, so an empty preview counts as 15
                // characters.
                return ConvertedText.Length + 15;
            }
        }
        public int countSMS
        {
            get
            {
                // Up to 160 characters counts as one message; beyond that the count rounds up,
                // e.g. 161 gives (161 + 152) / 153 = 2 and 307 gives 459 / 153 = 3.
                if (countCharacters <= 160)
                {
                    return 1;
                }
                // Longer text goes in parts of 153 characters each.
                return (countCharacters + 152) / 153;
            }
        }
        private SMSType _selectedSMSType;
        public SMSType SelectedSMSType
        {
            get { return _selectedSMSType;}
            set 
            {
                // The prompt reads SelectedSMSType before the new value is stored, so it names the
                // type being left.
                if(isTextChanged)
                {
                    if (msgBox.Show(currentWindow, "Would you like to save the current SMS text for " + SelectedSMSType.ToSentence() + " ?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                    {
                        this.save();
                        // A failed save stays on this type with the edits.
                        if (isTextChanged)
                        {
                            // Raising the change without storing the new value makes a bound
                            // selector re-read the old type.
                            RaisePropertyChanged(nameof(SelectedSMSType));
                            return;
                        }
                    }
                }
                // The flag is cleared and origText is set before CurrentText, so CurrentText's
                // setter sees matching text and leaves the flag false. Every type that is selected
                // must have an entry in SMSList; otherwise FirstOrDefault returns null and reading
                // SMSText throws.
                IsTextChanged = false;
                _selectedSMSType = value;
                origText = SMSList.Where(p => p.SMSTypeEnum.Equals(SelectedSMSType)).FirstOrDefault().SMSText;
                CurrentText = SMSList.Where(p => p.SMSTypeEnum.Equals(SelectedSMSType)).FirstOrDefault().SMSText;
                checkVis();
                RaisePropertyChanged(nameof(SelectedSMSType));
                RaisePropertyChanged(nameof(CurrentText));
            }
        }

        /// <summary>
        /// The four visibility properties are computed from SelectedSMSType, so they are announced
        /// again after each type change.
        /// </summary>
        void checkVis()
        {
            RaisePropertyChanged(nameof(notWaitingListsVis));
            RaisePropertyChanged(nameof(onlyWaitingListVis));
            RaisePropertyChanged(nameof(etaVis)); 
            RaisePropertyChanged(nameof(arrivalDateVis));
        }
        /// <summary>
        /// Hidden for the three waiting-list types, for which onlyWaitingListVis is visible
        /// instead.
        /// </summary>
        public Visibility notWaitingListsVis
        {
            get {
                switch (SelectedSMSType) 
                { 
                    case SMSType.ListAdd:
                    case SMSType.ListRemoved:
                    case SMSType.ListReminder:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
            } }
        }

        public Visibility btnSaveVis
        {
            get {
                if (isTextChanged)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                } }
        }

        public Visibility onlyWaitingListVis
        {
            get {
                switch (SelectedSMSType)
                {
                    case SMSType.ListAdd:
                    case SMSType.ListRemoved:
                    case SMSType.ListReminder:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                } }
        }

        /// <summary>
        /// The ETA field is shown only for the receiving and collected types; arrivalDateVis is
        /// visible only for reminders.
        /// </summary>
        public Visibility etaVis
        {
            get { 
                switch (SelectedSMSType)
                {
                    case SMSType.Receiving:
                    case SMSType.Receiving_NoETA:
                    case SMSType.Collected:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        public Visibility arrivalDateVis
        {
            get
            {
                switch (SelectedSMSType)
                {
                    case SMSType.Reminder:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        private List<CustomSMS> smsList;
        public List<CustomSMS> SMSList
        {
            get { return smsList; }
            set { smsList = value;
                RaisePropertyChanged(nameof(SMSList));
            }
        }

    }
}
