/*
 * Shows incoming SMS replies fetched from the contact-log API. The user can open the order, list
 * or script a reply relates to, and mark replies as viewed either one at a time or in bulk by
 * checkbox. The list is loaded in the constructor and reloaded after every open and every bulk
 * update, so the grid shows the server's current set after each action. Automapper converts the
 * API model into row view models, and those rows back into update requests. SMSResponseViewModel
 * is the grid row with a derived label. ScriptViewModel is a separate bindable script record that
 * meets the order-SMS interface by giving fixed values for the order-only members.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class ListSMSResponsesViewModel : ViewModelBase
    {
        public Window currentWindow;

        List<SMSResponseViewModel> _currentList;
        public List<SMSResponseViewModel> CurrentList
        {
            get
            {
                return _currentList;
            }
            set
            {
                // The comparison is by reference, so reassigning the same instance raises no
                // change. LoadData assigns a newly mapped list each time.
                if (_currentList != value)
                {
                    _currentList = value;
                    RaisePropertyChanged("CurrentList");
                }
            }
        }

        SMSResponseViewModel _selectedOrder;
        public SMSResponseViewModel SelectedOrder
        {
            get
            {
                return _selectedOrder;
            }
            set
            {
                // Change is raised only when a different row object is selected.
                if (_selectedOrder != value)
                {
                    _selectedOrder = value;

                    RaisePropertyChanged("SelectedOrder");
                }
            }
        }

        public ListSMSResponsesViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            // Data loads before the commands are created, so an empty result closes the window
            // while it is still being constructed.
            LoadData();

            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
            BulkUpdateCommand = new RelayCommand(BulkUpdate);
        }

        private void LoadData()
        {
            var result = CalnetecApi.Select<List<SMSResponse>>(
                       RestSharp.Method.Get,
                       APICalls.ContactLog.GetNewSMSResponses);

            // With nothing to show, the window is closed.
            if (result == null || result.Count == 0)
                currentWindow.Close();

            // Rows are rebuilt from the API result on every load, so any state held only on the
            // old row objects, such as ticked checkboxes, is dropped.
            CurrentList = Automapper.Map<List<SMSResponseViewModel>>(result);
        }

        private void OpenOrderDetails()
        {
            // Without a selected row the command does nothing.
            if (SelectedOrder != null)
            {
                // Marking as viewed is optional and separate from navigation. Whatever the answer,
                // and even if the update fails, the related window still opens below.
                if (msgBox.Show(currentWindow, "Would you like to mark this SMS as Viewed?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                {
                    var sr = Automapper.Map<SMSResponse_Update>(SelectedOrder);
                    var responseUpdate = CalnetecApi.Update(
                                   APICalls.ContactLog.UpdateSMSResponse, sr);

                    if (!responseUpdate)
                    {
                        ServiceManager.ShowNotification("Failed to mark as viewed", Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                    }
                }

                // The order ID wins over the batch ID. Only when both are zero is the reply looked
                // up in the contact log by script number. Example: orderID 0 and orderBatchID 12
                // opens the patients-on-list window for batch 12, passing the reply's last name.
                if (SelectedOrder.orderID != 0)
                {
                    frmOrderMaster frmO = new frmOrderMaster(OrderID: SelectedOrder.orderID);
                    frmO.ShowDialog();
                }
                else if (SelectedOrder.orderBatchID != 0)
                {
                    frmPatientsOnList frmP = new frmPatientsOnList(SelectedOrder.orderBatchID, SelectedOrder.lastName);
                    frmP.ShowDialog();
                }
                else //speedScanSMS
                {
                    frmListContactLog frmcl = new frmListContactLog(ContactLogSearchTypeEnum.ScriptNumber, SelectedOrder.scriptNumber);
                    frmcl.ShowDialog();
                }
                // The list refreshes after the modal window closes, picking up the viewed status
                // and any changes made there.
                LoadData();
            }
        }

        private void BulkUpdate()
        {
            // This is a deferred query, so Count and the foreach each re-run the filter over the
            // current list.
            var selected = CurrentList.Where(x => x.isSelected == true);

            if (selected.Count() == 0)
            {
                ServiceManager.ShowNotification("Please check boxes of SMSs to mark as Viewed.", Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                return;
            }

            // Each reply gets its own update call. A failure warns for that item and the loop
            // carries on, so three failures give three warnings.
            foreach(var item in selected)
            {
                var sr = Automapper.Map<SMSResponse_Update>(item);
                var responseUpdate = CalnetecApi.Update(
                               APICalls.ContactLog.UpdateSMSResponse, sr);

                if (!responseUpdate)
                {
                    ServiceManager.ShowNotification("Failed to mark as viewed", Notification.Wpf.NotificationType.Warning, "", NotificationLayout.Default);
                }
            }
            // The list reloads once, after all updates have been attempted.
            LoadData();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        public ICommand CloseWindowCommand { get; }
        public ICommand OpenOrderDetailsCommand { get; }
        public ICommand BulkUpdateCommand { get; }
    }

    /// <summary>
    /// Grid row filled by mapping from the API model; isSelected backs the bulk-update checkbox.
    /// </summary>
    public class SMSResponseViewModel
    {
        public string messageText { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string contactLog { get; set; }
        public string messageType { get; set; }
        public int chemOrderID { get; set; }
        public int orderID { get; set; }
        public int responseID { get; set; }
        public DateTime responseDateTime { get; set; }
        public int orderBatchID { get; set; }
        public string itemName { get; set; }
        public string scriptNumber { get; set; }
        public bool isSelected { get; set; }
        public bool isOrderBatch { get; set; }
        /// <summary>
        /// The label tests chemOrderID first, then orderBatchID, whereas OpenOrderDetails branches
        /// on orderID. Example: chemOrderID 0, orderBatchID 7 and itemName "Tape" gives "List -
        /// Tape"; both zero gives the SpeedScan label.
        /// </summary>
        public string ResponseInfo
        {
            get
            {
                if (chemOrderID > 0) 
                    return $"Order - #{chemOrderID}";
                else if (orderBatchID > 0)
                    return $"List - {itemName}";
                else
                    return "SpeedScan SMS";
            }
        }

    }

    /// <summary>
    /// Bindable script record in which every settable property raises a change under its own name.
    /// The interface's order-related members are fixed because a script carries no order.
    /// </summary>
    public class ScriptViewModel : ViewModelBase, IOrderSMSModel
    {
        string _scriptID;
        public string scriptID
        {
            get { return _scriptID; }
            set
            {
                _scriptID = value;
                RaisePropertyChanged("scriptID");
            }
        }

        string _customerID;
        public string customerID
        {
            get { return _customerID; }
            set
            {
                _customerID = value;
                RaisePropertyChanged("customerID");
            }
        }

        string _firstName;
        public string firstName
        {
            get { return _firstName; }
            set
            {
                _firstName = value;
                RaisePropertyChanged("firstName");
            }
        }

        string _lastName;
        public string lastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                RaisePropertyChanged("lastName");
            }
        }

        string _itemName;
        public string itemName
        {
            get { return _itemName; }
            set
            {
                _itemName = value;
                RaisePropertyChanged("itemName");
            }
        }

        string _phone;
        public string phone
        {
            get { return _phone; }
            set
            {
                _phone = value;
                RaisePropertyChanged("phone");
            }
        }

        string _APN;
        public string APN
        {
            get { return _APN; }
            set
            {
                _APN = value;
                RaisePropertyChanged("APN");
            }
        }

        string _scriptNumber;
        public string scriptNumber
        {
            get { return _scriptNumber; }
            set
            {
                _scriptNumber = value;
                RaisePropertyChanged("scriptNumber");
            }
        }

        string _comment;
        public string comment
        {
            get { return _comment; }
            set
            {
                _comment = value;
                RaisePropertyChanged("comment");
            }
        }

        bool _isOrdered;
        public bool isOrdered
        {
            get { return _isOrdered; }
            set
            {
                _isOrdered = value;
                RaisePropertyChanged("isOrdered");
            }
        }

        DateTime _DateDispensed;
        public DateTime DateDispensed
        {
            get { return _DateDispensed; }
            set
            {
                _DateDispensed = value;
                RaisePropertyChanged("DateDispensed");
            }
        }

        DateTime _DatePrescribed;
        public DateTime DatePrescribed
        {
            get { return _DatePrescribed; }
            set
            {
                _DatePrescribed = value;
                RaisePropertyChanged("DatePrescribed");
            }
        }


        /// <summary>
        /// Constant values: order ID 0, never a backorder, and no ETA or received date.
        /// </summary>
        public int chemOrderID => 0;
        public bool isBackorder => false;
        public DateTime? etaMaxDate => null;
        public DateTime? receivedDate => null;
        /// <summary>
        /// The two names are joined by a space, so a null first name gives a leading space.
        /// </summary>
        public string fullName => $"{firstName} {lastName}";


        DateTime _SMSscheduleDateTime;
        public DateTime SMSscheduleDateTime
        {
            get { return _SMSscheduleDateTime; }
            set
            {
                _SMSscheduleDateTime = value;
                RaisePropertyChanged("SMSscheduleDateTime");
            }
        }
    }
}
