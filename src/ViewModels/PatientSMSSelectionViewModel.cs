/*
 * Drives a bulk messaging window over a list of waiting-list orders for one item. Selection
 * commands set IsSelected on the rows. BulkSMS checks the selection, asks for the message text and
 * a confirmation, then starts a BackgroundWorker behind a progress dialog. The worker walks the
 * selected rows: it texts patients whose preference is SMS through the SMS dispatcher, queues
 * phone-preference patients for a printed list, and writes a contact log entry for each. When the
 * worker ends, the completion handler shows a summary, clears the selection and prints the phone
 * list. The counters, the phone list and the message text are the state these steps share.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common.SMS;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class PatientSMSSelectionViewModel : ViewModelBase
    {
        #region BackgroundWorker
        private BackgroundWorker _backgroundWorker;
        private Views.Common.CircularProgressDialog _loadingWindow;
        private ViewModels.Common.CircularProgressDialogViewModel loadingVM;
        #endregion
        private Window CurrentWindow;
        /// <summary>
        /// Filled by the worker with phone-preference patients and read by the completion handler
        /// to print the call list.
        /// </summary>
        private List<WaitingListOrder> phonePxList = new List<WaitingListOrder>();
        /// <summary>
        /// The worker is wired before anything else so that StartSMSProcess can run it. itemName is
        /// kept for the report parameters.
        /// </summary>
        public PatientSMSSelectionViewModel(Window _CurrentWindow, List<WaitingListOrderViewModel> _CurList, string _itemName) //On page load
        {
            initialiseBackgroundWorker();
            CurrentWindow = _CurrentWindow;
            CurList = _CurList;
            itemName = _itemName;
            CloseCommand = new RelayCommand(CloseWindow);
            SendSMSCommand = new RelayCommand(BulkSMS);
            SelectAllCommand = new RelayCommand(SelectAll);
            SelectPriorityCommand = new RelayCommand(SelectPriority);
            SelectNonPriorityCommand = new RelayCommand(SelectNonPriority);
            DeselectAllCommand = new RelayCommand(DeselectAll);
            viewContactLogCommand = new RelayCommand<WaitingListOrderViewModel>(viewContactLog);
        }
        private void viewContactLog(WaitingListOrderViewModel selectedOrder)
        {
            // Opens the contact log dialog modally, searching the waiting list by this row's batch
            // order ID as text.
            frmListContactLog listContactLog = new frmListContactLog(ContactLogSearchTypeEnum.WaitingList, selectedOrder.batchOrderID.ToString());
            listContactLog.ShowDialog();
        }
        #region Select Buttons
        private void SelectAll()
        {
            CurList.ForEach(x => x.IsSelected = true);
        }
        private void DeselectAll()
        {
            CurList.ForEach(x => x.IsSelected = false);
        }
        /// <summary>
        /// Every row is cleared first, so rows selected earlier that are not priority end up
        /// unselected and only rows with priorityPx true stay selected. SelectNonPriority works the
        /// same way for the opposite flag.
        /// </summary>
        private void SelectPriority()
        {
            CurList.ForEach(x => x.IsSelected = false);
            CurList.Where(x => x.priorityPx.Equals(true)).ToList().ForEach(x => x.IsSelected = true);
        }
        private void SelectNonPriority()
        {
            CurList.ForEach(x => x.IsSelected = false);
            CurList.Where(x => x.priorityPx.Equals(false)).ToList().ForEach(x => x.IsSelected = true);
        }
        #endregion
        #region Selected List
        /// <summary>
        /// Rebuilt from IsSelected on each read, so every access returns a fresh list. The worker's
        /// foreach reads it once, so ticks changed during the run do not change which rows are
        /// processed.
        /// </summary>
        private List<WaitingListOrderViewModel> SelectedList
        {
            get
            {
                return CurList.Where(x => x.IsSelected.Equals(true)).ToList();
            }
        }
        #endregion
        #region Background Worker Functionality
        /// <summary>
        /// WorkerSupportsCancellation must be true, or CancelAsync throws and CancellationPending
        /// never becomes true.
        /// </summary>
        private void initialiseBackgroundWorker()
        {
            _backgroundWorker = new BackgroundWorker();
            _backgroundWorker.DoWork += runBulkSMS;
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            _backgroundWorker.WorkerSupportsCancellation = true;
        }
        /// <summary>
        /// The progress view model is created before RunWorkerAsync because the worker writes to
        /// loadingVM for each patient. The dialog also receives the worker itself, and the
        /// selection window is hidden while the dialog is shown.
        /// </summary>
        public void StartSMSProcess()
        {
            _loadingWindow = new Views.Common.CircularProgressDialog();
            loadingVM = new ViewModels.Common.CircularProgressDialogViewModel(_loadingWindow, _backgroundWorker);
            _loadingWindow.DataContext = loadingVM;
            _backgroundWorker.RunWorkerAsync();
            CurrentWindow.Hide();
            _loadingWindow.Show();
        }
        /// <summary>
        /// Runs after DoWork returns. A cancel arrives here as e.Cancelled because
        /// checkBackgroundCancellation sets e.Cancel before throwing, and runBulkSMS catches that
        /// exception. On the cancel path the selection is kept and no summary is shown.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled)
            {
                ServiceManager.ShowNotification("Process has been cancelled", NotificationType.Warning);
                _loadingWindow.Close();
                // Patients queued for a call before the cancel are already logged as called, so
                // their list is still printed.
                if (phonePxList.Count != 0)
                {
                    Utility.printPDF(phonePxList, "rptPhoneContactList", "Calnetec Phone List", new ReportParameter("itemName", itemName),
                        new ReportParameter("txtInstructions", "These patients were not messaged during the recent bulk SMS"));
                }
                return;
            }
            _loadingWindow.Close();
            // The summary is skipped only when no one was texted, failed or queued for a call.
            if (totalSMSRecip + SMSFailed + totalPhoneRecip > 0)
            {
                // The counts come from runBulkSMS. A failed send is counted here, but that patient
                // is not added to the call list.
                msgBox.Show(CurrentWindow, string.Format("Successful SMS: {0}", totalSMSRecip) + Environment.NewLine
                    + string.Format("Failed SMS: {0}", SMSFailed) + Environment.NewLine
                    +  string.Format("Patient to call: {0}", totalPhoneRecip));
            }
            // Clearing IsSelected on each row leaves SelectedList empty for the next send.
            CurList.ForEach(x => x.IsSelected = false);
            ReportParameter[] reportParams = new ReportParameter[2]
            {
                new ReportParameter("itemName", itemName),
                new ReportParameter("txtInstructions", "These patients were not messaged during the recent bulk SMS")
            };
            if (phonePxList.Count != 0)
            {
                Utility.printPDF(phonePxList, "rptPhoneContactList", "Calnetec Phone List", reportParams);
            }
        }
        /// <summary>
        /// Setting e.Cancel before throwing matters. The exception is caught in runBulkSMS, so
        /// without the flag the worker would report a normal finish. This is checked once per
        /// patient, so a send already under way completes before the run stops.
        /// </summary>
        private void checkBackgroundCancellation(DoWorkEventArgs e)
        {
            if (_backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                throw new OperationCanceledException("Operation was cancelled.");
            }
        }
        /// <summary>
        /// Each read of SelectedList rebuilds it, so the empty check, the confirmation count and
        /// the worker each see the selection as it stands at that moment. The confirmation number
        /// counts only rows whose contactPrefID is SMS; the worker still queues phone-preference
        /// rows for calls.
        /// </summary>
        private void BulkSMS()
        {
            if (SelectedList.Count == 0)
            {
                ServiceManager.ShowNotification("No patients selected for SMS. Please select using tick boxes on left.", NotificationType.Warning);
                return;
            }
            // A null or empty result ends the command here without starting the worker.
            bulkSMSMessage = Utility.smsEditCheck("");
            if (string.IsNullOrEmpty(bulkSMSMessage))
            {
                return;
            }
            if (msgBox.Show(CurrentWindow, string.Format("You will now SMS {0} people, are you sure?", SelectedList.Where(p => p.contactPrefID.Equals((int)ContactPref.SMS)).ToList().Count), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }
            StartSMSProcess();
        }
        private int SMSFailed { get; set; }
        private int totalSMSRecip { get; set; }
        private int totalPhoneRecip { get;set; }
        String itemName;
        String bulkSMSMessage;
        /// <summary>
        /// Runs on the worker thread, so the progress dialog is updated only through the
        /// dispatcher. The rows are read through SelectedList, which filters CurList on this
        /// thread.
        /// </summary>
        private void runBulkSMS(object sender, DoWorkEventArgs e)
        {
            try
            {
                int curPercent = 0;
                // Progress is measured against SMS recipients only, while i counts every SMS and
                // phone patient, so the percentage can pass 100 when phone patients are included,
                // for example 5 patients with 2 SMS gives 250.
                decimal total = SelectedList.Where(p => p.contactPrefID.Equals((int)ContactPref.SMS)).ToList().Count();
                decimal i = 0;
                // Declared outside the loop and cleared for each patient, so a failed send logs no
                // message ID.
                string messageID = "";
                string strLogMessage = "";
                bool contacted = false;
                foreach (WaitingListOrderViewModel smsPatient in SelectedList)
                {
                    checkBackgroundCancellation(e);
                    messageID = "";

                    // Example: with two SMS rows, one phone row and one row with another
                    // preference, the loop sends two texts, queues one call, writes three log
                    // entries and skips the fourth row.
                    switch (smsPatient.contactPrefID)
                    {
                        case (int)ContactPref.SMS:
                            var smsResponse = SMSDispatcher.SendSMS(new SMSRequest()
                            {
                                PhoneNumber = smsPatient.phone,
                                Message = bulkSMSMessage
                            });
                            // Any IsSuccessful value other than true counts as a failure, and
                            // messageID then stays empty for the log.
                            if (smsResponse.IsSuccessful == true)
                            {
                                messageID = smsResponse.MessageId;
                                totalSMSRecip++;
                            }
                            else
                            {
                                SMSFailed++;
                            }
                            // The message text is logged for failed sends too, with contacted set
                            // to false.
                            strLogMessage = bulkSMSMessage;
                            contacted = smsResponse.IsSuccessful == true;
                            break;
                        case (int)ContactPref.Phone:
                            phonePxList.Add(new WaitingListOrder()
                            {
                                firstName = smsPatient.firstName,
                                lastName = smsPatient.lastName,
                                phone = smsPatient.phone,
                                itemQuantity = smsPatient.itemQuantity
                            });
                            strLogMessage = "Patient was called.";
                            contacted = true;
                            totalPhoneRecip++;
                            break;
                        // Other preference values send nothing, so nothing is logged for them.
                        default:
                            // continue skips the log entry, the count i and the progress update
                            // for this row.
                            continue;
                    }

                    // A logging failure is written to the log file and the loop goes on. One bad
                    // entry does not stop the batch or count as a failed send.
                    try
                    {
                        Utility.InsertContactLog(new contactLogInsert()
                        {
                            messageTypeEnum = ContactLogMessageType.BulkWaitingList,
                            waitingListOrderID = smsPatient.batchOrderID,
                            logMessageText = strLogMessage,
                            logMessageID = messageID,
                            contacted = contacted,
                            contactType = smsPatient.contactPrefID,
                            scriptNumber = "",
                            firstName = smsPatient.firstName,
                            lastName = smsPatient.lastName,
                            logOrigin = ContactLogOriginEnum.WaitingList
                        });
                    }
                    catch (Exception err)
                    {
                        Utility.LogFile(err.Message, "Failed to update Contact Log", "Submit Speed Scan", Utility.LineNumber(err), "Orders on List", true, true);
                    }
                    i++;
                    // The guard avoids dividing by zero when every selected row is a phone
                    // patient, so the percent stays 0. Example: with 4 SMS rows, after the first
                    // row i is 1 and the percent is 25.
                    if (total > 0)
                    {
                        curPercent = Convert.ToInt32(i / total * 100);
                    }
                    // Invoke blocks the worker until the UI thread has applied the label and
                    // value, so the updates arrive in order.
                    App.Current.Dispatcher.Invoke(() =>
                    {
                        loadingVM.ProgressLabel = "Sending SMS: " + smsPatient.firstName + " " + smsPatient.lastName;
                        loadingVM.ProgressValue = curPercent;
                    });
                }
            }
            catch (OperationCanceledException)
            {
                // The background worker was cancelled
            }
        }

        private void CloseWindow()
        {
            CurrentWindow.Close();
        }

        #endregion
        #region Binding
        private List<WaitingListOrderViewModel> _CurList;
        public List<WaitingListOrderViewModel> CurList
        {
            get { return _CurList; }
            set { _CurList = value; RaisePropertyChanged(nameof(CurList)); }
        }
        public ICommand CloseCommand { get; }
        public ICommand SendSMSCommand { get; }
        public ICommand SelectAllCommand { get; }
        public ICommand SelectPriorityCommand { get; }
        public ICommand SelectNonPriorityCommand { get; }
        public ICommand DeselectAllCommand { get; }
        public ICommand viewContactLogCommand { get; }
        private PH.Common.SMS.ISMSDispatcher _sMSDispatcher;
        public ISMSDispatcher SMSDispatcher
        {
            // Resolved from the Autofac service locator on first read and reused after that.
            // Assigning a dispatcher through the setter replaces it and skips the lookup.
            get { return _sMSDispatcher ?? (_sMSDispatcher = PH.IOC.Autofac.AutofacServiceLocator.Instance.Resolve<PH.Common.SMS.ISMSDispatcher>()); }
            set { _sMSDispatcher = value; }
        }
        #endregion
    }
}
