/*
 * Accepts a batch of orders in one step. The constructor takes the window and the order list,
 * wires the submit and close commands, and preselects the profile's default location. Submit first
 * runs checkRequiredFields, which also sets CurStaff for the loop to use. It then stamps each
 * SMS-contact order with the chosen location and staff, sends it to the API as received, prints a
 * collection sheet if needed, and texts the patient with a contact-log entry. The window closes
 * after the loop ends or an exception stops it. A failed field check leaves the window open.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using PH.Common.SMS;
using PH.IOC.Autofac;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.SystemSettingsModels;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec
{
    public class BulkAcceptViewModel : ViewModelBase
    {
        public BulkAcceptViewModel(Window _currentWindow,List<OrderViewModel> _currentList)
        {
            currentWindow = _currentWindow;
            currentList = _currentList;
            SubmitCommand = new RelayCommand(Submit);
            CloseCommand = new RelayCommand(Close);
            // FirstOrDefault yields null when the profile's default location is not among the
            // active ones; checkRequiredFields then blocks submitting until the user picks one.
            SelectedLocation = LocationList.Where(x => x.locationID.Equals(CalnetecMasterSettings.chemistProfile.locationDefault)).FirstOrDefault();
        }

        #region " *** Command ***  "

        public ICommand SubmitCommand { get; }
        public ICommand CloseCommand { get; }

        #endregion _Command

        #region " *** Method ***  "

        private void Close()
        {
            currentWindow.Close();
        }

        #endregion _Method

        #region " *** Data ***  "

        private string _StaffCode;
        private Staff _CurStaff;
        private Location _SelectedLocation;
        private List<OrderViewModel> _currentList;
        private Window currentWindow;
        private ISMSDispatcher _sMSDispatcher; 

        /// <summary>
        /// Hands back the shared active-locations list from master settings on every read, so the
        /// choices follow those settings rather than being held by this view model.
        /// </summary>
        public List<Location> LocationList
        {
            get
            {
                return CalnetecMasterSettings.activeLocations;
            }
            
        }
        

        #endregion _Data

        #region " *** Methods ***  "

        private void Submit()
        {

            // Besides checking input, this call loads CurStaff, which the loop reads for
            // receivedBy and receivedByName; returning here leaves the window open for correction.
            if (!checkRequiredFields()) { return; }


            try 
            {
                

                foreach(OrderViewModel singleOrder in currentList)
                {
                    // Only orders whose preferred contact is SMS are accepted here; every other
                    // order gets a message asking for it to be opened on its own.
                    if(singleOrder.prefContact == (int)ContactPref.SMS)
                    {

                        // The category drives the new status, the collect notes and printing. As
                        // in OrderMaster, all categories are searched, so an order whose category
                        // was since deactivated still finds it.
                        Category cat = CalnetecMasterSettings.categories.Where(x => x.categoryID.Equals(singleOrder.categoryID)).FirstOrDefault();


                        // Every accepted order takes the single location chosen in this window,
                        // replacing whatever location it had.
                        singleOrder.locationID = SelectedLocation.locationID;
                        singleOrder.locationName = SelectedLocation.locationName;
                        // As in OrderMaster, a received order moves to ToCollect; categories marked
                        // to skip collection go straight to Collected with an automatic note.
                        singleOrder.newOrderStatus = cat.skipCollect ? OrderStatus.Collected : OrderStatus.ToCollect;
                        // CurStaff is only set by checkRequiredFields, so this line depends on
                        // that check having run at the top of Submit; the received time is local
                        // time.
                        singleOrder.receivedBy = CurStaff.staffID;
                        singleOrder.receivedDate = DateTime.Now;
                        singleOrder.receivedByName = CurStaff.staffName;
                        singleOrder.orderComments = singleOrder.orderComments;
                        singleOrder.CollectNotes = cat.skipCollect ? "Automarked as collected" : "";
                        singleOrder.orderID = singleOrder.orderID;

                        // The API receives this mapped Order_Received, so fields must be set on
                        // singleOrder before this line to be sent.
                        Order_Received mapOrder = Automapper.Map<Order_Received>(singleOrder);

                        // A failed update does not stop the loop: the order is skipped, so no
                        // sheet prints and no SMS goes for it.
                        bool finish = CalnetecApi.Update(APICalls.Orders.Received, mapOrder);

                        // A sheet prints only after a successful update, when the category asks
                        // for one and the order is not auto-collected; for example,
                        // printCollectSheet true with skipCollect true prints nothing.
                        if (finish && cat.printCollectSheet && !cat.skipCollect)
                        {
                            Utility.printPDF(new List<OrderViewModel>() { singleOrder }, "rptCollection", "Calnetec Collection Sheet", null);
                        }

                        if (!finish)
                        {
                            msgBox.Show(currentWindow, $"Order {singleOrder.chemOrderID} could not be updated to Accept. Please open it separately.", MessageBoxButton.OK, false);
                            continue;
                        }

                        // The chemist profile flag gates texting for the whole batch; when it is
                        // off, each accepted order raises its own warning notification instead.
                        if (CalnetecMasterSettings.chemistProfile.SMSAccept)
                        {
                            OrderViewModel sentOrder = Automapper.Map<OrderViewModel>(singleOrder);

                            // The message template is looked up through the ToReceive status's SMS
                            // type, then its variables are filled from the mapped order.
                            string temp = Utility.getSMSText(OrderStatus.ToReceive.ToSMSType());
                            temp = Utility.replaceSMSVariables(temp, sentOrder);

                            // These defaults describe an unsent message, so the contact log below
                            // is written for failed sends too, with no reference and contacted set
                            // to false.
                            string smsReference = null;
                            string description = string.Empty;
                            bool smsSent = false;
                            PH.Common.SMS.SMSResponse smsResult = SMSDispatcher.SendSMS(new SMSRequest { PhoneNumber = singleOrder.phone, Message = temp });

                            // On success the provider's message ID becomes the log reference; on
                            // failure the provider's response text is shown and the loop still
                            // goes on to the next order.
                            if (smsResult.IsSuccessful)
                            {
                                smsReference = smsResult.MessageId;
                                smsSent = true;
                                ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information);
                            }
                            else
                            {
                                msgBox.Show(Utility.getBestWindow(), smsResult.Response, MessageBoxButton.OK, false);
                            }
                            // A contact-log failure is caught here and written to the log file, so
                            // it does not end the loop or undo the accepted order.
                            try
                            {
                                Utility.InsertContactLog(new contactLogInsert
                                {
                                    logOrigin = ContactLogOriginEnum.Order,
                                    messageTypeEnum = ContactLogMessageType.Receive,
                                    orderID = singleOrder.orderID,
                                    chemOrderID = singleOrder.chemOrderID,
                                    logMessageText = temp,
                                    logMessageID = smsReference,
                                    contacted = smsSent,
                                    contactType = singleOrder.prefContact,
                                    scriptNumber = singleOrder.scriptNumber,
                                    firstName = singleOrder.firstName,
                                    lastName = singleOrder.lastName
                                });
                            }
                            catch(Exception ex)
                            {
                                Utility.LogFile(ex.Message, "Failed to update Contact Log", "Confirm Bulk Accept", Utility.LineNumber(ex), "bulkAccept", true, true);
                            }
                        
                        }
                        else
                        {
                            ServiceManager.ShowNotification("No SMS sent as Chemist Setting for SMS are OFF", NotificationType.Warning);
                        }
                    }
                    else
                    {
                        // Orders with any other contact preference are left unchanged; they only
                        // produce this message.
                        msgBox.Show(currentWindow, $"Order {singleOrder.chemOrderID} could not be bulk updated as it is not an SMS contact order. Please open it separately.", MessageBoxButton.OK, false);

                    }


                }

            }
            catch(Exception ex)
            {
                // An exception anywhere in the loop abandons the remaining orders, while orders
                // already sent to the API stay updated; the error goes to the log file.
                Utility.LogFile(ex.Message, "Failed to bulk accept", "bulk accept loop ", Utility.LineNumber(ex), "bulkAccept", true, true);
            }

            // Runs after the loop whatever the outcome, so skipped or failed orders are reported
            // only through the messages shown during the loop.
            Close();

        }

        /// <summary>
        /// Checks the location first, then the staff code. It returns true only when
        /// Utility.ValidateStaffCode returns a staff member. Any exception is logged and counts as
        /// a failed check.
        /// </summary>
        private bool checkRequiredFields()
        {
            try
            {
                #region " *** Location *** "
                if (SelectedLocation == null)
                {
                    ServiceManager.ShowNotification("Please select storage location before proceeding.",NotificationType.Warning);
                    return false;
                }
                #endregion

                #region " *** Staff Code *** "
                if (string.IsNullOrEmpty(StaffCode))
                {
                    ServiceManager.ShowNotification("You must input your staff code to continue.",NotificationType.Warning);
                    return false;
                }
                else
                {
                    /* check staff code */
                    CurStaff = Utility.ValidateStaffCode(StaffCode);
                    // A null result fails the check without this method showing its own
                    // notification.
                    if(CurStaff == null)
                    {
                        return false;
                    }
                    else
                    {
                        return true;
                    }
                    
                }
                #endregion
            }
            catch (Exception ex)
            {
                Utility.LogFile(ex.Message, "Failed checking required fields", "Required Failed check", Utility.LineNumber(ex), "bulkOrderPage", true, true);
                return false;
            }
        }

        #endregion _Methods


        #region " *** Properties ***  "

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
        /// Filled by checkRequiredFields from the entered staff code; the setter raises a change
        /// notification so the view can show who is acting.
        /// </summary>
        public Staff CurStaff
        {
            get
            {
                return _CurStaff;
            }
            set
            {
                _CurStaff = value;
                RaisePropertyChanged("CurStaff");
            }
        }

        public Location SelectedLocation
        {
            get
            {
                return _SelectedLocation;
            }
            set
            {
                _SelectedLocation = value;
                RaisePropertyChanged("SelectedLocation");
            }
        }

        public List<OrderViewModel> currentList
        {
            get
            {
                return _currentList;
            }
            set
            {
                _currentList = value;
                RaisePropertyChanged("currentList");
            }
        }

        #endregion _Properties

        #region " *** Properties ***  "
        /// <summary>
        /// Resolved from the Autofac service locator on first read and then cached; assigning a
        /// dispatcher beforehand means the locator is never used.
        /// </summary>
        public ISMSDispatcher SMSDispatcher
        {
            get { return _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>()); }
            set { _sMSDispatcher = value; }
        }
        #endregion _Properties
    }
}
