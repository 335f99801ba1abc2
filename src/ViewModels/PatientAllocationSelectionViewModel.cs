/*
 * Bulk-allocates waiting-list stock to a chosen set of patients and contacts each of them. The
 * selection window's commands pick patients, and AllocateStock asks for confirmation and a staff
 * login. StartAllocateProcess then hides the window, runs runAllocateSMS on a BackgroundWorker and
 * shows a modal progress dialog. For each patient the worker acts on the contact preference (SMS
 * through the resolved dispatcher, a phone list, or no contact), logs the contact, marks the order
 * allocated through the API and can re-add the patient to the waiting list. The completion handler
 * closes the dialog, prints the lists, reports SMS counts and closes the selection window; it
 * shares allocatedPatients, phonePxList, the SMS counters and bulkStaff with the worker.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.Views.Common;
using SpecialOrders_Calnetec.ViewModels.Common;
using Microsoft.Reporting.WinForms;
using PH.Common.SMS;
using PH.IOC.Autofac;
using PH.Common.Extensions;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class PatientAllocationSelectionViewModel : ViewModelBase
    {
        //Defintions
        private List<WaitingListOrder> allocatedPatients = new List<WaitingListOrder>();
        /// <summary>
        /// Rows for patients whose preference is Phone, filled by the worker and printed by the
        /// completion handler on both the normal and the cancelled path; it is created together
        /// with the view model.
        /// </summary>
        private List<WaitingListOrder> phonePxList = new List<WaitingListOrder>();
        /// <summary>
        /// Created once in the constructor and handed to the progress view model, which uses it to
        /// request cancellation.
        /// </summary>
        private BackgroundWorker _backgroundWorker;
        private PatientAllocationProgress _loadingWindow;
        PatientAllocationProgressViewModel loadingVM;

        /// <summary>
        /// Denominator of the progress percentage; the int passed to the constructor is held as a
        /// decimal so the division in runAllocateSMS keeps its fraction.
        /// </summary>
        decimal AllocationQty;
        Window CurrentWindow;
        WaitingListViewModel currentWaitingList;
        /// <summary>
        /// Staff member returned by the login prompt in AllocateStock; its staffID goes into every
        /// allocation and re-add request, so it must be set before the worker starts.
        /// </summary>
        Staff bulkStaff;
        /// <summary>
        /// Every patient in the list starts selected, and the re-add SMS checkbox starts from the
        /// chemist profile setting.
        /// </summary>
        public PatientAllocationSelectionViewModel(Window _CurrentWindow, List<PatientAllocationListViewModel> _CurList, WaitingListViewModel _currenWaitingList, int _AllocationQty)//constructor
        {
            initialiseBackgroundWorker();
            CurrentWindow = _CurrentWindow;
            CurList = _CurList;
            AllocationQty = _AllocationQty;
            CurList.ForEach(x => x.IsSelected = true);

            currentWaitingList = _currenWaitingList;

            CloseCommand = new RelayCommand(CloseWindow);
            BulkAllocateCommand = new RelayCommand(AllocateStock);
            SelectAllCommand = new RelayCommand(SelectAll);
            SelectAllReAddCommand = new RelayCommand(SelectAllReAdd);
            IsChecked_ContactReAdd = CalnetecMasterSettings.chemistProfile.SMSOrderListNew;
        }

        #region getters and setters
        /// <summary>
        /// Marks every patient in CurList as selected again.
        /// </summary>
        void SelectAll()
        {
            CurList.ForEach(x => x.IsSelected = true);
        }

        /// <summary>
        /// Flags only the currently selected patients for re-adding; patients that are not selected
        /// keep whatever isRepeat value they had, and this command never clears the flag.
        /// </summary>
        void SelectAllReAdd()
        {
            CurList.Where(x => x.IsSelected.Equals(true)).ToList().ForEach(x => x.isRepeat = true);
        }

        /// <summary>
        /// Rebuilt from the IsSelected flags on every read; the worker's foreach reads it once, so
        /// it iterates a snapshot taken when the run starts.
        /// </summary>
        private List<PatientAllocationListViewModel> SelectedList
        {
            get
            {
                return CurList.Where(x => x.IsSelected.Equals(true)).ToList();
            }
        }

        private bool _IsChecked_ContactReAdd;
        /// <summary>
        /// When true, CreateNewWaitingListOrder also sends the "added" SMS to re-added patients
        /// whose preference is SMS.
        /// </summary>
        public bool IsChecked_ContactReAdd
        {
            get
            {
                return _IsChecked_ContactReAdd;
            }
            set
            {
                _IsChecked_ContactReAdd = value;
                RaisePropertyChanged(nameof(IsChecked_ContactReAdd));
            }
        }

        private List<PatientAllocationListViewModel> _CurList;
        public List<PatientAllocationListViewModel> CurList
        {
            get
            {
                return _CurList;
            }
            set
            {
                _CurList = value;
                RaisePropertyChanged(nameof(CurList));
            }
        }

        private bool _IsChecked_ContactNewAdd;
        public bool IsChecked_ContactNewAdd
        {
            get
            {
                return _IsChecked_ContactNewAdd;
            }
            set
            {
                _IsChecked_ContactNewAdd = value;
                RaisePropertyChanged(nameof(IsChecked_ContactNewAdd));
            }
        }

        /// <summary>
        /// Worked out on each read from the current selection: Visible when at least one patient is
        /// selected, Collapsed when none is.
        /// </summary>
        public Visibility Vis_ContactNewAdd
        {
            get
            {
                if (SelectedList.Where(x => x.IsSelected.Equals(true)).Count() > 0)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        #endregion

        #region Command

        public ICommand CloseCommand { get; }
        public ICommand BulkAllocateCommand { get; }
        public ICommand SelectAllCommand { get; }
        public ICommand SelectAllReAddCommand { get; }

        #endregion


        #region BackgroundWorker
        /// <summary>
        /// DoWork runs runAllocateSMS on a thread-pool thread, which is why that method updates the
        /// progress view model only through the application dispatcher; RunWorkerCompleted is
        /// raised back on the UI thread.
        /// </summary>
        void initialiseBackgroundWorker()
        {
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += runAllocateSMS;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            _backgroundWorker.WorkerSupportsCancellation = true;
        }

        /// <summary>
        /// The worker starts before ShowDialog because ShowDialog blocks until the progress dialog
        /// is closed, and only the completion handler closes it. The selection window is hidden
        /// rather than closed so it can still own the message boxes shown at the end.
        /// </summary>
        public void StartAllocateProcess()
        {
            _loadingWindow = new PatientAllocationProgress();
            loadingVM = new PatientAllocationProgressViewModel(_loadingWindow, _backgroundWorker);
            _loadingWindow.DataContext = loadingVM;
            _backgroundWorker.RunWorkerAsync();
            CurrentWindow.Hide();
            _loadingWindow.ShowDialog();
        }

        /// <summary>
        /// On cancel only the phone list is printed and the selection window stays hidden. Patients
        /// handled before the cancel have already had their orders marked allocated.
        /// </summary>
        void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                ServiceManager.ShowNotification("Process has been cancelled", Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                _loadingWindow.Close();
                // Phone patients handled before the cancel are allocated and logged as called, so
                // their list is still printed.
                if (phonePxList.Count() != 0)
                {
                    Utility.printPDF(phonePxList, "rptPhoneContactList", "Calnetec Phone List", new ReportParameter("itemName", currentWaitingList.itemName),
                        new ReportParameter("txtInstructions", $"Please contact these patients by Phone to notify of waiting list item allocation."));
                }
            }
            else
            {
                _loadingWindow.Close();
                // A run stopped by an error still prints the patients it handled, and says so.
                if (e.Error != null)
                {
                    msgBox.Show(CurrentWindow, "The allocation stopped before all patients were done: " + e.Error.Message, MessageBoxButton.OK, false);
                }
                // The same two parameters feed both the phone report and the contacted report.
                ReportParameter[] parameters = new ReportParameter[2];
                parameters[0] = new ReportParameter("itemName", currentWaitingList.itemName);
                parameters[1] = new ReportParameter("txtInstructions", $"Please contact these patients by Phone to notify of waiting list item allocation.");
                if (phonePxList.Count() != 0)
                {
                    Utility.printPDF(phonePxList, "rptPhoneContactList", "Calnetec Phone List", parameters);
                }
                // The contacted list is printed on every non-cancelled run, even when no patient
                // was added to it.
                Utility.printPDF(allocatedPatients, "rptWaitingListContacted", "Calnetec Contacted List", parameters);
                // The summary is shown if at least one SMS went out or failed.
                if (SMSSent + SMSFailed > 0)
                {
                    msgBox.Show(CurrentWindow, $"Patients contacted: {SMSSent}" + Environment.NewLine + $"Failed SMS: {SMSFailed}", MessageBoxButton.OK, false);
                }
                // Selection is cleared before the window closes, so the shared row objects go back
                // unselected.
                CurList.ForEach(x => x.IsSelected = false);
                CloseWindow();
            }
        }

        /// <summary>
        /// Setting e.Cancel makes RunWorkerCompleted report Cancelled; the exception then leaves
        /// the patient loop at once, and runAllocateSMS catches it so it does not surface as
        /// e.Error. It is checked once per patient, before that patient is contacted, so the
        /// patient being shown is left unprocessed.
        /// </summary>
        void checkBackgroundCancellation(DoWorkEventArgs e)
        {
            if (_backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                throw new OperationCanceledException("Operation was cancelled.");
            }
        }

        #endregion

        #region wifi_sms
        /// <summary>
        /// Three gates must pass before the worker starts: at least one selected patient, a Yes to
        /// the confirmation, and a staff login that returns a staff member.
        /// </summary>
        void AllocateStock()
        {
            if (SelectedList.Count == 0)
            {
                ServiceManager.ShowNotification("No records are selected for allocation", Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                return;
            }
            if (msgBox.Show(CurrentWindow, "Are you sure you are ready to allocate to these patients?", MessageBoxButton.YesNo, false) == MessageBoxResult.No)
            {
                return;
            }
            // A null result from the login prompt ends the command silently, with no worker
            // started.
            bulkStaff = Utility.getStaffLogin();
            if (bulkStaff == null)
            {
                return;
            }
            StartAllocateProcess();
        }

        ISMSDispatcher _sMSDispatcher;
        /// <summary>
        /// Resolved from the Autofac locator on first read unless a dispatcher was assigned through
        /// the setter beforehand; later reads reuse the same instance.
        /// </summary>
        public ISMSDispatcher SMSDispatcher
        {
            get
            {
                return _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>());
            }
            set
            {
                _sMSDispatcher = value;
            }
        }

        void runAllocateSMS(object sender, DoWorkEventArgs e)
        {
            try
            {
                int curPercent = 0;
                decimal itemQtyAllocated = 0;
                string messageID = null;
                bool isSent;
                bool isSuccess;
                allocatedPatients = new List<WaitingListOrder>();
                foreach (PatientAllocationListViewModel smsPatient in SelectedList)
                {
                    // Invoke is synchronous, so the progress flags are reset and the patient's
                    // name shown before any contact work for that patient begins.
                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        loadingVM.SMSSent = false;
                        loadingVM.OrderAllocated = false;
                        loadingVM.PatientReAdded = false;
                        loadingVM.ReAddSMSSent = false;
                        loadingVM.ProgressLabel = smsPatient.firstName + " " + smsPatient.lastName;
                    }));
                    isSuccess = false;
                    messageID = null;
                    isSent = false;
                    checkBackgroundCancellation(e);
                    switch (smsPatient.contactPrefID)
                    {
                        // SMS preference: the patient counts as handled only if the dispatcher
                        // reports success.
                        case (int)ContactPref.SMS: //SMS		
                            smsPatient.itemName = currentWaitingList.itemName;
                            // A null or empty custom arrived text from the waiting list falls back
                            // to the default arrived text from Utility.
                            string smsText = getWaitingListSMSText(SMSType.WaitingListArrived);
                            smsText = String.IsNullOrEmpty(smsText) ? Utility.getSMSText(SMSType.WaitingListArrived) : smsText;
                            smsText = Utility.replaceSMSVariables(smsText, smsPatient);

                            var response = SMSDispatcher.SendSMS(new SMSRequest() { PhoneNumber = smsPatient.phone, Message = smsText });
                            if (response.IsSuccessful)
                            {
                                messageID = response.MessageId;
                                isSent = true;
                                SMSSent++;
                                ServiceManager.ShowNotification("SMS Sent to Patient", Notification.Wpf.NotificationType.Information, "", NotificationLayout.Default);

                                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    loadingVM.SMSSent = true;
                                }));

                                // A failure to write the contact log is only logged to file; the
                                // patient still counts as successfully contacted.
                                try
                                {
                                    Utility.InsertContactLog(new contactLogInsert() { messageTypeEnum = ContactLogMessageType.WaitingListAllocated, waitingListOrderID = smsPatient.batchOrderID, logMessageText = smsText, logMessageID = messageID, contacted = isSent, contactType = (int)ContactPref.SMS, firstName = smsPatient.firstName, lastName = smsPatient.lastName, logOrigin = ContactLogOriginEnum.WaitingList });
                                }
                                catch (Exception ex)
                                {
                                    Utility.LogFile(ex.Message, "Failed to update Contact Log", "sendSMS", Utility.LineNumber(ex), "Orders on List", true, true);
                                }
                                isSuccess = true;
                            }
                            else
                            {
                                // A failed SMS leaves isSuccess false, so the patient is not
                                // allocated, not listed as contacted and not re-added; only
                                // SMSFailed grows.
                                isSuccess = false;
                                ServiceManager.ShowNotification("SMS Failed to send - " + smsPatient.firstName + " " + smsPatient.lastName, Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                                SMSFailed++;
                            }
                            break;
                        // Phone preference: no call is placed here; the patient is queued on the
                        // phone list, logged as called, and counted as a success straight away.
                        case (int)ContactPref.Phone: //Phone
                            phonePxList.Add(new WaitingListOrder()
                            {
                                firstName = smsPatient.firstName,
                                lastName = smsPatient.lastName,
                                phone = smsPatient.phone,
                                itemQuantity = smsPatient.itemQuantity
                            });
                            isSuccess = true;
                            try
                            {
                                Utility.InsertContactLog(new contactLogInsert() { messageTypeEnum = ContactLogMessageType.WaitingListAllocated, waitingListOrderID = smsPatient.batchOrderID, logMessageText = "Called Patient", contacted = true, contactType = (int)ContactPref.Phone, firstName = smsPatient.firstName, lastName = smsPatient.lastName, logOrigin = ContactLogOriginEnum.WaitingList });
                            }
                            catch (Exception ex)
                            {
                                Utility.LogFile(ex.Message, "Failed to update Contact Log", "Send Manual SMS List Message", Utility.LineNumber(ex), "frmPatients On List", false, true);
                            }
                            break;
                        // No-contact preference counts as a success and is logged with contacted
                        // set to true.
                        case (int)ContactPref.None: //No Contact	
                            isSuccess = true;
                            try
                            {
                                Utility.InsertContactLog(new contactLogInsert() { messageTypeEnum = ContactLogMessageType.WaitingListAllocated, waitingListOrderID = smsPatient.batchOrderID, logMessageText = "Requested no contact", contacted = true, contactType = (int)ContactPref.None, firstName = smsPatient.firstName, lastName = smsPatient.lastName, logOrigin = ContactLogOriginEnum.WaitingList });
                            }
                            catch (Exception ex)
                            {
                                Utility.LogFile(ex.Message, "Failed to update Contact Log", "Send Manual SMS List Message", Utility.LineNumber(ex), "frmPatients On List", false, true);
                            }
                            break;
                    }
                    // Any contactPrefID that matches none of the three cases leaves isSuccess
                    // false, so that patient is skipped entirely.
                    if (isSuccess)
                    {
                        allocatedPatients.Add(new WaitingListOrder()
                        {
                            firstName = smsPatient.firstName,
                            lastName = smsPatient.lastName,
                            phone = smsPatient.phone,
                            itemQuantity = smsPatient.itemQuantity
                        });
                        // The boolean it returns is not used; an exception from the API call
                        // escapes the loop and ends the run with e.Error set.
                        updateOrderListAllocated(smsPatient);
                        itemQtyAllocated = itemQtyAllocated + smsPatient.itemQuantity;
                        // The percentage counts item quantity, not patients: 3 items allocated out
                        // of AllocationQty 12 gives 3 / 12 * 100 = 25; 1 of 3 gives 33.33…, which
                        // Convert.ToInt32 rounds to 33.
                        curPercent = Convert.ToInt32(itemQtyAllocated / AllocationQty * 100);

                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            loadingVM.OrderAllocated = true;
                            loadingVM.ProgressValue = curPercent;
                        }));
                    }
                    // Re-adding happens only when this patient's allocation succeeded, so a patient
                    // is not listed twice. CreateNewWaitingListOrder replaces batchOrderID with the
                    // new order's ID.
                    if (smsPatient.isRepeat && isSuccess)
                    {
                        CreateNewWaitingListOrder(smsPatient);
                    }
                    // Waits half a second after each patient, so twenty selected patients take at
                    // least ten seconds.
                    System.Threading.Thread.Sleep(500);
                }                    
            }
            catch (OperationCanceledException)
            {

            }
        }
        #endregion
        #region Actions
        /// <summary>
        /// Puts the patient on the waiting list again with a new order and can send the added SMS.
        /// It returns false only when the insert call fails or is refused; SMS and log failures
        /// still return true.
        /// </summary>
        bool CreateNewWaitingListOrder(PatientAllocationListViewModel NewWaitingListData)
        {
            // The patient row is mapped into the insert request; the creation time and the
            // logged-in staff ID are then filled in by hand.
            NewWaitingListOrder req = Classes.Automapper.Map<NewWaitingListOrder>(NewWaitingListData);

            req.orderCreatedString = DateTime.Now.ToMySQLString();
            req.staffID = bulkStaff.staffID;

            try
            {
                string json = JsonConvert.SerializeObject(req, Newtonsoft.Json.Formatting.Indented);
                calnetecResponse _newOrder = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.WaitingLists.InsertPatientToWaitingList, "", json));
                // An insert the server refuses is a failed one, handled below.
                if (!_newOrder.Result) throw new InvalidOperationException("Waiting list insert refused");
                // The new order ID goes into the row itself, so the contact log written below
                // refers to the new order rather than the allocated one.
                NewWaitingListData.batchOrderID = _newOrder.newOrderID;

                System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                {
                    loadingVM.PatientReAdded = true;
                }));

                ServiceManager.ShowNotification(NewWaitingListData.firstName + " has been added to the waiting list for " + NewWaitingListData.itemName, Notification.Wpf.NotificationType.Information, "", NotificationLayout.Default);

            }
            catch
            {
                ServiceManager.ShowNotification(NewWaitingListData.firstName + " could not be re-added to the waiting list for " + NewWaitingListData.itemName, Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                return false;
            }

            //Contact?
            if (IsChecked_ContactReAdd && NewWaitingListData.contactPrefID == (int)ContactPref.SMS)
            {
                // A null or empty customAddedSMS on the waiting list falls back to the default
                // added text.
                string smsText = String.IsNullOrEmpty(currentWaitingList.customAddedSMS) ? Utility.getSMSText(SMSType.WaitingListAdded) : currentWaitingList.customAddedSMS;
                smsText = Utility.replaceSMSVariables(smsText, NewWaitingListData);

                string messageID = null;
                bool isSent = false;

                var response = SMSDispatcher.SendSMS(new SMSRequest() { PhoneNumber = NewWaitingListData.phone, Message = smsText });

                if (response.IsSuccessful)
                {
                    messageID = response.MessageId;
                    isSent = true;
                    ServiceManager.ShowNotification("Patient has been updated by SMS.", Notification.Wpf.NotificationType.Information, "", NotificationLayout.Default);

                    System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                    {
                        loadingVM.ReAddSMSSent = true;
                    }));
                }
                else
                {
                    ServiceManager.ShowNotification("Failed to send SMS: " + response.Response, Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                    isSent = false;
                }
                // The log entry is written whether or not the SMS was sent; contacted records the
                // outcome.
                try
                {
                    Utility.InsertContactLog(new contactLogInsert() { messageTypeEnum = ContactLogMessageType.WaitingListAdded, waitingListOrderID = NewWaitingListData.batchOrderID, logMessageText = smsText, logMessageID = messageID, contacted = isSent, contactType = (int)ContactPref.SMS, firstName = NewWaitingListData.firstName, lastName = NewWaitingListData.lastName, logOrigin = ContactLogOriginEnum.WaitingList });
                }
                catch (Exception ex)
                {
                    Utility.LogFile(ex.Message, "Failed to update Contact Log", "create", Utility.LineNumber(ex), "Patient Batch Order", true, true);
                }
            }

            return true;
        }

        /// <summary>
        /// Posts the allocation time and the logged-in staff ID for the order's batchOrderID. The
        /// API's response is not read, and the method returns true whenever the call does not
        /// throw.
        /// </summary>
        bool updateOrderListAllocated(PatientAllocationListViewModel orderMod)
        {
            string body;
            AllocateWaitingListOrder apiReq = new AllocateWaitingListOrder
            {
                batchOrderID = orderMod.batchOrderID,
                allocatedDateTimeString = DateTime.Now.ToMySQLString(),
                allocatedBy = bulkStaff.staffID,
            };
            body = JsonConvert.SerializeObject(apiReq);
            Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.WaitingLists.UpdateOrderAllocated, "", body);
            return true;
        }

        /// <summary>
        /// Returns the waiting list's custom text for the given type; any other type gives an empty
        /// string, which the caller treats the same as no custom text.
        /// </summary>
        string getWaitingListSMSText(SMSType SMSType)
        {
            switch (SMSType)
            {
                case SMSType.WaitingListAdded://added
                    return currentWaitingList.customAddedSMS;
                case SMSType.WaitingListArrived://arrived
                    return currentWaitingList.customArrivedSMS;
                case SMSType.WaitingListReminder://reminder
                    return currentWaitingList.customReminderSMS;
            }
            return "";
        }

        /// <summary>
        /// Incremented by the worker and read by the completion handler; they are never reset, so
        /// they keep counting for the whole life of the view model.
        /// </summary>
        int SMSSent { get; set; }
        int SMSFailed { get; set; }
        void CloseWindow()
        {
            CurrentWindow.Close();
        }
        #endregion
    }
}
