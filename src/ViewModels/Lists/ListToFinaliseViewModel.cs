/*
 * Backs the window of orders awaiting collection. LoadData fetches them from the API into
 * AllOrders. DisplayedOrders shows either all of them or OldOrders, those received more than 30
 * days before today, depending on IsOldOrdersOnly. From the list the user can bulk-collect checked
 * orders through a modal form, send a reminder SMS for the selected order and record it in the
 * contact log, open an order's detail form, or print the displayed rows. Each modal form is
 * followed by a reload so the list reflects changes made there.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using PH.Common.SMS;
using PH.IOC.Autofac;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ListToFinaliseViewModel : ViewModelBase
    {
        //basic constructor
        public Window currentWindow;
        /// <summary>
        /// Commands are assigned before LoadData here, so they exist even when LoadData closes the
        /// window for lack of data.
        /// </summary>
        public ListToFinaliseViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            CloseWindowCommand = new RelayCommand(CloseWindow);
            PrintCommand = new RelayCommand(Print);
            ReminderSMSCommand = new RelayCommand(ReminderSMS);
            BulkUpdateCommand = new RelayCommand(BulkUpdate);

            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
            LoadData();
        }
        #region Load data

        /// <summary>
        /// Set when the fetch returns null or an empty list, so the creator of the window can tell
        /// it was closed for that reason.
        /// </summary>
        public bool ForceClose;
        private void LoadData()
        {
            List<Models.Order> OriginalList = CalnetecApi.Select<List<Models.Order>>(Method.Get, APICalls.ListPages.GetToCollect, "");
            if (OriginalList == null || OriginalList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }
            AllOrders = Automapper.Map<List<OrderViewModel>>(OriginalList);
        }
        #endregion

        #region Page Data
        private bool _isOldOrdersOnly;
        private List<OrderViewModel> _allOrders;
        #region Bind Fucntions
        private void BulkUpdate()
        {
            // Checked rows are taken from AllOrders, not DisplayedOrders. An order that was
            // checked and then hidden by the 30-day filter is still included.
            List<OrderViewModel> checkedOrders = AllOrders.Where(x => x.isSelected).ToList();
            if (checkedOrders.Count == 0)
            {
                ServiceManager.ShowNotification("Please check boxes of orders you want to Bulk Collect then try again.", NotificationType.Warning);
                return;
            }

            // The bulk form is owned by this window and shown modally. LoadData afterwards
            // refreshes the list.
            frmBulkCollect frm = new frmBulkCollect(checkedOrders);
            frm.Owner = currentWindow;
            frm.ShowDialog();
            LoadData();
        }
        private void ReminderSMS()
        {
            if (SelectedOrder == null)
            {
                ServiceManager.ShowNotification("Please select an order to send a reminder.", NotificationType.Warning);
                return;
            }

            // The template is filled from a fresh copy of the order fetched by its ID, not from
            // the list row. The text and phone number therefore come from the current order
            // record.
            string smsBase = Utility.getSMSText(SMSType.Reminder);
            Models.Order order = CalnetecApi.Select<Models.Order>(Method.Get, APICalls.Orders.Get, SelectedOrder.orderID.ToString());

            string smsText = Utility.replaceSMSVariables(smsBase, Automapper.Map<OrderViewModel>(order));
            smsText = Utility.smsEditCheck(smsText);
            // smsEditCheck returns the text to send. If it comes back null or empty, nothing is
            // sent and nothing is written to the contact log.
            if (String.IsNullOrEmpty(smsText)) { return; }

            PH.Common.SMS.SMSResponse response = SMSDispatcher.SendSMS(new SMSRequest()
            {
                PhoneNumber = order.phone,
                Message = smsText,
            });

            // The notification reflects only the dispatcher's response. The contact-log write
            // below happens in both cases.
            if (response.IsSuccessful)
            {
                ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information);

            }
            else
            {
                ServiceManager.ShowNotification("Failed to send SMS: " + response.Response, NotificationType.Error);
            }



            #region Contact Log
            // The contact log is written whether or not the send succeeded. contacted comes from
            // IsSuccessful and logMessageID from the dispatcher's message ID. An exception here
            // goes to the log file and leaves the SMS result already shown.
            try
            {
                Utility.InsertContactLog(new contactLogInsert()
                {
                    messageType = SMSType.Reminder.ToString(),
                    orderID = order.orderID,
                    chemOrderID = order.chemOrderID,
                    logMessageText = smsText,
                    logMessageID = response.MessageId,
                    contacted = response.IsSuccessful,
                    contactType = (int)ContactPref.SMS,
                    scriptNumber = order.scriptNumber,
                    firstName = order.firstName,
                    lastName = order.lastName,
                    logOrigin = Models.Enums.ContactLogOriginEnum.Order,
                });
            }
            catch (Exception e)
            {
                Utility.LogFile(e.Message, "Failed to update Contact Log", "Submit " + SMSType.Reminder.ToString(), Utility.LineNumber(e), "finaliseList", true, true);
            }

            #endregion

        }
        private void OpenOrderDetails()
        {
            if (SelectedOrder != null)
            {
                frmOrderMaster frm = new frmOrderMaster(SelectedOrder.orderID);
                frm.ShowDialog();
                LoadData();
                if (AllOrders.Count == 0)
                {
                    CloseWindow();
                }
            }
        }
        private void Print()
        {
            // Prints whichever list is currently displayed, so the 30-day filter carries into the
            // report.
            Utility.printPDF(DisplayedOrders, "rptAwaitingFinalise","Calnetec FinaliseReport");
        }
        private void CloseWindow()
        {
            currentWindow.Close();
        }
        #endregion
        #region Getter / Setters
        public bool IsOldOrdersOnly
        {
            get
            {
                return _isOldOrdersOnly;
            }
            set
            {
                // Turning the filter on when no order is over 30 days old shows a notice and
                // stores false instead. DisplayedOrders and ShowOldOrdersText are derived from
                // this flag, so their notifications are raised as well.
                if (value == true && OldOrders.Count == 0)
                {
                    ServiceManager.ShowNotification("You have no orders over 30 days sitting in store.", NotificationType.Information);
                    value = false;
                }
                _isOldOrdersOnly = value;
                RaisePropertyChanged("IsOldOrdersOnly");
                RaisePropertyChanged("DisplayedOrders");
                RaisePropertyChanged("ShowOldOrdersText");
            }
        }
        public List<OrderViewModel> AllOrders
        {
            get
            {
                return _allOrders;
            }
            set
            {
                if (_allOrders != value)
                {
                    _allOrders = value;
                    RaisePropertyChanged("AllOrders");
                    // A new list also changes DisplayedOrders, hence the second notification.
                    RaisePropertyChanged("DisplayedOrders");
                }
            }
        }
        private OrderViewModel selectedOrder;
        public OrderViewModel SelectedOrder
        {
            get
            {
                return selectedOrder;
            }
            set
            {
                if (selectedOrder != value)
                {
                    selectedOrder = value;
                    RaisePropertyChanged("SelectedOrder");
                }
            }
        }
        public List<OrderViewModel> DisplayedOrders
        {
            get
            {
                if (IsOldOrdersOnly)
                {
                    return OldOrders;
                }
                return AllOrders;

            }
        }
        public List<OrderViewModel> OldOrders
        {
            get
            {
                // Recomputed on each read. The cut-off is midnight today minus 30 days, and the
                // comparison is strict. An order received 31 days ago is included, but one
                // received at midnight exactly 30 days ago is not.
                return AllOrders.Where(x => x.receivedDate < DateTime.Today.AddDays(-30)).ToList();
            }
        }
        public string ShowOldOrdersText
        {
            get
            {
                if (IsOldOrdersOnly)
                {
                    return "Uncollected orders over 30 days old";
                }
                return "Orders awaiting Collection";
            }
        }
        #endregion
        #endregion
        #region SMS
        private ISMSDispatcher _sMSDispatcher;
        public ISMSDispatcher SMSDispatcher
        {
            // Resolved from the Autofac service locator on first use and cached in the field.
            // Assigning the setter before first use replaces it.
            get => _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>());
            set => _sMSDispatcher = value;
        }
        #endregion
        #region commands
        public ICommand CloseWindowCommand { get; }
        public ICommand OpenOrderDetailsCommand { get; }
        public ICommand PrintCommand { get; }
        public ICommand ReminderSMSCommand { get; }
        public ICommand BulkUpdateCommand { get; }
        #endregion
    }
}
