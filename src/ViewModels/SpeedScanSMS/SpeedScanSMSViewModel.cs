/*
 * Backs the speed-scan SMS window, which sends or schedules one templated text to a list of
 * scanned scripts. The constructor seeds Scripts with the passed script and loads the templates.
 * Loading the templates picks the default one, sets the schedule pickers and builds the preview.
 * Scanning more scripts locks the message box, so at send time the template is filled separately
 * for each script; unlocking sends the edited preview text verbatim to every script. sendSMS
 * either inserts one schedule request per script through the API or sends each message at once
 * through the injected dispatcher, logging each success to the contact log, and then closes the
 * window.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using PH.Common.SMS;
using PH.IOC.Autofac;
using RestSharp;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.SpeedScanSMS
{
    /// <summary>
    /// isEnabled_SMSMessage is the central switch. When true, smsMessage is user-edited text sent
    /// as it stands; when false, it is a preview rebuilt from selectedTemplate for selectedScript.
    /// </summary>
    public class SpeedScanSMSViewModel : ViewModelBase, INotifyPropertyChanged         {
        
        /// <summary>
        /// Offers hours 6 through 23, the last hour a schedule time can be built from.
        /// </summary>
        public List<int> Hours { get; } = Enumerable.Range(6, 18).ToList();
        
        /// <summary>
        /// Only whole and half hours are offered, matching the half-hour rounding in
        /// CheckScheduleDates.
        /// </summary>
        public List<string> Minutes { get; } = new List<string>() { "00", "30" };
        

        public SpeedScanSMSViewModel(Models.Script _script, Window _CurrentWindow)
        {
        
            // Scripts must hold the first script before selectedScript is set, and selectedScript
            // must be set before loadOptions, because the template setter rebuilds the preview
            // from selectedScript.
            Scripts.Add(Classes.Automapper.Map<ScriptViewModel>(_script));

            // Setting selectedScript calls the API to count this script's contact log entries for
            // the button label.
            selectedScript = Scripts[0];

            currentWindow = _CurrentWindow;

            loadOptions();

            SendCommand = new RelayCommand(sendSMS);
            ContactLogCommand = new RelayCommand(viewContactLog);
            CancelCommand = new RelayCommand(CloseWindow);
            InsertCollectMessageCommand = new RelayCommand(RebuildSMS);
            CustomiseTemplatesCommand = new RelayCommand(CustomiseTemplates);
            AddScriptCommand = new RelayCommand(AddScript);
            RemoveCommand = new RelayCommand<ScriptViewModel>(Remove);
            UnlockCommand = new RelayCommand(Unlock);

            // loadOptions already ran CheckScheduleDates and RebuildSMS through the template
            // setter. These calls repeat them with the message box explicitly unlocked, so a
            // single script starts with an editable preview.
            CheckScheduleDates();
            isEnabled_SMSMessage = true;
            RebuildSMS();

           


        }
        /// <summary>
        /// Copies the template's schedule into the pickers, or otherwise proposes tomorrow at the
        /// next half hour. At 14:10 this gives tomorrow at 14:30, and at 14:45 tomorrow at 15:00.
        /// At 23:45 the hour passes 23 and wraps to 0, which moves the date two days ahead.
        /// </summary>
        private void CheckScheduleDates()
        {

            IsChecked_SMSSchedule = selectedTemplate.IsScheduled;

            if (selectedTemplate.IsScheduled)
            {
                // A scheduled template must have DaysAhead and SelectedHour, because
                // Nullable.Value throws when they are null. DaysAhead counts from today, so 2
                // means the day after tomorrow at the template's hour and minute.
                SelectedDate = DateTime.Today.AddDays(selectedTemplate.DaysAhead.Value);
                SelectedHour = selectedTemplate.SelectedHour.Value;
                SelectedMinute = selectedTemplate.SelectedMinutes;
            }
            else
            {
                DateTime dt = DateTime.Now;

                SelectedDate = DateTime.Today.AddDays(1);
                SelectedHour = dt.Hour;

                if (dt.Minute < 30)
                {
                    SelectedMinute = "30";
                }
                else
                {
                    SelectedMinute = "00";
                    SelectedHour = SelectedHour + 1;

                    if (SelectedHour > 23)
                    {
                        SelectedHour = 0;
                        SelectedDate = SelectedDate.AddDays(1);
                    }

                }
            }
        }

        /// <summary>
        /// Setting SMSOptions also reselects the default template, which resets the schedule
        /// pickers and rebuilds the preview.
        /// </summary>
        private void loadOptions()
        {
            SMSOptions = CalnetecApi.Select<List<Models.SMSTemplate>>(Method.Get, APICalls.SMS.GetTemplates, "", null, "", "");
        }
        private void viewContactLog()
        {

            // The contact log is filtered by the selected script's number. The dialog is modal, so
            // this window waits until it closes.
            frmListContactLog contactLogPopup = new frmListContactLog(Models.Enums.ContactLogSearchTypeEnum.ScriptNumber, selectedScript.scriptNumber);
            contactLogPopup.ShowDialog();
        }

        /// <summary>
        /// Toggles the message lock. Unlocking asks for confirmation and keeps the current preview
        /// as editable text. Locking again discards any edits by rebuilding from the template for
        /// the selected script.
        /// </summary>
        private void Unlock()
        {
            if (isEnabled_SMSMessage==false)
            {    
                if (msgBox.Show(currentWindow, "Unlocking this template will cause this message to become a manual message. This EXACT text will send to all patients on your message list.  Would you like to continue?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
                isEnabled_SMSMessage = true;
                return;
            }

            isEnabled_SMSMessage = false;
            RebuildSMS();

        }
        /// <summary>
        /// At least one script must remain in the list. The selection always returns to the first
        /// script; if the message is locked, the setter rebuilds the preview for that script. With
        /// one script left, the message box then becomes editable again.
        /// </summary>
        private void Remove(ScriptViewModel script)
        {
            if (Scripts.Count == 1)
            {
                Common.ServiceManager.ShowNotification("You cannot remove the only script", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                return;
            }

            Scripts.Remove(script);

            selectedScript = Scripts[0];

            if (Scripts.Count==1)
            {
                isEnabled_SMSMessage = true;
            }

        }
        /// <summary>
        /// Adds the scanned barcode in scriptNumber to the list. An empty scan, a missing phone or
        /// one shorter than ten characters, or a number already listed is rejected with a warning.
        /// A script that yields null data is dropped without a message. The scan box ends up empty
        /// in every case.
        /// </summary>
        private void AddScript()
        {
           
            if (string.IsNullOrEmpty(scriptNumber))
            {
                Common.ServiceManager.ShowNotification("Please scan a barcode.", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                return;
            }
            // The scanned barcode is normalised for the dispense system before it is looked up.
            scriptNumber = Utility.FixDispenseScriptNumber(scriptNumber);

            Models.Script scriptData = Utility.getScriptData(scriptNumber);


            if (scriptData != null)
            {

                if (string.IsNullOrEmpty( scriptData.phone) || (scriptData.phone.Length<10))
                {
                    Common.ServiceManager.ShowNotification("Scanned script has an invalid or missing phone number", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                    scriptNumber = string.Empty;
                    return;
                }

                if (Scripts.Any(script => script.scriptNumber == scriptNumber)== false)
                {
                    Scripts.Add(Classes.Automapper.Map<ScriptViewModel>(scriptData));
                    // The message is locked before the new script is selected, so the
                    // selectedScript setter rebuilds the preview from the template for that new
                    // script.
                    if (isEnabled_SMSMessage == true)
                    {
                        isEnabled_SMSMessage = false;
                    }

                    selectedScript = Scripts.Where(x => x.scriptNumber == scriptNumber).FirstOrDefault();
                }
                else
                {
                    Common.ServiceManager.ShowNotification("Script already scanned in list.", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                }
            }

            this.scriptNumber = string.Empty;
        }

         /// <summary>
         /// Does nothing until a template is selected. Otherwise it overwrites smsMessage, and
         /// through it charCount and SMSCount, with the template text filled in for selectedScript.
         /// </summary>
         private void RebuildSMS()
        {
           
            if (selectedTemplate != null)
            {
                smsMessage = Utility.replaceSMSVariables(selectedTemplate.SMSText, this.selectedScript);
            }
        }
        private void CustomiseTemplates()
        {

            frmCustomiseSMSTemplates customiseSMSPopup = new frmCustomiseSMSTemplates();
            customiseSMSPopup.ShowDialog();
            // Reloading replaces SMSOptions, which reselects the chemist's default template and
            // resets the schedule pickers and preview. A different template chosen before
            // customising is therefore not kept.
            loadOptions();

        }
        private void sendSMS()
        {

            
            string Response;
            string msgID;
            string newMsg;


            // msg is the raw template text, which is filled separately for each script below while
            // the message is locked.
            string msg = selectedTemplate.SMSText;


            if (IsChecked_SMSSchedule == true)
            {
                // SMSscheduleDateTime is rebuilt from the pickers on each read, so a proposed time
                // that was in the future can be in the past by the time Send is pressed.
                if (SMSscheduleDateTime < DateTime.Now)
                {
                    Common.ServiceManager.ShowNotification("Schedule date and time must be in the future.", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                    return;
                }

                if (msgBox.Show(currentWindow, "You have created a scheduled message to send on " + SMSscheduleDateTime.ToString("dd/MM/yyyy HH:mm") + ".  Would you like to proceed?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // This second confirmation appears only when one manual text goes to several scripts.
            // A single script sends its edited text without asking.
            if ((isEnabled_SMSMessage == true) & (Scripts.Count > 1))
            {
                if (msgBox.Show(currentWindow, "You have unlocked the message box. This means this EXACT message will send to all patients on your list. Would you like to proceed?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }

            // Both branches build the text for each script the same way: the shared smsMessage
            // when unlocked, otherwise the template filled for that script. For example, two
            // locked scripts yield two messages, each built from its own script's data.
            if (IsChecked_SMSSchedule)
            {
                foreach (ScriptViewModel script in Scripts)
                {
                    if (isEnabled_SMSMessage == true)
                    {
                        newMsg = smsMessage;
                    }
                    else
                    {
                        newMsg = Utility.replaceSMSVariables(msg, script);
                    }

                    // One schedule insert is made per script, all sharing the picked send time and
                    // each carrying that script's phone and names. Success or failure is notified
                    // per script, and a failure does not stop the loop.
                    Models.Requests.SMSSchedule_Insert scheduled_message = new Models.Requests.SMSSchedule_Insert();
                    scheduled_message.MessageType = selectedTemplate.SMSTemplateName;
                    scheduled_message.MessageText = newMsg;
                    scheduled_message.contactType = (int)Models.ContactPref.SMS;
                    scheduled_message.scriptNumber = script.scriptNumber;
                    scheduled_message.firstName = script.firstName;
                    scheduled_message.lastName = script.lastName;
                    scheduled_message.logOrigin = Models.Enums.ContactLogOriginEnum.SpeedScanSMS;
                    scheduled_message.contactLogComments = "Scheduled SMS";
                    scheduled_message.SMSscheduleDateTime = SMSscheduleDateTime;
                    scheduled_message.SMSScheduleCreatedDateTime = System.DateTime.Now;
                    scheduled_message.phone = script.phone;

                    (bool, int?) result = CalnetecApi.Insert(APICalls.SMS.InsertSMSScheduleV223, scheduled_message);

                    if (result.Item1 == true)
                    {
                        Common.ServiceManager.ShowNotification("SMS Schedule Created.", NotificationType.Information, string.Empty, Models.Enums.NotificationLayout.Default);
                    }
                    else
                    {
                        Common.ServiceManager.ShowNotification("Schedule failed to create", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                    }

                }

            }
            else
            {

                foreach (ScriptViewModel script in Scripts)
                {
                    if (isEnabled_SMSMessage == true)
                    {
                        newMsg = smsMessage;
                    }
                    else
                    {
                        newMsg = Utility.replaceSMSVariables(msg, script);
                    }

                    // Each script is sent through the dispatcher in turn. A failed send shows the
                    // dispatcher's response with the patient's first name and moves on without
                    // writing a contact log entry.
                    SMSResponse sendResult = SMSDispatcher.SendSMS(new SMSRequest { PhoneNumber = script.phone, Message = newMsg });

                    if (sendResult.IsSuccessful == true)
                    {
                        msgID = sendResult.MessageId;
                        Response = "Sending Successful";
                        Common.ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information, string.Empty, Models.Enums.NotificationLayout.Default);

                        // build the contact log


                        try
                        {
                            // A contact log failure is caught and written to the log file, so the
                            // remaining scripts are still sent. The dispatcher's message ID is
                            // stored to tie the log entry to the sent SMS.
                            Models.contactLogInsert log = new Models.contactLogInsert();
                            log.messageType = selectedTemplate.SMSTemplateName;
                            log.logMessageText = newMsg;
                            log.logMessageID = msgID;
                            log.contacted = true;
                            log.contactType = (int)Models.ContactPref.SMS;
                            log.scriptNumber = script.scriptNumber;
                            log.firstName = script.firstName;
                            log.lastName = script.lastName;
                            log.logOrigin = Models.Enums.ContactLogOriginEnum.SpeedScanSMS;
                            log.contactLogComments = Response;
                            Utility.InsertContactLog(log);
                        }
                        catch (Exception ex)
                        {
                            Utility.LogFile(ex.Message, "Failed to update Contact Log", "Submit Speed Scan SMS", Utility.LineNumber(ex), "SpeedScanSMS", true, true);
                        }



                    }
                    else
                    {
                        Response = "Failed to send";
                        Common.ServiceManager.ShowNotification(sendResult.Response + " - " + script.firstName, NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);
                    }

                }
            }

            // Once sending starts, the window closes after the loop whatever the individual
            // results, so failed scripts are reported only through the notifications.
            CloseWindow();
        }

        
        

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        

        #region Properties
        private Window currentWindow;
        List<Models.SMSTemplate> _SMSOptions;
        private ScriptViewModel _selectedScript;
        private ObservableCollection<ScriptViewModel> _Scripts = new ObservableCollection<ScriptViewModel>();
        Models.SMSTemplate _selectedTemplate;

        DateTime _SelectedDate;
        bool _IsChecked_SMSSchedule;

        string _SelectedMinute;
        int _SelectedHour;
        string _smsMessage;
        string _scriptNumber;
        int _charCount;
        int _SMSCount;

        string _StaffCode;

        /// <summary>
        /// Count of contact log entries for the selected script; updateContactLogButton refreshes
        /// it and contactLogButtonText displays it.
        /// </summary>
        int prevSMSCount;

     

        public List<Models.SMSTemplate> SMSOptions
        {
            get
            {
                return _SMSOptions;
            }

            set
            {
                _SMSOptions = value;
                RaisePropertyChanged("SMSOptions");

                // A default template ID that is not in the list (for example a deleted template)
                // falls back to the first entry, as no default does, so the list must not be empty.
                selectedTemplate = Models.CalnetecMasterSettings.chemistProfile.defaultSMSTemplate.HasValue
                ? SMSOptions.Where(p => p.SMSTemplateID == Models.CalnetecMasterSettings.chemistProfile.defaultSMSTemplate.Value).FirstOrDefault() ?? SMSOptions[0]
                : SMSOptions[0];
            }
        }
        /// <summary>
        /// Posts the selected script's number to the count endpoint and stores countResults. It
        /// runs on every non-null selection, so each selection change costs one API call.
        /// </summary>
        void updateContactLogButton()
        {
            Models.contactLogIDSeach ContactLogCountArgs = new Models.contactLogIDSeach();
            ContactLogCountArgs.searchID = this.selectedScript.scriptNumber;
            var EncapsulatedResult = CalnetecApi.Select<Models.StandardResponse>(Method.Post, APICalls.ContactLog.CountByScriptNumber, "", ContactLogCountArgs, "", "");

            prevSMSCount = EncapsulatedResult.countResults;

        }
        /// <summary>
        /// The contact log label is raised after the count refresh, so it shows the new number. The
        /// preview is rebuilt only while locked, so switching scripts never overwrites unlocked
        /// manual text.
        /// </summary>
        public ScriptViewModel selectedScript
        {
            get
            {
                return _selectedScript;
            }
            set
            {
                _selectedScript = value;
                RaisePropertyChanged("selectedScript");
                if (value != null)
                {
                    updateContactLogButton();
                }
                RaisePropertyChanged("contactLogButtonText");
                if ((isEnabled_SMSMessage == false) && (value != null))
                {
                    RebuildSMS();
                }

            }
        }

        public ObservableCollection<ScriptViewModel> Scripts
        {
            get
            {
                return _Scripts;
            }
            set
            {
                _Scripts = value;
                RaisePropertyChanged("Scripts");
            }
        }

        /// <summary>
        /// Every template change resets the schedule pickers from that template and rebuilds
        /// smsMessage. This happens while unlocked too, so any manual text is replaced.
        /// </summary>
        public Models.SMSTemplate selectedTemplate
        {
            get
            {
                return _selectedTemplate;
            }
            set
            {
                _selectedTemplate = value;
                RaisePropertyChanged("selectedTemplate");

                 CheckScheduleDates();
                 RebuildSMS();
            }
        }
        bool _isEnabled_SMSMessage = true;
        /// <summary>
        /// Also raises the template-combo, unlock-text and unlock-visibility properties, which are
        /// all computed from this flag.
        /// </summary>
        public bool isEnabled_SMSMessage
            {
            get
            {
                return _isEnabled_SMSMessage;
            }
            set
            {
                _isEnabled_SMSMessage = value;
                RaisePropertyChanged("isEnabled_SMSMessage");
                RaisePropertyChanged("isEnabled_TemplateCombo");
                RaisePropertyChanged("UnlockButtonText");
                RaisePropertyChanged("Vis_UnlockButton");
            }

        }
        public DateTime SelectedDate
        {
            get
            {
                return _SelectedDate;
            }
            set
            {
                _SelectedDate = value;
                RaisePropertyChanged("SelectedDate");
            }
        }
        /// <summary>
        /// Built on each read from the date part of SelectedDate, SelectedHour and SelectedMinute
        /// parsed as an integer, with seconds set to zero. For example, hour 9 with "30" gives
        /// 09:30:00 on the selected day. SelectedMinute must hold digits, or int.Parse throws.
        /// </summary>
        public DateTime SMSscheduleDateTime
        {
            get
            {
                return new DateTime(SelectedDate.Year, SelectedDate.Month, SelectedDate.Day, SelectedHour, int.Parse(SelectedMinute), 0);
            }
           
        }
        public bool IsChecked_SMSSchedule
        {
            get
            {
                return _IsChecked_SMSSchedule;
            }
            set
            {
                _IsChecked_SMSSchedule = value;
                RaisePropertyChanged("IsChecked_SMSSchedule");
                RaisePropertyChanged("Vis_SMSSchedule");
            }
        }
        public string SelectedMinute
        {
            get
            {
                return _SelectedMinute;
            }
            set
            {
                _SelectedMinute = value;
                RaisePropertyChanged("SelectedMinute");
            }
        }

        public int SelectedHour
        {
            get
            {
                return _SelectedHour;
            }
            set
            {
                _SelectedHour = value;
                RaisePropertyChanged("SelectedHour");
            }
        }
        public Visibility Vis_SMSSchedule
        {
            get
            {
                if (IsChecked_SMSSchedule==false)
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
        /// False only while the message is unlocked with two or more scripts, that is, when one
        /// manual text goes to all of them.
        /// </summary>
        public bool isEnabled_TemplateCombo
        {
            get
            {
                if ((isEnabled_SMSMessage==true) & (Scripts.Count>1))
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }
        /// <summary>
        /// The unlock button appears only once the list holds two or more scripts.
        /// </summary>
        public Visibility Vis_UnlockButton
        {
            get
            {
                if (Scripts.Count < 2)
                {
                    return Visibility.Collapsed;

                }
                return Visibility.Visible;
            }
        }
        /// <summary>
        /// Labels the action the Unlock command will take: while unlocked, it offers to go back to
        /// the template.
        /// </summary>
        public string UnlockButtonText
        {
            get
            {
                if (isEnabled_SMSMessage ==true)
                {
                    return "Use Template";
                }
                else
                {
                    return "Unlock";
                }
            }
        }
        public string smsMessage
        {
            get
            {
                return _smsMessage;
            }
            set
            {
                _smsMessage = value;
                // Assigning charCount also recomputes SMSCount.
                charCount = value.Length;
                RaisePropertyChanged("smsMessage");
                RaisePropertyChanged("charCount");
            }
        }
        public string scriptNumber
        {
            get
            {
                return _scriptNumber;
            }
            set
            {
                _scriptNumber = value;
                RaisePropertyChanged("scriptNumber");
            }
        }
        public int charCount
        {
            get
            {
                return _charCount;
            }
            set
            {
                _charCount = value;
                // Integer division adds one part for each full 160 characters: 0 to 159 gives 1,
                // 160 gives 2 and 320 gives 3.
                SMSCount = ((value / 160) + 1);
                RaisePropertyChanged("charCount");
                RaisePropertyChanged("SMSCount");
            }
        }
        public int SMSCount
        {
            get
            {
                return _SMSCount;
            }
            set
            {
                _SMSCount = value;
                RaisePropertyChanged("SMSCount");
            }
        }
        public string StaffCode
        {
            get
            {
                return _StaffCode;
            }
            set
            {
                _StaffCode = value;
                RaisePropertyChanged("StaffCode");
            }
        }
        /// <summary>
        /// For example, three logged messages give "Show contact log (3)".
        /// </summary>
        public string contactLogButtonText
        {
            get
            {
                if (prevSMSCount == 0)
                {
                    return "No SMSs sent yet";
                }
                return $"Show contact log ({prevSMSCount})";
            }
        }


        /// <summary>
        /// These read through selectedScript and raise no change notification of their own when the
        /// selection changes.
        /// </summary>
        public DateTime DateDispensed
        {
            get
            {
                return this.selectedScript.DateDispensed;
            }
         
        }
        public DateTime DatePrescribed
        {
            get
            {
                return this.selectedScript.DatePrescribed;
            }
           
        }
        public string fullName
        {
            get
            {
                return selectedScript.firstName + " " + selectedScript.lastName;
            }

        }



        #endregion

        #region Interface Commands
        public ICommand RemoveCommand { get; }
        public ICommand UnlockCommand { get; }

        public ICommand SendCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand ContactLogCommand { get; }
        public ICommand CustomiseTemplatesCommand { get; }
        public ICommand InsertCollectMessageCommand { get; }

        public ICommand AddScriptCommand { get; }

        #endregion
       
        private ISMSDispatcher _sMSDispatcher;

        /// <summary>
        /// The dispatcher is resolved from the Autofac service locator on first use and then
        /// cached. If a dispatcher is assigned first, resolution never happens.
        /// </summary>
        public ISMSDispatcher SMSDispatcher { get => _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>()); set => _sMSDispatcher = value; }
    }
}
