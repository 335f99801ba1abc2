/*
 * Marks a batch of selected orders as collected once a staff code has been checked, then closes
 * its dialog window. Submit first validates the code through checkRequiredFields, which stores the
 * matched staff in CurStaff. Each order is then stamped with that staff ID, the local time and the
 * Collected status, mapped to a finalise request and sent to the API. When the chemist profile
 * enables it, each successful update is followed by an SMS and a contact log entry. A count of
 * updated orders is shown at the end.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.BulkUpdates
{
    public class BulkCollectViewModel : ViewModelBase
    {
        string _StaffCode;
        Staff _CurStaff;
        /// <summary>
        /// Holds the caller's list object itself rather than a copy.
        /// </summary>
        List<OrderViewModel> _currentList;

        /// <summary>
        /// The dialog that Close shuts, whether Close is reached from Submit or from CloseCommand.
        /// </summary>
        private Window currentWindow;

        public BulkCollectViewModel(Window _currentWindow, List<OrderViewModel> _currentList)
        {
            this.currentWindow = _currentWindow;
            this.currentList = _currentList;

            SubmitCommand = new RelayCommand(Submit);
            CloseCommand = new RelayCommand(Close);
        }

        private PH.Common.SMS.ISMSDispatcher _sMSDispatcher;

        private void Submit()
        {
            // Returns before touching any order when the staff code is empty or unmatched, so
            // CurStaff is always set for the loop below.
            if (!checkRequiredFields())
            {
                return;
            }

            // Counts only orders whose API update succeeded, and a failed SMS does not lower it.
            // For example, three orders with one rejected update show "2 Order(s) marked as
            // collected".
            int recordsAdded = 0;
            try
            {
                foreach (OrderViewModel order in currentList)
                {
                    // These fields are set on the order view model before mapping so that the
                    // finalise request carries the staff, time and new status.
                    order.finalisedBy = CurStaff.staffID;
                    order.finalisedDate = DateTime.Now;
                    order.newOrderStatus = OrderStatus.Collected;

                    var map = Classes.Automapper.Map<Models.Order_Finalised>(order);

                    // A false result skips the SMS, the contact log entry and the count for this
                    // order, and the loop moves on to the next one.
                    if (CalnetecApi.Update(APICalls.Orders.Finalised, map) == false)
                    {
                        msgBox.Show(this.currentWindow, $"Order {order.chemOrderID} could not be updated to Collected. Please open it separately.");
                    }
                    else
                    {
                        //SMS
                        if (CalnetecMasterSettings.chemistProfile.SMSFinalise)
                        {
                            // ToCollect, the status the order leaves, maps to the Collected text,
                            // as in the order window.
                            var smsText = Utility.getSMSText(OrderStatus.ToCollect.ToSMSType());
                            smsText = Utility.replaceSMSVariables(smsText, order);
                            //Send SMS if all good
                            string messageId = null;
                            // When sending fails, these stay null and false and are logged that
                            // way, so the contact log records the attempt either way.
                            bool isSent = false;
                            var results = SMSDispatcher.SendSMS(new PH.Common.SMS.SMSRequest()
                            {
                                PhoneNumber = order.phone,
                                Message = smsText
                            });
                            if (results.IsSuccessful)
                            {
                                messageId = results.MessageId;
                                isSent = true;
                                ViewModels.Common.ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information);
                            }
                            else
                            {
                                msgBox.Show(Utility.getBestWindow(), results.Response);
                            }

                            // A contact log failure is only written to the log file, so one bad
                            // entry does not stop the remaining orders.
                            try
                            {
                                Utility.InsertContactLog(new contactLogInsert()
                                {
                                    logOrigin = ContactLogOriginEnum.Order,
                                    messageTypeEnum = ContactLogMessageType.Collect,
                                    orderID = order.orderID,
                                    chemOrderID = order.chemOrderID,
                                    logMessageText = smsText,
                                    logMessageID = messageId,
                                    contacted = isSent,
                                    contactType = order.prefContact,
                                    scriptNumber = order.scriptNumber,
                                    firstName = order.firstName,
                                    lastName = order.lastName
                                });
                            }
                            catch (Exception ex)
                            {
                                Utility.LogFile(ex.Message, "Failed to update Contact Log", "Confirm Bulk Collect", Utility.LineNumber(ex), "bulkCollect", true, true);
                            }
                        }
                        recordsAdded++;
                    }
                }

                ViewModels.Common.ServiceManager.ShowNotification($"{recordsAdded} Order(s) marked as collected", NotificationType.Information);
            }
            catch (Exception ex)
            {
                // Any other exception ends the loop early: later orders are not processed and no
                // summary is shown, though the window still closes below.
                Utility.LogFile(ex.Message, "Failed to bulk collect", "bulk collect loop ", Utility.LineNumber(ex), "bulkCollect");
            }

            this.Close();
        }

        /// <summary>
        /// Returns true only when a non-empty staff code matches a staff record, and keeps that
        /// match in CurStaff for Submit to stamp on each order. A null result from
        /// ValidateStaffCode returns false without any notification from this method.
        /// </summary>
        private bool checkRequiredFields()
        {
            try
            {
                if (string.IsNullOrEmpty(this.StaffCode))
                {
                    ViewModels.Common.ServiceManager.ShowNotification("You must input your staff code to continue.", NotificationType.Warning);
                    return false;
                }

                CurStaff = Utility.ValidateStaffCode(this.StaffCode);
                if (CurStaff == null) { return false; }

                return true;
            }
            catch(Exception ex)
            {
                // An exception is logged and treated as a failed check, so Submit does nothing.
                Utility.LogFile(ex.Message, "Failed checking required fields","Required Failed check", Utility.LineNumber(ex), "bulkOrderPage");
                return false;
            }
        }

        public ICommand SubmitCommand { get; }
        public ICommand CloseCommand { get; }
        /// <summary>
        /// Submit calls this after processing, whatever the outcome of the orders.
        /// </summary>
        private void Close()
        {
            currentWindow.Close();
        }

        #region Properties
        public string StaffCode
        {
            get { return _StaffCode; }
            set
            {
                _StaffCode = value;
                this.RaisePropertyChanged("StaffCode");
            }
        }

        public Staff CurStaff
        {
            get { return _CurStaff; }
            set
            {
                _CurStaff = value;
                this.RaisePropertyChanged("CurStaff");
            }
        }

        public List<OrderViewModel> currentList //list of selected orders
        {
            get { return _currentList; }
            set
            {
                _currentList = value;
                this.RaisePropertyChanged("currentList");
            }
        }

        /// <summary>
        /// Resolved from the service locator on the first read and cached. Assigning a dispatcher
        /// beforehand means no lookup happens.
        /// </summary>
        public PH.Common.SMS.ISMSDispatcher SMSDispatcher { get => _sMSDispatcher ?? (_sMSDispatcher = PH.IOC.Autofac.AutofacServiceLocator.Instance.Resolve<PH.Common.SMS.ISMSDispatcher>()); set => _sMSDispatcher = value; }

        #endregion

    }
}
