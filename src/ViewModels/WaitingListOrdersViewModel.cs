/*
 * Backs the window that lists one waiting list's patient orders and the actions staff take on
 * them. The constructor maps the passed list into currentWaitingList, loads every order for that
 * list's orderBatchID from the API into AllOrders, and derives the visible rows, CurList, by
 * filtering on the selected page and a surname filter. Row and list commands post changes to the
 * API, send SMS through the resolved dispatcher, write contact-log entries or open dialogs.
 * Commands that change orders reload with GetAllListData afterwards, so the counts and the visible
 * page follow the server. Changing WLPageStatus or FilterText reruns filterData, and setting
 * CurList raises the count properties.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Markup;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common.SMS;
using RestSharp;
using SpecialOrders_Calnetec;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using MessageBox = System.Windows.Forms.MessageBox;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// Holds the full order set in AllOrders and a filtered view of it in CurList; CurList is what
    /// the grid, printing and bulk SMS work from.
    /// </summary>
    public class WaitingListOrdersViewModel : ViewModelBase, INotifyPropertyChanged
    {
        /// <summary>
        /// The call order matters here. currentWaitingList must be set before GetAllListData reads
        /// its orderBatchID. The first load filters with the empty default filter text, and
        /// FilterText = lastName then filters again by surname; the default of empty keeps every
        /// row.
        /// </summary>
        public WaitingListOrdersViewModel(Window _CurrentWindow, SpecialOrders_Calnetec.Models.WaitingList waitingList, string lastName="")
        {

            MapWaitingListToCurrent(waitingList);
            GetAllListData();
            FilterText = lastName;
            
            // Assigned after loading, because the load path does not use it; the dialogs raised by
            // the commands below receive it through msgBox and inputBox.
            CurrentWindow = _CurrentWindow;
            PrintListCommand = new RelayCommand(PrintList);
            DeactivateCommand = new RelayCommand(Deactivate);
            BulkSMSCommand = new RelayCommand(BulkSMS);
            AddPatientCommand = new RelayCommand(AddPatient);
            BulkAllocateCommand = new RelayCommand(BulkAllocate);
            CloseCommand = new RelayCommand(CloseWindow);
            // Row commands take the clicked row's WaitingListOrderViewModel as their parameter,
            // while the list-level commands above take none.
            AllocateCommand = new RelayCommand<WaitingListOrderViewModel>(Allocate);
            deleteOrderCommand = new RelayCommand<WaitingListOrderViewModel>(deleteOrder);
            editOrderCommand = new RelayCommand<WaitingListOrderViewModel>(editOrder);
            manualMessageCommand = new RelayCommand<WaitingListOrderViewModel>(manualMessage);
            orderCommentCommand = new RelayCommand<WaitingListOrderViewModel>(showOrderComment);
            viewContactLogCommand = new RelayCommand<WaitingListOrderViewModel>(viewContactLog);
            ReAddCommand = new RelayCommand<WaitingListOrderViewModel>(ReAdd);
            ReallocateCommand = new RelayCommand<WaitingListOrderViewModel>(Reallocate);
            CollectedCommand = new RelayCommand<WaitingListOrderViewModel>(Collected);
            ReminderCommand = new RelayCommand<WaitingListOrderViewModel>(Reminder);
        }


        #region Commands
        public ICommand PrintListCommand { get; }
        public ICommand DeactivateCommand { get; }
        public ICommand BulkSMSCommand { get; }
        public ICommand AddPatientCommand { get; }
        public ICommand BulkAllocateCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand AllocateCommand { get; }
        public ICommand deleteOrderCommand { get; }
        public ICommand editOrderCommand { get; }
        public ICommand manualMessageCommand { get; }
        public ICommand orderCommentCommand { get; }
        public ICommand viewContactLogCommand { get; }
        public ICommand ReallocateCommand { get; }
        public ICommand ReAddCommand { get; }
        public ICommand CollectedCommand { get; }
        public ICommand ReminderCommand { get; }


        #endregion

        #region Commands Methods

        private void CloseWindow()
        {
            CurrentWindow.Close();
        }

        


        private void BulkAllocate()
        {
            // Gates on the API's list of patients due for SMS rather than on AllOrders, so a list
            // with no one to contact stops before the stock prompt.
            if (getPatientsOnListToSMS().Count == 0)
            {
                ServiceManager.ShowNotification("No patients to contact on this list", NotificationType.Warning);
                return;
            }

            (string result, MessageBoxResult res) = inputBox.Show(CurrentWindow, "How many units of stock are available for allocation?", "",
                InputBoxType.Number);
            if (res == MessageBoxResult.Cancel)
            {
                return;
            }

            // An empty answer or a literal "0" ends here, and any other non-numeric text is caught
            // by TryParse below. A value such as "-3" parses and passes, but CreateRecommendedList
            // then adds nobody because its very first check is already negative.
            if (string.IsNullOrEmpty(result) || result == "0")
            {
                ServiceManager.ShowNotification("No stock to allocate", NotificationType.Warning);
                return;
            }

            if (!int.TryParse(result, out int r))
            {
                ServiceManager.ShowNotification("Please enter a number value in the quantity box.", NotificationType.Warning);
                return;
            }

            // result is known to parse at this point, so Convert.ToInt32 gives the same value as
            // r. It is stored in the field that CreateRecommendedList reads.
            totalInitialQuantity = Convert.ToInt32(result);


            // Must run after totalInitialQuantity is set, because the recommendation is sized from
            // it.
            CreateRecommendedList();


            // The selection dialog receives the recommended orders mapped to its own row type,
            // along with the list and the quantity. It does its own allocation work, so the list
            // is reloaded after it closes.
            PatientAllocationSelection frmRecommend = new PatientAllocationSelection(Automapper.Map<List<PatientAllocationListViewModel>>(RecommendedList), currentWaitingList, totalInitialQuantity);
            frmRecommend.ShowDialog();
            GetAllListData();
            getPatientsOnListToSMS();
            //if all waiting has been confirmed, ask to deactivate
            if (AwaitingStockCount == 0)
            {
                // AwaitingStockCount reads the AllOrders just reloaded, so this prompt reflects
                // allocations made in the dialog. A Yes both deactivates the list and closes the
                // window.
                if (msgBox.Show(CurrentWindow, "All patients have been contacted on this WaitList.  Would you like to deactivate it now that stock is back in?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    deactivateList();
                    CloseWindow();
                }
            }
        }

        private void showOrderComment(WaitingListOrderViewModel selectedOrder)
        {
            msgBox.Show(CurrentWindow, selectedOrder.comment);
        }

        private List<WaitingListOrder> getPatientsOnListToSMS()
        {
            // Asks the API which patients on this orderBatchID are due for SMS. The response is
            // deserialized into calnetecResponse and only its WaitingListData is kept.
            calnetecResponse APIResponse = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(RestSharp.Method.Get, APICalls.WaitingLists.PatientsOnListToSMS, currentWaitingList.orderBatchID.ToString()));
            List<WaitingListOrder> data = APIResponse.WaitingListData;
            return data;
        }

        private void viewContactLog(WaitingListOrderViewModel selectedOrder)
        {
            // Opens the contact log filtered to this one order, keyed by batchOrderID as a string.
            frmListContactLog frmCl = new frmListContactLog(ContactLogSearchTypeEnum.WaitingList, selectedOrder.batchOrderID.ToString());
            frmCl.ShowDialog();
        }

        private void Reminder(WaitingListOrderViewModel selectedOrder)
        {
            // The reminder record takes the current time before the SMS goes out, but it is posted
            // only after sendSMS reports success. An empty edit or a failed send leaves no
            // ReminderSent record and skips the reload.
            WaitingListOrderReminder r = new WaitingListOrderReminder();
            r.reminderSentDateTimeString = DateTime.Now.ToMySQLString();
            r.batchOrderID = selectedOrder.batchOrderID;
            var smsSuccess = sendSMS(selectedOrder, Models.SMSType.WaitingListReminder);
            if (!smsSuccess)
            {
                return;
            }
            string APIObject = JsonConvert.SerializeObject(r);
            Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.ReminderSent, "", APIObject);
            GetAllListData();
        }

        /// <summary>
        /// Marks one order allocated, contacts the patient by their stored preference, then can
        /// open the add form prefilled from this order. The custom box's extra "Yes and Re-Add"
        /// button comes back as Cancel, which is what sets reAdd. No returns, and any other result,
        /// Yes included, continues as a plain allocation.
        /// </summary>
        private void Allocate(WaitingListOrderViewModel selectedOrder)
        {
            bool reAdd = false;
            CustMessageBox message = new CustMessageBox("Confirm: You have allocated stock to this patient?", MessageBoxButton.YesNo, false, "", "Yes and Re-Add");
            message.ShowDialog();
            switch (message.Result)
            {
                case MessageBoxResult.No:
                    return;
                case MessageBoxResult.Cancel:
                    reAdd = true;
                    break;
            }
            try
            {
                // Copies the list's item name onto the row so that the SMS text and the later
                // re-add mapping carry it.
                selectedOrder.itemName = currentWaitingList.itemName;
                // contactPrefID is compared with ContactPref values. SMS and Phone get their own
                // contact steps, and any other value posts the allocation with no contact and no
                // log entry.
                switch (selectedOrder.contactPrefID)
                {
                    case (int)ContactPref.SMS:
                        //sms contact
                        if (!updateOrderListAllocated(selectedOrder))
                        {
                            //if the update fails exit the method and dont send sms
                            return;
                        }
                        // A failed send does not undo the allocation posted above; sendSMS shows a
                        // warning and logs the attempt with contacted set to false.
                        sendSMS(selectedOrder, Models.SMSType.WaitingListArrived);
                        break;
                    case (int)ContactPref.Phone:
                        //phone call
                        var Msg = msgBox.Show(CurrentWindow, "Have you called this patient to let them know their stock has arrived?",MessageBoxButton.YesNo);
                        // Only a Yes posts the allocation. On No the order stays waiting for
                        // stock, but the log entry, the notification and the reload below still
                        // run.
                        if (Msg == MessageBoxResult.Yes)
                        {
                            updateOrderListAllocated(selectedOrder);
                        }

                        // The contact log entry is written whichever answer was given to the
                        // phone-call question; its text and contacted record that answer.
                        try
                        {
                            contactLogInsert log = new contactLogInsert
                            {
                                messageTypeEnum = Models.Enums.ContactLogMessageType.WaitingListAllocated,
                                waitingListOrderID = selectedOrder.batchOrderID,
                                logMessageText = Msg == MessageBoxResult.Yes ? "Called Patient" : "Patient not called",
                                contacted = Msg == MessageBoxResult.Yes,
                                contactType = (int)ContactPref.Phone,
                                firstName = selectedOrder.firstName,
                                lastName = selectedOrder.lastName,
                                logOrigin = Models.Enums.ContactLogOriginEnum.WaitingList
                            };
                            Utility.InsertContactLog(log);
                        }
                        catch (Exception ex)
                        {
                            Utility.LogFile(ex.Message, "Failed to update Contact Log", "Phone call logged",
                                Utility.LineNumber(ex), "frmPatients On List", false, true);
                        }


                        break;
                    //none or default
                    default:
                        //update allocated and continue
                        updateOrderListAllocated(selectedOrder);

                        break;
                }


                // Reached by every branch that did not return, whatever the allocation post
                // returned. The reload that follows lets the re-add check below see the updated
                // rows.
                ServiceManager.ShowNotification("Request marked as allocated.", NotificationType.Information);
                GetAllListData();

                //if the order is set to re-add the list, make a new order with the same phone numbers and name (if name and phone already on list dont proceed)
                if (reAdd)
                {
                    // Runs on the reloaded AllOrders and matches on phone (null treated as empty)
                    // and first name among rows that are neither removed nor allocated. The row
                    // just allocated no longer matches, provided its allocation went through.
                    bool ExistingFound = AllOrders.Any(x => ((x.phone ?? "") == (selectedOrder.phone ?? "") &&  x.removedBy.Equals(null) && x.firstName.Equals(selectedOrder.firstName) && x.isAllocated == false));
                    if (ExistingFound)   
                    {
                        if (msgBox.Show(CurrentWindow, "There is already an entry in this waiting list for someone with the same name and phone number. Are you sure you wish to continue re-adding?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                        {
                            return;
                        }
                    }

                    //pass data to the adding page
                    var ItemToAdd = Automapper.Map<WaitingListOrder>(selectedOrder);
                    // Passing 0 with a prefilled WaitingListOrder opens the form for a new order
                    // on the same list, as AddPatient does, so the re-added patient gets a fresh
                    // entry.
                    frmPatientBatchOrder reAddPatient =
                        new frmPatientBatchOrder(currentWaitingList, 0, ItemToAdd);
                    reAddPatient.ShowDialog();
                    GetAllListData();
                }

            }
            catch (Exception E)
            {
                // Any exception from the API calls, the mapping or the dialogs above is shown to
                // the user and ends the command; posts already made stay in place.
                msgBox.Show(CurrentWindow, E.Message);
            }

            return;

        }


        /// <summary>
        /// Text for the current page, passed to the report as its instructions. CurList's setter
        /// raises it whenever the page changes.
        /// </summary>
        public string ListTitle { get { return WLPageStatus.ToSentence();  } }
        private void PrintList()
        {
            // Prints only CurList, so both the chosen page and the surname filter limit what goes
            // into the report.
            ReportParameter rpName = new ReportParameter("itemName", currentWaitingList.itemName);
            ReportParameter rpInstructions = new ReportParameter("txtInstructions", ListTitle);

            Utility.printPDF(CurList, "rptWaitingListFull", "Waiting List", rpName, rpInstructions);
        }

        private void AddPatient()
        {
            // Id 0 opens the order form for a new patient on this list, and the reload afterwards
            // picks up whatever the form saved.
            frmPatientBatchOrder frmNewBO = new frmPatientBatchOrder(currentWaitingList, 0) { Owner = CurrentWindow };
            frmNewBO.ShowDialog();
            GetAllListData();
        }

        
        private void BulkSMS()
        {
            // Works on CurList, so only the rows on the current page that match the surname filter
            // are offered for bulk SMS. No reload follows the dialog.
            if (CurList.Count == 0)
            {
                ServiceManager.ShowNotification("No patients to contact on this list", NotificationType.Warning);
                return;
            }

            PatientSMSSelection frmsms;

            frmsms = new PatientSMSSelection(CurList, currentWaitingList.itemName);
            frmsms.ShowDialog();
        }

        private void Deactivate()
        {
            // Confirmation is asked only while some orders are neither allocated nor removed.
            // Otherwise the list is deactivated straight away and the window closes.
            if (AwaitingStockCount > 0)
            {
                if (msgBox.Show(CurrentWindow, "This list has customers still Waiting for Stock, are you sure you want to deactivate it?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }


            deactivateList();
            CloseWindow();

        }

        #endregion
        #region backend methods


        /// <summary>
        /// Returns the list's own template for the three waiting-list SMS types and an empty string
        /// for any other type. sendSMS treats a null or empty template as a signal to use the
        /// default text from Utility.getSMSText.
        /// </summary>
        private string getWaitingListSMSText(SMSType SMSType)
        {
            switch (SMSType)
            {
                case SMSType.WaitingListAdded:
                    return currentWaitingList.customAddedSMS;
                case SMSType.WaitingListArrived:
                    return currentWaitingList.customArrivedSMS;
                case SMSType.WaitingListReminder:
                    return currentWaitingList.customReminderSMS;
                default:
                    return "";
            }
        }
        /// <summary>
        /// Builds the message text, sends it, and writes a contact-log entry for every send it
        /// attempts. The template comes from the list or else the default for the type. Its
        /// variables are filled from orderInfo, whose itemName is set first from the list.
        /// </summary>
        private bool sendSMS(WaitingListOrderViewModel orderInfo, Models.SMSType smsType)
        {
            orderInfo.itemName = currentWaitingList.itemName;
            string SMSText = getWaitingListSMSText(smsType);
            SMSText = string.IsNullOrEmpty(SMSText) ? Utility.getSMSText(smsType) : SMSText;


            SMSText = Utility.replaceSMSVariables(SMSText, orderInfo);

            // Only reminders pass through smsEditCheck before sending. An empty return ends the
            // method with false, before any send or log entry.
            if (smsType == SMSType.WaitingListReminder)
            {
                SMSText = Utility.smsEditCheck(SMSText, true, false);
                if (string.IsNullOrEmpty(SMSText))
                {
                    return false;
                }
            }

            string messageID = null;
            bool contacted;
            // Stays None on a failed send and for SMS types other than Arrived and Reminder, so
            // those log entries carry no specific message type.
            ContactLogMessageType clogMessageType = ContactLogMessageType.None;

            var smsResponse = SMSDispatcher.SendSMS(
                new SMSRequest {
                    PhoneNumber = orderInfo.phone,
                    Message = SMSText});
            if (smsResponse.IsSuccessful)
            {
                messageID = smsResponse.MessageId;
                contacted = true;
                switch (smsType)
                {
                    case SMSType.WaitingListArrived:
                        ServiceManager.ShowNotification("SMS Sent to Patient", NotificationType.Information);
                        clogMessageType = Models.Enums.ContactLogMessageType.WaitingListAllocated;
                        break;
                    case SMSType.WaitingListReminder:
                        clogMessageType = ContactLogMessageType.WaitingListReminder;
                        // The date shown is today plus the reminder window. With a window of 7
                        // days, a reminder sent on the 1st shows the 8th.
                        ServiceManager.ShowNotification("Reminder sent to patient: stock may be reallocated on "+DateTime.Now.AddDays(CalnetecMasterSettings.chemistProfile.waitingListReminderWindow).ToShortDateString(), NotificationType.Information);
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // On failure messageID stays null and contacted stays false, and both go into the
                // log entry below.
                ServiceManager.ShowNotification("SMS Failed to send", NotificationType.Warning);
                contacted = false;
            }

            try
            {
                // The log is written on success and failure alike. If writing it throws, LogFile
                // records the error and the method's result is unchanged.
                contactLogInsert log = new contactLogInsert
                {
                    messageTypeEnum = clogMessageType,
                    waitingListOrderID = orderInfo.batchOrderID,
                    logMessageText = SMSText,
                    logMessageID = messageID,
                    contacted = contacted,
                    contactType = (int)ContactPref.SMS,
                    firstName = orderInfo.firstName,
                    lastName = orderInfo.lastName,
                    logOrigin = Models.Enums.ContactLogOriginEnum.WaitingList
                };
                Utility.InsertContactLog(log);
            }
            catch (Exception ex)
            {
                Utility.LogFile(ex.Message,
                    "Failed to update Contact Log",
                    nameof(sendSMS), Utility.LineNumber(ex), "Orders on List", crashApp: false, showErrorMessage: true);
            }

            // Returns false when the reminder edit is cancelled or the provider fails to send.
            return contacted;
        }




        /// <summary>
        /// Uses the staff member passed in, or otherwise the current login. With no staff member,
        /// nothing is posted and false is returned, which stops the SMS path in Allocate. It also
        /// returns false when the API does not report the allocation as done.
        /// </summary>
        private bool updateOrderListAllocated(WaitingListOrderViewModel orderMod, Staff loggedStaff = null)
        {
            Staff loggedIn;
            if (loggedStaff != null)
            {
                loggedIn = loggedStaff;
            }
            else
            {
                loggedIn = Utility.getStaffLogin();
            }

            if (loggedIn != null)
            {
                AllocateWaitingListOrder a = new AllocateWaitingListOrder()
                {
                    batchOrderID = orderMod.batchOrderID,
                    allocatedDateTimeString = DateTime.Now.ToMySQLString(),
                    allocatedBy = loggedIn.staffID,

                };

                string APIObject = JsonConvert.SerializeObject(a);

                // The list is reloaded before the response is read, so the refresh happens even
                // when the API reports that the allocation failed.
                string post = Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.UpdateOrderAllocated, "", APIObject);
                GetAllListData();

                // The Result flag of the deserialized response becomes the method's result.
                // Allocate's SMS branch relies on it to decide whether to send.
                return JsonConvert.DeserializeObject<calnetecResponse>(post).Result;
            }

            return false;
        }



        /// <summary>
        /// Takes the stock back from a patient by posting the order as removed, with the current
        /// staff member and time. The existing comment gets a fixed suffix, so a null comment
        /// becomes just the suffix.
        /// </summary>
        private void Reallocate(WaitingListOrderViewModel orderMod)
        {
            if (msgBox.Show(CurrentWindow, "Are you sure you want to reallocate stock from this patient? They will also be removed from this waiting list.",
                    MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Staff loggedIn = Utility.getStaffLogin();
                // Without a staff login nothing is posted and no message appears.
                if (loggedIn != null)
                {

                    ReallocateWaitingListOrder r = new ReallocateWaitingListOrder
                    {
                        batchOrderID = orderMod.batchOrderID,
                        comment = orderMod.comment + " - Reallocated stock, patient didnt pick up.",
                        removedBy = loggedIn.staffID,
                        removedDateTimeString = DateTime.Now.ToMySQLString()
                    };
                    // The notification appears before the API call and does not depend on its
                    // response.
                    ServiceManager.ShowNotification("Order moved to Removed page.", NotificationType.Information);

                    string APIObject = JsonConvert.SerializeObject(r);
                    // Uses the same Reallocate endpoint and request type as deleteOrder; only the
                    // comment text differs.
                    Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.Reallocate, "", APIObject);
                    msgBox.Show(CurrentWindow, "This item is now available to allocate to another patient");
                    GetAllListData();
                }
            }
        }

        /// <summary>
        /// Marks an allocated order as collected by the logged-in staff member at the current time.
        /// A No answer or a missing login leaves the order unchanged.
        /// </summary>
        private void Collected(WaitingListOrderViewModel orderMod)
        {
            //add call to api to update order (to collected) and get all data refreshed again
            if (msgBox.Show(CurrentWindow, "Confirm: Has this patient collected the item?", MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }
            Staff loggedIn = Utility.getStaffLogin();
            if (loggedIn != null)
            {
                CollectWaitingListOrder c = new CollectWaitingListOrder
                {
                    batchOrderID = orderMod.batchOrderID,
                    collectedBy = loggedIn.staffID,
                    collectedDateTimeString = DateTime.Now.ToMySQLString()
                };

                string APIObject = JsonConvert.SerializeObject(c);

                Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.Collect, "", APIObject);
                GetAllListData();
            }



        }

        private void deleteOrder(WaitingListOrderViewModel orderMod)
        {
            if (msgBox.Show(CurrentWindow, "Are you sure you want to delete this patient from this waiting list?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Staff loggedIn = Utility.getStaffLogin();
                if (loggedIn != null)
                {
                    (string result, MessageBoxResult res) =
                        inputBox.Show(CurrentWindow, "Please enter a comment related to the removal.", orderMod.comment, InputBoxType.Text);
                    // Cancel abandons the removal. OK keeps whatever is in the box, which starts
                    // prefilled with the existing comment, and an emptied box falls back to the
                    // default below.
                    if (res == System.Windows.MessageBoxResult.Cancel)
                    {
                        return;
                    }

                    string comment = result;
                    if (string.IsNullOrEmpty(comment))
                    {
                        comment = "Removed From List";
                    }
                    // Removal reuses the reallocation request. Afterwards the row has removedBy
                    // set, so among the named pages it shows only on Removed.
                    ReallocateWaitingListOrder r = new ReallocateWaitingListOrder
                    {
                        comment = comment,
                        batchOrderID = orderMod.batchOrderID,
                        removedBy = loggedIn.staffID,
                        removedDateTimeString = DateTime.Now.ToMySQLString()
                    };
                    ServiceManager.ShowNotification("Order moved to Removed page.", NotificationType.Information);

                    string APIObject = JsonConvert.SerializeObject(r);
                    Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.Reallocate, "", APIObject);
                    GetAllListData();
                }
            }
        }

        /// <summary>
        /// Opens the add form prefilled from an existing row so that the patient can be put on the
        /// list again.
        /// </summary>
        private void ReAdd(WaitingListOrderViewModel orderMod)
        {
            // Duplicate check as in Allocate; phone numbers are null-coalesced, so entries with no
            // phone number count as the same number.
            var ExistingFound = AllOrders.Where(x => (x.phone ?? "") == (orderMod.phone ?? "") && x.firstName.Equals(orderMod.firstName) && x.removedBy.Equals(null) && x.isAllocated.Equals(false)).ToList().Count;
            if (ExistingFound > 0)
            {
                if (msgBox.Show(CurrentWindow, "There is an already an entry in this waiting list for someone with the same name and phone number. Are you sure you wish to continue re-adding?", MessageBoxButton.YesNo) == MessageBoxResult.No)
                {
                    return;
                }
            }

            //pass data to the adding page
            orderMod.itemName = currentWaitingList.itemName;
            // itemName is set first so the mapped WaitingListOrder carries the list's item. The 0
            // below opens the form to create a new order rather than edit this one.
            var ItemToAdd = Automapper.Map<WaitingListOrder>(orderMod);
            frmPatientBatchOrder frmNewBO =
                new frmPatientBatchOrder(currentWaitingList, 0, ItemToAdd);
            frmNewBO.ShowDialog();
            GetAllListData();
        }

        private void editOrder(WaitingListOrderViewModel orderMod)
        {
            // Passing the row's batchOrderID instead of 0 opens the form on that existing order.
            frmPatientBatchOrder frmEditBO = new frmPatientBatchOrder(currentWaitingList, orderMod.batchOrderID) { Owner = CurrentWindow };
            frmEditBO.ShowDialog();
            GetAllListData();
        }

        private void manualMessage(WaitingListOrderViewModel orderMod)
        {
            // Starts from empty text, so the staff member writes the whole message. An empty
            // result ends the command without sending.
            var SMSText = Utility.smsEditCheck("", true, false);
            if (string.IsNullOrEmpty(SMSText))
            {
                return;
            }

            var smsResponse = SMSDispatcher.SendSMS(
                new SMSRequest
                {
                    PhoneNumber = orderMod.phone,
                    Message = SMSText
                });
            // Unlike sendSMS, a failed manual send writes no contact-log entry; only successful
            // sends are logged, as ManualSMS.
            if (smsResponse.IsSuccessful)
            {
                ServiceManager.ShowNotification("SMS Sent to Patient", NotificationType.Information);

                string messageID = smsResponse.MessageId;
                bool contacted = true;

                //log in the database what was sent
                try

                {
                    contactLogInsert log = new contactLogInsert
                    {
                        messageTypeEnum = Models.Enums.ContactLogMessageType.ManualSMS,
                        waitingListOrderID = orderMod.batchOrderID,
                        logMessageText = SMSText,
                        logMessageID = messageID,
                        contacted = contacted,
                        contactType = (int)ContactPref.SMS,
                        firstName = orderMod.firstName,
                        lastName = orderMod.lastName,
                        logOrigin = Models.Enums.ContactLogOriginEnum.WaitingList
                    };
                    Utility.InsertContactLog(log);
                }
                catch (Exception ex)
                {
                    Utility.LogFile(ex.Message, "Failed to update Contact Log", "Submit manual Waiting list sms",
                        Utility.LineNumber(ex), "patients on list", true, true);

                }

            }
            else
            {
                ServiceManager.ShowNotification("SMS Failed to send", NotificationType.Warning);
            }

        }


        /// <summary>
        /// Picks the rows for the current page from the full list and sorts them for that page. It
        /// then keeps only rows whose surname contains FilterText, ignoring case. The parameter
        /// hides the AllOrders property, though every caller here passes that property.
        /// </summary>
        private List<WaitingListOrderViewModel> filterData(List<WaitingListOrderViewModel> AllOrders)
        {
            List<WaitingListOrderViewModel> tempList;

            switch (WLPageStatus)
            {
                case WaitingListPage.WaitingForStock:
                    // Priority patients come first because OrderBy on !priorityPx sorts false
                    // before true, and within each group the oldest order comes first. For
                    // example, a priority order from Tuesday comes before a normal order from
                    // Monday.
                    tempList = AllOrders.Where(p => (p.isAllocated.Equals(false) && p.removedBy == null)).OrderBy(p=>!p.priorityPx).ThenBy(p=>p.orderCreated).ToList();
                    break;
                case WaitingListPage.ReadyToCollect:
                    tempList = AllOrders.Where(p => (p.isAllocated.Equals(true) && p.collectedBy == null &&
                                                                           p.removedBy == null))
                        .OrderBy(p => p.allocatedDateTime).ToList();
                    break;
                case WaitingListPage.Allocated:
                    // Covers every allocated row that is not removed, collected or not, so it
                    // overlaps both ReadyToCollect and Collected.
                    tempList = AllOrders.Where(p => (p.isAllocated.Equals(true) && p.removedBy == null))
                        .OrderBy(p => p.allocatedDateTime).ToList();
                    break;
                case WaitingListPage.Collected:
                    tempList = AllOrders.Where(p => (p.isAllocated.Equals(true) && p.collectedBy != null &&
                                                    p.removedBy == null)).OrderByDescending(p => p.collectedDateTime).ToList();
                    break;
                case WaitingListPage.Removed:
                    // Shows every removed row whatever its allocation state, sorted by surname and
                    // then first name.
                    tempList = AllOrders.Where(p => p.removedBy != null).OrderBy(p => p.lastName).ThenBy(p => p.firstName).ToList();
                    break;                
                default:
                    // Any other page value shows unallocated rows, removed ones included, with no
                    // sort.
                    tempList = AllOrders.Where(p => p.isAllocated.Equals(false)).ToList();
                    break;

            }

           
            // A substring match on lower-cased text: a filter of "smi" keeps Smith and Nasmith,
            // and the empty default keeps every row.
            tempList = tempList.Where(p => p.lastName.ToLower().Contains(FilterText.ToLower())).ToList();

            return tempList;

        }

        /// <summary>
        /// The stock quantity entered in BulkAllocate. CreateRecommendedList reads it, and it is
        /// also passed to the selection dialog.
        /// </summary>
        public int totalInitialQuantity;
        private List<WaitingListOrderViewModel> RecommendedList = new List<WaitingListOrderViewModel>();
        /// <summary>
        /// Fills RecommendedList with the first orders whose quantities fit in
        /// totalInitialQuantity, taken in AllOrders order with no sorting. It stops at the first
        /// order that does not fit, even if a later, smaller one would. With 5 units and orders
        /// needing 2, 2, 3 and 1, the first two are taken (4 used); the 3 gives 5-4-3 = -2 and ends
        /// the loop, so the 1 is never reached.
        /// </summary>
        private void CreateRecommendedList()
        {
            int totalItemsStripCount = 0;

            List<WaitingListOrderViewModel> OrderedList = AllOrders.Where(p => p.isAllocated.Equals(false) && p.collectedBy == null && p.removedBy == null).ToList();

            // A new list each time, so a previous run's recommendation never carries over.
            RecommendedList = new List<WaitingListOrderViewModel>();
            foreach(var record in OrderedList)
            {
                //how many could be removed/ skipped
                if(totalInitialQuantity - totalItemsStripCount - record.itemQuantity >= 0)
                {
                    RecommendedList.Add(record);
                    totalItemsStripCount += record.itemQuantity;
                }
                else
                {
                    break;
                }
            }

        }

        private void deactivateList()
        {
            // Posts the list's orderBatchID to the deactivate endpoint; the response is not read.
            Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.DeactivateWaitingList, currentWaitingList.orderBatchID.ToString());
        }

        private void updateCounts()
        {
            // Called from CurList's setter, so these counts, which read AllOrders, refresh after
            // every reload or page change.
            RaisePropertyChanged("AwaitingCollectionCount");
            RaisePropertyChanged("CollectedCount");
            RaisePropertyChanged("AwaitingStockCount");
            RaisePropertyChanged("AllocatedStock");
        }

        #endregion

        #region counts
        /// <summary>
        /// The counts use the same predicates as the page filters but are taken from AllOrders, so
        /// the surname filter never changes them.
        /// </summary>
        public int AwaitingStockCount
        {
            get
            {

                // Same predicate as the WaitingForStock page. BulkAllocate and Deactivate read it
                // to decide whether to prompt.
                return AllOrders.Where(p => p.isAllocated.Equals(false) && p.removedBy == null).Count();
            }
        }

        public int AllocatedStock
        {
            get => AllOrders.Where(p => p.isAllocated.Equals(true) && p.removedBy == null).Count();
        }


        public int AwaitingCollectionCount
        {
            get
            {
                return AllOrders.Where(p => p.isAllocated.Equals(true) && p.collectedBy == null && p.removedBy == null).Count();
            }
        }

        public int CollectedCount
        {
            get
            {
                return AllOrders.Where(p => p.isAllocated.Equals(true) && p.collectedBy != null && p.removedBy == null).Count();
            }
        }




        #endregion

        #region computed properties

        /// <summary>
        /// Setting the full list raises the two overdue warnings, which depend on it. CurList is
        /// not recomputed here, so callers set it afterwards, as GetAllListData does.
        /// </summary>
        public List<WaitingListOrderViewModel> AllOrders
        {
            get
            {
                return _AllOrders;
            }
            set
            {
                _AllOrders = value;
                RaisePropertyChanged("AllOrders");
                RaisePropertyChanged("AllocatedRadioWarning");
                RaisePropertyChanged("ReminderRadioWarning");
            }
        }

        public int countOverdueCollections
        {
            get
            {
                // An allocated row is overdue when it has no reminder sent, is neither removed nor
                // collected, and its allocation time plus waitingListWindow days falls before
                // today's midnight. With a 14-day window, an order allocated on the 1st at 10:00
                // is due by the 15th at 10:00, so it first counts on the 16th.
                return AllOrders.Where(p => p.isAllocated && !p.isReminderSent && !p.removedBy.HasValue && !p.collectedBy.HasValue && p.allocatedDateTime.HasValue && (p.allocatedDateTime.Value.AddDays(CalnetecMasterSettings.chemistProfile.waitingListWindow) < DateTime.Today))
                    .ToList().Count();
            }
        }

        public int countOverdueReminderCollections
        {
            get
            {
                // Once a reminder is sent, a row leaves the count above and is judged here
                // instead, against reminderSentDateTime plus waitingListReminderWindow;
                // isAllocated is not checked.
                return AllOrders.Where(p => p.isReminderSent && !p.collectedBy.HasValue && !p.removedBy.HasValue && p.reminderSentDateTime.HasValue && (p.reminderSentDateTime.Value.AddDays(CalnetecMasterSettings.chemistProfile.waitingListReminderWindow) < DateTime.Today))
                    .ToList().Count();
            }
        }

        /// <summary>
        /// Empty unless the list tracks collections and at least one item is overdue. The wording
        /// switches between singular and plural on a count of 1, and each read of the count queries
        /// AllOrders again.
        /// </summary>
        public string AllocatedRadioWarning
        {
            get
            {
                string warningText = "";
                if (currentWaitingList.trackCollections && countOverdueCollections > 0)
                {
                    if (countOverdueCollections == 1)
                    {
                        warningText = string.Format("- {0} Item OVERDUE for collection!", countOverdueCollections);
                    }
                    else
                    {
                        warningText = string.Format("- {0} Items OVERDUE for collection!", countOverdueCollections);

                    }

                }
                return warningText;
            }
        }
        /// <summary>
        /// Follows the same pattern as AllocatedRadioWarning, using the overdue reminder count
        /// instead.
        /// </summary>
        public string ReminderRadioWarning
        {
            get
            {
                string warningText = "";
                if (currentWaitingList.trackCollections && countOverdueReminderCollections > 0)
                {
                    if (countOverdueReminderCollections == 1)
                    {
                        warningText = string.Format(" - {0} Item REMINDER overdue!", countOverdueReminderCollections);
                    }
                    else
                    {
                        warningText = string.Format(" - {0} Items REMINDER overdue!", countOverdueReminderCollections);

                    }

                }
                return warningText;
            }
        }

        /// <summary>
        /// Labels the ready page by whether the list tracks collections.
        /// </summary>
        public string radioReadyText
        {
            get
            {
                if (currentWaitingList.trackCollections)
                {
                    return "Ready to Collect";
                }
                else
                {
                    return "Allocated";
                }
            }
        }

        //backend stuff for switching pages on the list order window
        private System.Collections.Generic.List<WaitingListOrderViewModel> _AllOrders;
        /// <summary>
        /// Changing page refilters through filterData and raises every visibility property that
        /// depends on the page. CurList's own setter then raises ListTitle and the counts.
        /// </summary>
        public WaitingListPage WLPageStatus
        {
            get => _WLPageStatus;
            set
            {
                _WLPageStatus = value;
                //filter the current datset
               CurList = filterData(AllOrders);

                RaisePropertyChanged("WLPageStatus");
                RaisePropertyChanged("FilterText");
                RaisePropertyChanged("CurList");
                RaisePropertyChanged("WaitingVis");
                RaisePropertyChanged("AllocatedDateTimeVis");
                RaisePropertyChanged("NotCollectedVis");
                RaisePropertyChanged("CollectedVis");
                RaisePropertyChanged("RemovedVis");
                RaisePropertyChanged("NotAwaiting");
                RaisePropertyChanged("NotForRemoved");
                RaisePropertyChanged("AwaitingOrAllocatedVis");
            }
        }



        public string ReminderText
        {
            // Both texts read the chemist profile on each get, so they use the same day windows as
            // the overdue counts.
            get => "Exceeded Reminder Extension of " + CalnetecMasterSettings.chemistProfile.waitingListReminderWindow +
                   " days";
        }
        public string WarningText
        {
            get => "Exceeded maximum Hold Limit of " + CalnetecMasterSettings.chemistProfile.waitingListWindow + " days";
        }

        private string _filterText = "";
        private WaitingListViewModel _currentWaitingList;
        private WaitingListPage _WLPageStatus;
        private Window CurrentWindow;
        private List<WaitingListOrderViewModel> _CurList;

        public WaitingListViewModel currentWaitingList
        {
            get => _currentWaitingList;
            set
            {
                _currentWaitingList = value;
                RaisePropertyChanged("currentWaitingList");
            }
        }

        /// <summary>
        /// Each change refilters at once, so typing in a bound box narrows CurList as it goes. The
        /// constructor also sets it once from lastName.
        /// </summary>
        public string FilterText
        {
            get => _filterText;
            set
            {
                _filterText = value;
                RaisePropertyChanged("FilterText");
                CurList = filterData(AllOrders);


            }
        }

        public double PageWidth
        {
            get
            {
                return isLowRes ? 1100 : 1400;
            }
        }

        public string PageMaxHeight
        { 
            get
            {
                return isLowRes ? "700" : "auto";
            }
        }

        public string MaxTableHeight
        {
            get
            {
                return isLowRes ? "400" : "550";
            }
        }

        /// <summary>
        /// Read from local registry-level settings on each get. It drives PageWidth, PageMaxHeight
        /// and MaxTableHeight; the heights are strings so that the page can use "auto" at normal
        /// resolution.
        /// </summary>
        public bool isLowRes
        {
            get => CalnetecLocalSettings.RegistryLevel.isLowRes;
        }



        /// <summary>
        /// Setting the visible rows also raises ListTitle and the count properties. Reloads, page
        /// changes and filter changes all end here.
        /// </summary>
        public List<WaitingListOrderViewModel> CurList
        {
            get { return _CurList; }
            set
            {
                _CurList = value;
                RaisePropertyChanged("CurList");
                RaisePropertyChanged("ListTitle");
                updateCounts();
            }
        }


        public string PageTitle
        {
            get
            {
                return this.currentWaitingList.itemName;
            }
        }

        /// <summary>
        /// Hidden when the list's comments are null or empty.
        /// </summary>
        public Visibility CommentVis
        {
            get
            {
                if (string.IsNullOrEmpty(currentWaitingList.comments))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public Visibility NotForRemoved
        {
            get
            {
                if (WLPageStatus == WaitingListPage.Removed)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public Visibility WaitingVis
        {
            get
            {
                if (WLPageStatus == WaitingListPage.WaitingForStock)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public bool isEnabled_SubActive
        {
            get => CalnetecLocalSettings.subActive;
        }

        /// <summary>
        /// Visible only on the Ready to Collect page of a list that tracks collections; for other
        /// lists it stays collapsed.
        /// </summary>
        public Visibility NotCollectedVis
        {
            get
            {
                if (currentWaitingList.trackCollections)
                {
                    if (WLPageStatus == WaitingListPage.ReadyToCollect)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }

                return Visibility.Collapsed;
            }
        }

        public Visibility AllocatedDateTimeVis
        {
            get
            {
                switch (WLPageStatus)
                {
                    case WaitingListPage.ReadyToCollect:
                        return Visibility.Visible;
                    case WaitingListPage.Allocated:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        public Visibility RemovedVis
        {
            get
            {
                if (WLPageStatus == WaitingListPage.Removed)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility CollectedVis
        {
            get
            {
                if (WLPageStatus == WaitingListPage.Collected)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        public Visibility NotAwaiting
        {
            get
            {
                if (WLPageStatus == WaitingListPage.WaitingForStock)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }

        public Visibility AwaitingOrAllocatedVis
        {
            get
            {
                switch (WLPageStatus)
                {
                    case WaitingListPage.WaitingForStock:
                        return Visibility.Visible;
                    case WaitingListPage.Allocated:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }




        #endregion


        /// <summary>
        /// This property and the one below give opposite visibilities from trackCollections, so
        /// exactly one of the two bound elements shows.
        /// </summary>
        public Visibility trackWaitingListCollectionsVis
        {
            get
            {
                return currentWaitingList.trackCollections ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility dontTrackWaitingListCollectionsVis
        {
            get
            {
                return currentWaitingList.trackCollections ? Visibility.Collapsed : Visibility.Visible;
            }
        }

        private void MapWaitingListToCurrent(SpecialOrders_Calnetec.Models.WaitingList currentList)
        {
            // Maps the model into the view model that the rest of the class reads; the constructor
            // runs it before any load.
            currentWaitingList = Automapper.Map<WaitingListViewModel>(currentList);
        }

        private void GetAllListData()
        {


            // Loads all orders for the list's orderBatchID and maps them to row view models.
            // AllOrders is set before CurList so that the warnings and counts raised along the way
            // read the new rows.
            calnetecResponse APIResponse = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Get, APICalls.WaitingLists.PatientsOnList, currentWaitingList.orderBatchID.ToString()));
            List<WaitingListOrder> data = APIResponse.WaitingListData;
            List<WaitingListOrderViewModel> vmData =
                Automapper.Map<List<WaitingListOrderViewModel>>(data);

            AllOrders = vmData;

            CurList = filterData(AllOrders);
        }

        public PH.Common.SMS.ISMSDispatcher SMSDispatcher
        {
            // Resolved from the Autofac service locator on first use and then kept. A value
            // assigned through the setter is used instead, and assigning null makes the next get
            // resolve again.
            get => _sMSDispatcher ?? (_sMSDispatcher =
                PH.IOC.Autofac.AutofacServiceLocator.Instance.Resolve<PH.Common.SMS.ISMSDispatcher>());
            set => _sMSDispatcher = value;
        }
        private PH.Common.SMS.ISMSDispatcher _sMSDispatcher;


    }
}
