/*
 * Runs a window for editing SMS templates: it loads the list from the API, tracks one selected
 * template, previews its text with sample values and saves it as an insert or an update. The text
 * being edited lives in CurrentText and is copied into SMSText only on save, while name and
 * schedule edits go straight onto the selected template object. isTextChanged is the shared dirty
 * flag: edits set it, a successful save or a template switch clears it, and it drives the save
 * button and the save prompts. Each successful save and each delete reloads the whole list,
 * replacing every template object.
 */
using Notification.Wpf;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Data.SqlClient;
using Dapper;
using PH.Common;
using RestSharp.Serializers;
using System.Data;
using PH.Dispense.FredNext;
using RestSharp;
using SpecialOrders_Calnetec.ViewModels.Common;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// Computed properties such as countSMS, isInputEnabled and btnSaveVis refresh only when some
    /// setter raises their names by hand.
    /// </summary>
    public class CustomiseSMSTemplatesViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private Window _currentWindow;
        /// <summary>
        /// Range(6, 15) gives fifteen hours starting at 6, that is 6 through 20.
        /// </summary>
        public List<int> Hours { get; } = Enumerable.Range(6, 15).ToList();
        /// <summary>
        /// Strings to match the template's string SelectedMinutes; only on-the-hour and half-past
        /// times can be picked.
        /// </summary>
        public List<string> Minutes { get; } = new List<string>{ "00", "30" };

        public CustomiseSMSTemplatesViewModel(Window curWindow)
        {
            // Runs before currentWindow is set, which works because _isTextChanged starts false,
            // so selecting the first template opens no dialog.
            loadData();

            currentWindow = curWindow;
            SaveCommand = new RelayCommand(UpdateTemplate);
            CloseCommand = new RelayCommand(closeWindow);
            InsertTemplateCommand = new RelayCommand(insertTemplate);
            changeTemplateNameCommand = new RelayCommand(changeTemplateName);
            deleteTemplateCommand = new RelayCommand(deleteTemplate);
        }

        /// <summary>
        /// Fetches and maps every template, then selects the first through the setter, which may
        /// prompt to save and resets CurrentText. An empty list leaves the old selection in place.
        /// </summary>
        private void loadData()
        {
            SMSTemplates = Classes.Automapper.Map<List<SMSTemplateViewModel>>(CalnetecApi.Select<List<SMSTemplate>>(global::RestSharp.Method.Get, APICalls.SMS.GetTemplates, "", null));
            if (SMSTemplates.Count != 0)
            {
                selectedTemplate = SMSTemplates[0];
            }
        }

        /// <summary>
        /// Adds an unsaved template with empty text and sets no SMSTemplateID; UpdateTemplate
        /// treats an ID of 0 as one to insert. Cancel or an empty name does nothing.
        /// </summary>
        private void insertTemplate()
        {
            (string strMsg, MessageBoxResult rtn) input = inputBox.Show(currentWindow, "Name of New Template", "", InputBoxType.Text);
            if (input.rtn != MessageBoxResult.Cancel)
            {
                if (!string.IsNullOrEmpty(input.strMsg))
                {
                    var temp = new SMSTemplateViewModel()
                    {
                        SMSTemplateName = input.strMsg,
                        SMSText = string.Empty
                    };

                    // Add it to the list
                    SMSTemplates.Add(temp);
                    // List<T> raises no event on Add, so a new instance is assigned for the views
                    // to see a changed reference.
                    SMSTemplates = new List<SMSTemplateViewModel>(SMSTemplates);


                    // Goes through the setter, which may first offer to save the old template and
                    // then loads the empty text.
                    selectedTemplate = temp;
                }


            }


        }

        /// <summary>
        /// Renames the selected template in memory only; the new name reaches the API on the next
        /// save.
        /// </summary>
        private void changeTemplateName()
        {
            (string strMsg, MessageBoxResult rtn) input = inputBox.Show(currentWindow, "Name of New Template", selectedTemplate.SMSTemplateName, InputBoxType.Text);
            if (input.rtn != MessageBoxResult.Cancel)
            {
                if (!string.IsNullOrEmpty(input.strMsg))
                {
                    selectedTemplate.SMSTemplateName = input.strMsg;
                    isTextChanged = true;
                }
            }
        }

        public ICommand SaveCommand { get; }

        public ICommand CloseCommand { get; }

        public ICommand InsertTemplateCommand { get; }

        public ICommand changeTemplateNameCommand { get; }

        public ICommand deleteTemplateCommand { get; }

        /// <summary>
        /// After a Yes, sends a delete mapped from the selected template, then reloads the list
        /// whether or not the call succeeded.
        /// </summary>
        private void deleteTemplate()
        {
            var userResponse = msgBox.Show(currentWindow, "This will delete this custom template. Are you sure?", MessageBoxButton.YesNo);
            if (userResponse == MessageBoxResult.No)
            {
                return;
            }
            else
            {
                var newDelete = Classes.Automapper.Map<SMSTemplate_Delete>(selectedTemplate);
                if (CalnetecApi.Update(APICalls.SMS.DeleteSMSTemplate, newDelete))
                {
                    ServiceManager.ShowNotification("Template deleted");
                }
                else
                {
                    ServiceManager.ShowNotification("Template failed to delete", type: NotificationType.Warning);
                }

                loadData();

            }

        }

        /// <summary>
        /// Scheduled templates need days ahead, hour and minutes before saving. A failed save
        /// reloads nothing and leaves isTextChanged true, which is how closeWindow and the
        /// selectedTemplate setter detect it.
        /// </summary>
        private void UpdateTemplate()
        {
            if (IsChecked_SMSSchedule)
            {
                if (selectedTemplate.SelectedMinutes == null || selectedTemplate.SelectedHour == null || selectedTemplate.DaysAhead == null)
                {
                    ServiceManager.ShowNotification("If this is going to be a scheduled, you need to select how many days ahead and what time would you usually send this.", Notification.Wpf.NotificationType.Warning);
                    return;
                }
            }

            selectedTemplate.SMSText = currentText;

            // loadData replaces every template object, so the saved name is what finds a newly
            // inserted template again.
            var currentSMSName = selectedTemplate.SMSTemplateName;

            bool isNewTemplate = selectedTemplate.SMSTemplateID == 0;
            (bool apiResponse, int? newID) result;
            if (isNewTemplate)
            {
                var newInsert = Classes.Automapper.Map<SMSTemplate_Insert>(selectedTemplate);
                result = CalnetecApi.Insert(APICalls.SMS.InsertTemplate, newInsert);
            }
            else
            {
                var newUpdate = Classes.Automapper.Map<SMSTemplate_Update>(selectedTemplate);
                // Update returns only a bool, so it is paired with a null ID to fit the shared
                // result tuple.
                result = (CalnetecApi.Update(APICalls.SMS.UpdateTemplate, newUpdate), null);
            }

            if (result.apiResponse)
            {

                // Cleared before loadData, or reselecting the first template would prompt to save
                // the edit just saved.
                isTextChanged = false;
                ServiceManager.ShowNotification($"SMS updated for {selectedTemplate.SMSTemplateName}");
                loadData();


                if (isNewTemplate)
                {
                    // With duplicate names the first match wins; no match leaves the selection
                    // null.
                    selectedTemplate = SMSTemplates.Where(p => p.SMSTemplateName.Equals(currentSMSName)).FirstOrDefault();
                }
            }
            else
            {
                ServiceManager.ShowNotification($"Error updating SMS Text for {selectedTemplate.SMSTemplateName}");
                return;
            }

        }


        /// <summary>
        /// Answering No closes the window and drops the unsaved edits.
        /// </summary>
        private void closeWindow()
        {
            // Check if something has changed ...
            if (isTextChanged)
            {
                var response = msgBox.Show(currentWindow, $"You made a change.  Would you like to save the current SMS text for {selectedTemplate.SMSTemplateName}?", MessageBoxButton.YesNo);

                if (response == MessageBoxResult.Yes)
                {
                    UpdateTemplate();
                    // A failed save keeps the window open with the edits.
                    if (isTextChanged)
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




        private List<SMSTemplateViewModel> _SMSTemplates;

        public List<SMSTemplateViewModel> SMSTemplates
        {
            get { return _SMSTemplates; }
            set { _SMSTemplates = value; RaisePropertyChanged("SMSTemplates"); }
        }

        private SMSTemplateViewModel _selectedTemplate;

        public SMSTemplateViewModel selectedTemplate

        {
            get { return _selectedTemplate; }

            // Answering No drops the CurrentText edit, but name and schedule edits already made on
            // the old template object stay on it until the next reload.
            set
            {
                if (_isTextChanged)
                {

                    var response = msgBox.Show(currentWindow, $"Would you like to save the current SMS text for {selectedTemplate.SMSTemplateName}?", MessageBoxButton.YesNo);
                    if (response == MessageBoxResult.Yes)
                    {
                        UpdateTemplate();
                        // A failed save keeps the edits on the template being left.
                        if (_isTextChanged)
                        {
                            RaisePropertyChanged("selectedTemplate");
                            return;
                        }
                        // The reload replaced the list: take the chosen template's new copy, or
                        // keep an unsaved new template in the list.
                        value = SMSTemplates.FirstOrDefault(p => p.SMSTemplateID != 0 && p.SMSTemplateID == value?.SMSTemplateID) ?? value;
                        if (value != null && !SMSTemplates.Contains(value))
                        {
                            SMSTemplates = new List<SMSTemplateViewModel>(SMSTemplates) { value };
                        }
                    }

                }

                // Cleared before the new text loads, so the newly selected template starts clean.
                isTextChanged = false;

                _selectedTemplate = value;
                
                RaisePropertyChanged("selectedTemplate");
                if(selectedTemplate != null)
                {
                    // origText is set first because the CurrentText setter compares against it, so
                    // loading a template's own text does not mark it changed.
                    origText = SMSTemplates.Where(p => p.SMSTemplateID.Equals(selectedTemplate.SMSTemplateID)).FirstOrDefault().SMSText;
                    CurrentText = SMSTemplates.Where(p => p.SMSTemplateID.Equals(selectedTemplate.SMSTemplateID)).FirstOrDefault().SMSText;
                }

                // These properties all read selectedTemplate, so their names are raised here for
                // the bound controls to re-read them.
                RaisePropertyChanged("isInputEnabled");
                RaisePropertyChanged("Vis_SMSSchedule");
                RaisePropertyChanged("IsChecked_SMSSchedule");
                RaisePropertyChanged("SelectedHour");
                RaisePropertyChanged("DaysAhead");
                RaisePropertyChanged("SelectedMinutes");
            }
        }

        public bool isInputEnabled
        {
            get
            {
                if (selectedTemplate == null)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        private string currentText;

        /// <summary>
        /// Each edit recomputes the preview and the counts. The flag is only set here, so typing
        /// back to the original text still leaves it set.
        /// </summary>
        public string CurrentText
        {
            get { return currentText; }
            set
            {
                currentText = value;
                RaisePropertyChanged("CurrentText");


                ConvertedText = replaceTextVariables();
                RaisePropertyChanged("ConvertedText");

                RaisePropertyChanged("countCharacters");
                RaisePropertyChanged("countSMS");

                if (origText != CurrentText)
                {
                    isTextChanged = true;

                }

            }
        }

        bool _isTextChanged = false;

        public bool isTextChanged
        {
            get { return _isTextChanged; }
            set { _isTextChanged = value; RaisePropertyChanged("isTextChanged"); RaisePropertyChanged("btnSaveVis"); }
        }

        private string origText;
        private string _convertedText;

        public string ConvertedText
        {
            get { return _convertedText; }
            set { _convertedText = value; RaisePropertyChanged("ConvertedText"); }
        }


        /// <summary>
        /// Swaps each known placeholder, matched case-sensitively, for a fixed sample or a
        /// master-settings value; unknown ones stay as typed. "Hi {FirstName}, order {OrderNumber}"
        /// becomes "Hi John, order 123".
        /// </summary>
        private string replaceTextVariables()
        {
            var FirstName = "John";
            var LastName = "Smith";
            var itemName = "Panadol";


            var OrderNumber = "123";
            var ETA = "30 Sep";
            var ArrivalDate = "1 Oct";

            var replacedText = currentText
                .Replace("{FirstName}", FirstName)
                .Replace("{LastName}", LastName)
                .Replace("{OrderNumber}", OrderNumber)
                .Replace("{ItemName}", itemName)
                .Replace("{PharmacyName}", CalnetecMasterSettings.chemistProfile.chemistName)
                .Replace("{PhoneNumber}", CalnetecMasterSettings.chemistProfile.phone)
                .Replace("{ETA}", ETA)
                .Replace("{ArrivalDate}", ArrivalDate)
                .Replace("{WaitingListWindow}", CalnetecMasterSettings.chemistProfile.waitingListWindow.ToString())
                .Replace("{WaitingListReminderWindow}", CalnetecMasterSettings.chemistProfile.waitingListReminderWindow.ToString());


            return replacedText;
        }



        /// <summary>
        /// Counts the preview, since placeholders expand, and adds a fixed 15, so an empty or null
        /// preview counts as 15.
        /// </summary>
        public int countCharacters
        {
            get
            {
                var lengthOfText = ConvertedText?.Length ?? 0;
                var charactersFlowDown = 15;
                var result = lengthOfText + charactersFlowDown;
                return result;
            }
        }

        public int countSMS
        {
            get
            {
                // 160 counted characters or fewer is 1 message; longer text goes in parts of 153
                // characters each.
                if (countCharacters <= 160)
                {
                    return 1;
                }
                else
                {
                    // Integer ceiling division: 200 preview characters count as 215, and (215 +
                    // 152) / 153 gives 2 parts; 306 gives 2, 307 gives 3.
                    return (countCharacters + 152) / 153;
                }
            }
        }



        /// <summary>
        /// These pass through to the selected template; each change sets isTextChanged so the save
        /// button shows.
        /// </summary>
        public int? SelectedHour
        {
            get { return selectedTemplate.SelectedHour; }
            set
            {
                selectedTemplate.SelectedHour = value;
                isTextChanged = true;
                RaisePropertyChanged("SelectedHour");
            }
        }

        public int? DaysAhead
        {
            get { return selectedTemplate.DaysAhead; }
            set
            {
                selectedTemplate.DaysAhead = value;
                isTextChanged = true;
                RaisePropertyChanged("DaysAhead");
            }
        }

        public string SelectedMinutes
        {
            get { return selectedTemplate.SelectedMinutes; }
            set
            {
                selectedTemplate.SelectedMinutes = value;
                isTextChanged = true;
                RaisePropertyChanged("SelectedMinutes");
            }
        }

        public bool IsChecked_SMSSchedule
        {
            get
            {
                if (selectedTemplate != null)
                {
                    return selectedTemplate.IsScheduled;

                }
                else
                {
                    return false;
                }
            }

            // Unchecking clears hour, days and minutes, so an unscheduled template is saved
            // without them; only a real change of the flag marks it dirty.
            set
            {
                if (selectedTemplate.IsScheduled != value)
                { isTextChanged = true; }

                if (!value)
                {


                    selectedTemplate.SelectedHour = null;
                    selectedTemplate.DaysAhead = null;
                    selectedTemplate.SelectedMinutes = null;

                }


                selectedTemplate.IsScheduled = value;

                RaisePropertyChanged("IsChecked_SMSSchedule");
                RaisePropertyChanged("Vis_SMSSchedule");
            }
        }

        /// <summary>
        /// Hidden while the template is unscheduled or none is selected.
        /// </summary>
        public Visibility Vis_SMSSchedule
        {
            get
            {
                if (IsChecked_SMSSchedule == false)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }

            }
        }

        /// <summary>
        /// The isTextChanged setter raises this name, so the button follows the flag.
        /// </summary>
        public Visibility btnSaveVis
        {
            get
            {
                if (_isTextChanged)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }



    }


}
