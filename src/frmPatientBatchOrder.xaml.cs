/*
 * Shows a window for adding a patient to a waiting-list batch, repeating an earlier order, or
 * editing an existing order. The constructor picks the mode, fills pageData and binds it as the
 * form's DataContext. The save button runs checkInputs, then posts either an insert or an update
 * to the Calnetec API. The choice rests on orderID, which stays 0 for both new and repeat orders.
 * After a successful insert the window can send an SMS through the lazily resolved dispatcher and
 * write a contact log entry.
 */
using Notification.Wpf;
using PH.Common.SMS;
using PH.IOC.Autofac;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json;
using System.Windows.Input;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmPatientBatchOrder.xaml
    /// </summary>
    public partial class frmPatientBatchOrder : Window
    {
        /// <summary>
        /// The order being shown and saved. The constructor sets it through createNew, createRepeat
        /// or loadData before anything reads it, and it becomes the DataContext.
        /// </summary>
        WaitingListOrder pageData;
        /// <summary>
        /// Zero means save inserts a new order. It is non-zero only when the window was opened with
        /// an _orderID and no repeatOrder.
        /// </summary>
        int orderID;

        private ISMSDispatcher _sMSDispatcher;

        public ISMSDispatcher SMSDispatcher
        {
            // Resolved from the Autofac service locator on the first read and cached. Assigning
            // the property first supplies a dispatcher instead.
            get { return _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>()); }
            set { _sMSDispatcher = value; }
        }

        private INotificationManager _notificationManager;

        public INotificationManager NotificationManager
        {
            // Same lazy resolve-and-cache pattern as SMSDispatcher.
            get { return _notificationManager ?? (_notificationManager = AutofacServiceLocator.Instance.Resolve<INotificationManager>()); }
            set { _notificationManager = value; }
        }

        /// <summary>
        /// The waiting list this order belongs to. It supplies the item name, batch ID, list
        /// comments and any custom "added" SMS text.
        /// </summary>
        WaitingListViewModel currentWaitingList;

        public frmPatientBatchOrder(WaitingListViewModel _currentWaitingList, int _orderID = 0, 
            WaitingListOrder repeatOrder = null)
        {
            currentWaitingList = _currentWaitingList;
            // Must run before bindCmbPref and every control access below, because it creates the
            // named controls.
            InitializeComponent();
            bindCmbPref();
            if (CalnetecLocalSettings.dispenseConnected) { btnDispenseSearch.Visibility = Visibility.Visible; }
            // A repeat order takes priority over _orderID. If both are passed, orderID stays 0 and
            // saving inserts a new record.
            if (repeatOrder != null)
            {
                createRepeat(repeatOrder);
                togContact.IsChecked = CalnetecMasterSettings.chemistProfile.SMSOrderListNew;
                txtOrderCreated.Visibility = Visibility.Hidden;
                lblOrderCreated.Visibility = Visibility.Hidden;
            }
            else if (_orderID == 0)
            {
                createNew();
                togContact.IsChecked = CalnetecMasterSettings.chemistProfile.SMSOrderListNew;
                txtOrderCreated.Visibility = Visibility.Hidden;
                lblOrderCreated.Visibility = Visibility.Hidden;
            }
            else
            {
                // Set before loadData, which sends this ID to the API.
                orderID = _orderID;
                loadData();
                togContact.IsChecked = false;
                // Edit mode needs the loaded order to have orderCreated. The "G" text is parsed
                // back to a DateTime in checkInputs and btnCreate_Click.
                txtOrderCreated.Text = pageData.orderCreated.Value.ToString("G");
            }
            // Runs in all three modes, so a repeated or loaded order always shows the current
            // list's item name.
            pageData.itemName = currentWaitingList.itemName;

            if (!string.IsNullOrEmpty(currentWaitingList.comments))
            {
                txtWaitingListComment.Text = currentWaitingList.comments;
                brdrComment.Visibility = Visibility.Visible;
            }
            // Assigned only after pageData has been replaced, so the bindings attach to the final
            // object.
            DataContext = pageData;
            txtFirstName.Focus();
        }

        private void createNew()
        {
            // Defaults for a new order: SMS contact preference, quantity 1, and the current list's
            // batch.
            pageData = new WaitingListOrder
            {
                contactPrefID = (int)ContactPref.SMS,
                orderBatchID = currentWaitingList.orderBatchID,
                itemQuantity = 1,
                itemName = currentWaitingList.itemName
            };
            txtTitle.Text = "Add patient to list: " + pageData.itemName;
        }

        private void createRepeat(WaitingListOrder repeatOrder)
        {
            // Clearing the ID and comment makes the copied order save as a new record. The passed
            // object itself is changed and becomes pageData.
            repeatOrder.batchOrderID = 0;
            repeatOrder.comment = string.Empty;

            pageData = repeatOrder;
            txtTitle.Text = "Add patient to list: " + pageData.itemName;
        }

        private void loadData()
        {
            // Fetches the order by orderID. The orderInBatch part of the deserialised response
            // becomes the edited object.
            string result = Utility.callCalnetecAPI(Method.Get, APICalls.WaitingLists.GetOrderInfo, orderID.ToString(),
                "", "", true, true);

            calnetecResponse response = JsonConvert.DeserializeObject<calnetecResponse>(result);

            pageData = response.orderInBatch;
            
            txtTitle.Text = "Edit waiting list order: " + currentWaitingList.itemName;
        }

        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            // Besides validating, checkInputs writes orderCreated and staffID onto pageData.
            if (checkInputs())
            {
                string json;

                if (orderID == 0)
                {
                    // Resets the timestamp to now, just after checkInputs set it the same way.
                    pageData.orderCreated = DateTime.Now;
                    // Serialised through the NewWaitingListOrder mapping rather than the bound
                    // object itself.
                    json = JsonConvert.SerializeObject(Automapper.Map<NewWaitingListOrder>(pageData), Formatting.Indented);

                    string result = Utility.callCalnetecAPI(Method.Post,
                    APICalls.WaitingLists.InsertPatientToWaitingList, "", json, "", true, true);

                    var insertResponse = JsonConvert.DeserializeObject<calnetecResponse>(result);
                    // A failed insert keeps the window open with what was typed, so it can be saved again.
                    if (!insertResponse.Result)
                    {
                        ServiceManager.ShowNotification("Failed to add " + txtFirstName.Text + " to the waiting list",
                        NotificationType.Warning, "", NotificationLayout.Default);
                        return;
                    }

                    // Stores the new ID so the SMS variables and the contact log refer to the
                    // saved record.
                    pageData.batchOrderID = insertResponse.newOrderID;
                    ServiceManager.ShowNotification(txtFirstName.Text + " has been added to the waiting list for " + pageData.itemName,
                    NotificationType.Information, "", NotificationLayout.Default);

                    // SMS is only attempted for a new order with contact preference SMS and the
                    // contact toggle on; edits never send.
                    if (togContact.IsChecked == true && (int)cmbPrefContact.SelectedValue == (int)ContactPref.SMS)
                    {
                        // If no custom SMS, use default text
                        var templateSms = string.IsNullOrEmpty(currentWaitingList.customAddedSMS) ? Utility.getSMSText(SMSType.WaitingListAdded) : currentWaitingList.customAddedSMS;
                        // Placeholders are filled from pageData, which by now holds the new
                        // batchOrderID.
                        string message = Utility.replaceSMSVariables(templateSms, pageData);

                        // If option checked - user can edit SMS before sending, send if valid
                        string validSms = Utility.smsEditCheck(message, chkEditSMS.IsChecked.Value, true);
                        // An empty result closes the window with no SMS and no log entry. The
                        // order itself is already inserted.
                        if (string.IsNullOrEmpty(validSms)) { Close(); return; }
                        
                        // Log response variables
                        string smsLogID = null;
                        bool contactSuccess = false;

                        // Send SMS and display result
                        SMSRequest request = new SMSRequest { PhoneNumber = pageData.phone, Message = validSms };
                        // Sends to pageData.phone. checkInputs required 10 characters only when
                        // the contact combo text reads "SMS".
                        var response = SMSDispatcher.SendSMS(request);

                        if (response.IsSuccessful)
                        {
                            smsLogID = response.MessageId;
                            contactSuccess = true;
                            ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information, "", NotificationLayout.Default);
                        }
                        else
                        {
                            ServiceManager.ShowNotification("Failed to send SMS: " + response.Response,
                                NotificationType.Warning,
                                "", NotificationLayout.Default);
                        }

                        // The log entry is written whether or not the send succeeded, and
                        // contacted records the outcome. A failing log insert is only written to
                        // the log file and does not stop the window closing.
                        try
                        {
                            var log = new contactLogInsert
                            {
                                messageTypeEnum = ContactLogMessageType.WaitingListAdded,
                                waitingListOrderID = pageData.batchOrderID,
                                logMessageText = validSms,
                                logMessageID = smsLogID,
                                contacted = contactSuccess,
                                contactType = (int)ContactPref.SMS,
                                firstName = pageData.firstName,
                                lastName = pageData.lastName,
                                logOrigin = ContactLogOriginEnum.WaitingList
                            };
                            Utility.InsertContactLog(log);
                        }
                        catch (Exception ex)
                        {
                            Utility.LogFile(ex.Message, "Failed to update Contact Log", "create", Utility.LineNumber(ex), "Patient Batch Order");
                        }
                    }
                }
                else
                {
                    // Re-reads the date text that checkInputs has already confirmed parses.
                    pageData.orderCreated = Convert.ToDateTime(txtOrderCreated.Text);
                    json = JsonConvert.SerializeObject(Automapper.Map<WaitingListOrder_Update>(pageData), Formatting.Indented);

                    string result = Utility.callCalnetecAPI(Method.Post,
                    APICalls.WaitingLists.UpdateOrder, "", json, "", true, true);

                    var updateResponse = JsonConvert.DeserializeObject<calnetecResponse>(result);

                    if (updateResponse.Result == true)
                    {
                        ServiceManager.ShowNotification(txtFirstName.Text + "'s waiting list order has been updated.",
                        NotificationType.Information, "", NotificationLayout.Default);
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to update order",
                        NotificationType.Warning, "", NotificationLayout.Default);
                    }
                }
                // Reached after a successful insert and after any update. A failed insert returns
                // earlier and leaves the form open, but a failed update still closes.
                Close();
            }
        }

        private bool checkInputs()
        {
            // Checks run in order: staff code, order date, names, phone length, then staff lookup.
            // The first failure warns and returns false. Earlier steps may already have changed
            // pageData.orderCreated.
            if (string.IsNullOrEmpty(txtStaffLogin.Text))
            {
                ServiceManager.ShowNotification("Please add your staff code",
                    NotificationType.Warning, "", NotificationLayout.Default);
                return false;
            }

            // In edit mode the typed date is kept. A new or repeat order is stamped with the
            // current time.
            if (orderID != 0)
            {
                DateTime dt;
                if (!DateTime.TryParse(txtOrderCreated.Text, out dt))
                {
                    ServiceManager.ShowNotification("You do not have a valid date in the Order Created field. " +
                        "Please check it and if required, close then reopen this form and try again.",
                        NotificationType.Warning, "", NotificationLayout.Default);
                    return false;
                }
                pageData.orderCreated = dt;
            }
            else
                pageData.orderCreated = DateTime.Now;


            if (string.IsNullOrEmpty(txtFirstName.Text) || string.IsNullOrEmpty(txtLastName.Text))
            {
                ServiceManager.ShowNotification("Please complete all details",
                    NotificationType.Warning, "", NotificationLayout.Default);
                return false;
            }

            // Compares the combo's display text, not its value. For example, "0412345678" passes,
            // while a 9-character number is rejected.
            if (cmbPrefContact.Text == "SMS" && txtPhone.Text.Length != 10)
            {
                ServiceManager.ShowNotification("Mobile Number is not the correct length.",
                    NotificationType.Warning, "", NotificationLayout.Default);
                return false;
            }
            
            var tuple = Utility.checkStaff(txtStaffLogin.Text);
            int staffID = tuple.Item1;
            
            // A staff ID of 0 means the code was not accepted. The box is cleared and refocused
            // without a notification here.
            if (staffID == 0) { txtStaffLogin.Text = ""; txtStaffLogin.Focus(); return false; }
            else { pageData.staffID = staffID; }

            
            return true;
        }

        private void txtFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            // en-US title casing, for example "mary smith" becomes "Mary Smith". Words already in
            // all capitals, such as "ANN", are left unchanged by ToTitleCase.
            TextInfo ti = new CultureInfo("en-US", false).TextInfo;
            txtFirstName.Text = ti.ToTitleCase(txtFirstName.Text);
        }

        private void txtLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            TextInfo ti = new CultureInfo("en-US", false).TextInfo;
            txtLastName.Text = ti.ToTitleCase(txtLastName.Text);
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        private void txtQuantity_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true discards typed text that fails the "numbers" check, so such
            // keystrokes never reach the quantity box.
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }

        private void txtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }

        private void bindCmbPref()
        {
            // The items come from the master settings. SelectedValue is cast to int and compared
            // with ContactPref values when saving.
            cmbPrefContact.ItemsSource = CalnetecMasterSettings.contactPrefs;
        }

        private void cmbPrefContact_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Ignores selection changes raised before the combo has loaded, such as those caused
            // by the initial binding.
            if (!cmbPrefContact.IsLoaded) { return; }
            // Preference value 3 reveals and focuses the email field. Any other value hides the
            // field and clears its text.
            if (int.Parse(cmbPrefContact.SelectedValue.ToString()) == 3)
            {
                lblEmail.Visibility = Visibility.Visible;
                txtEmail.Visibility = Visibility.Visible;
                txtEmail.Focus();
            }
            else
            {
                lblEmail.Visibility = Visibility.Hidden;
                txtEmail.Visibility = Visibility.Hidden;
                txtEmail.Text = "";
            }
        }

        private void btnDispenseSearch_Click(object sender, RoutedEventArgs e)
        {
            string first = txtFirstName.Text;
            string last = txtLastName.Text;
            // A search needs at least one of the two names. Either name alone is passed on as
            // typed.
            if (string.IsNullOrEmpty(first) && string.IsNullOrEmpty(last)) { ServiceManager.ShowNotification("Input first and/or last name to search", NotificationType.Warning, "", NotificationLayout.Default); return; }

            // When Item2 is true the method simply returns. Otherwise Item1 holds the matched
            // customer or null.
            var tuple = Utility.SearchDispenseCustomer(first, last);
            if (tuple.Item2) { return; }

            var customer = tuple.Item1;
            if (customer != null)
            {
                // Both pageData and the text boxes are set with trimmed values, so the bound
                // object and the screen agree.
                pageData.firstName = customer.firstName.Trim();
                pageData.lastName = customer.lastName.Trim();
                pageData.phone = customer.phone.Trim();
                txtFirstName.Text = customer.firstName.Trim();
                txtLastName.Text = customer.lastName.Trim();
                txtPhone.Text = customer.phone.Trim();
                // A found patient with no stored phone gets a warning, and focus moves to the
                // phone box for manual entry.
                if (string.IsNullOrEmpty(txtPhone.Text)) { ServiceManager.ShowNotification("No phone number in dispense for this patient.", NotificationType.Warning, "", NotificationLayout.Default); txtPhone.Focus(); }
            }
            else { ServiceManager.ShowNotification("No customers found in dispense", NotificationType.Warning, "", NotificationLayout.Default); }
        }
    }
}
