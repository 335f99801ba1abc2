/*
 * Backs a WPF window that turns one scanned script into either a new patient order or a
 * waiting-list entry, depending on the selected scan type. The constructor copies the script into
 * speedScanOrder and then applies the default category and supplier. Their setters cascade into
 * order status, ETA and the contact-patient flag through shared property setters. Submit validates
 * the form, then either posts a waiting-list entry and optionally texts the patient, or maps the
 * order to an ordered or requested insert. In the second case it hands over to finishOrderPage,
 * which contacts the patient, writes the contact log, prints the note and closes the window. The
 * lookup lists are read from the shared master settings rather than held by this class.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common.SMS;
using PH.IOC.Autofac;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Reports;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static SpecialOrders_Calnetec.Models.Common.Code;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// Most setters here write straight through to speedScanOrder and raise change notifications by
    /// hand for each dependent property, so a new property that derives from another needs its name
    /// added to that setter's notifications.
    /// </summary>
    public class SpeedScanViewModel : ViewModelBase
    {
        #region Properties

        #region Notes Checkboxes

        /// <summary>
        /// Wraps _CurrentOrder, which starts as an empty OrderViewModel so dependent getters can
        /// read it before the constructor assigns the script-built order; assigning a new order
        /// notifies only this name, not the properties that read through it.
        /// </summary>
        public OrderViewModel speedScanOrder
        {
            get
            {
                return _CurrentOrder;
            }
            set
            {
                _CurrentOrder = value;
                RaisePropertyChanged("speedScanOrder");
            }
        }

        private bool _IsChecked_Paid;
        public bool IsChecked_Paid
        {
            get
            {
                return _IsChecked_Paid;
            }
            set
            {
                _IsChecked_Paid = value;
                RaisePropertyChanged("IsChecked_Paid");
            }
        }

        private bool _IsChecked_Printnote;
        public bool IsChecked_Printnote
        {
            get
            {
                return _IsChecked_Printnote;
            }
            set
            {
                _IsChecked_Printnote = value;
                RaisePropertyChanged("IsChecked_Printnote");
            }
        }

        private bool _IsChecked_Ordered;
        public bool IsChecked_Ordered
        {
            get
            {
                return _IsChecked_Ordered;
            }
            set
            {
                _IsChecked_Ordered = value;
                // Ticking Ordered moves the order to ToOrder, sets the ETA and resets the contact
                // flag from the profile's order setting; unticking reverts to NewRequest, clears
                // the ETA and uses the request setting, so a manual change to the contact checkbox
                // is overwritten each time this is set.
                if (value)
                {
                    speedScanOrder.orderStatus = OrderStatus.ToOrder;
                    // With etaDefaultDays of 5, ticking today sets the ETA to five days from
                    // today, replacing any date already chosen.
                    speedScanOrder.etaMaxDate = System.DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
                    isChecked_ContactPx = CalnetecMasterSettings.chemistProfile.SMSOrder;
                }
                else
                {
                    speedScanOrder.orderStatus = OrderStatus.NewRequest;
                    speedScanOrder.etaMaxDate = null;
                    isChecked_ContactPx = CalnetecMasterSettings.chemistProfile.SMSRequest;
                }
                RaisePropertyChanged("IsChecked_Ordered");
                RaisePropertyChanged("isChecked_ContactPx");
                // Vis_OrderingInfo also depends on the scan type, so it is notified from both this
                // setter and SelectedSpeedScanType.
                RaisePropertyChanged("Vis_OrderingInfo");
            }
        }

        public System.Windows.Visibility Vis_OrderingInfo
        {
            get
            {
                // Ordering details appear only for a ticked Ordered box on a Standard scan; a
                // waiting-list scan hides them even when Ordered is ticked.
                if (!IsChecked_Ordered || SelectedSpeedScanType != SpeedScanTypes.Standard)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }
        
        public bool IsEnabled_RadioGroup
        {
            get
            {
                // The scan-type radio buttons are enabled only when at least one waiting list
                // exists; with none, a waiting-list scan could not pass checkRequiredFields, which
                // requires a chosen list.
                if (CalnetecMasterSettings.orderLists.Count > 0)
                {
                    return true;
                }
                else 
                { 
                    return false; 
                }
            }
        }
        private bool _isChecked_ContactPx;
        /// <summary>
        /// Decides whether Submit and finishOrderPage contact the patient; its value is reset from
        /// profile settings by IsChecked_Ordered and SelectedSpeedScanType, and whichever of those
        /// ran last decides it.
        /// </summary>
        public bool isChecked_ContactPx
        {
            get
            {
                return _isChecked_ContactPx;
            }
            set
            {
                _isChecked_ContactPx = value;
                RaisePropertyChanged("isChecked_ContactPx");
            }
        }
        private bool _isChecked_EditSMS;
        /// <summary>
        /// Passed to Utility.smsEditCheck with the composed text; an empty result from that call is
        /// treated as a cancelled message.
        /// </summary>
        public bool isChecked_EditSMS
        {
            get
            {
                return _isChecked_EditSMS;
            }
            set
            {
                _isChecked_EditSMS = value;
                RaisePropertyChanged("isChecked_EditSMS");
            }
        }


        /// <summary>
        /// Reads and writes straight through to speedScanOrder.isBackorder. Marking backorder
        /// clears the ETA; clearing the flag restores the default ETA only when none is set, so an
        /// existing date is kept.
        /// </summary>
        public bool IsBackorder
        {
            get
            {
                return speedScanOrder.isBackorder;
            }
            set
            {
                speedScanOrder.isBackorder = value;
                if (value)
                {
                    speedScanOrder.etaMaxDate = null;
                }
                else
                {
                    if(speedScanOrder.etaMaxDate == null)
                    {
                        speedScanOrder.etaMaxDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
                    }
                }
                RaisePropertyChanged("IsBackorder");
                RaisePropertyChanged("IsEnabled_DatePicker");
            }
        }
        /// <summary>
        /// The ETA picker is disabled on backorder; together with checkRequiredFields this means an
        /// ordered item needs either an ETA or the backorder flag.
        /// </summary>
        public bool IsEnabled_DatePicker
        {
            get
            {
                return !speedScanOrder.isBackorder;
            }
        }
        #endregion Notes Checkboxes

        #region Staff/Assistant

        private string _StaffCode;
        /// <summary>
        /// Optional staff code; when empty, checkRequiredFields falls back to the logged-in staff
        /// member.
        /// </summary>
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

        #endregion Staff/Assistant

        #region Buttons

        private WaitingList _selectedWaitingList;

        /// <summary>
        /// Target list for a waiting-list scan; Submit copies its batch ID, item name and custom
        /// added-SMS text into the new entry and its message.
        /// </summary>
        public WaitingList selectedWaitingList
        {
            get { return _selectedWaitingList; }
            set
            {
                _selectedWaitingList = value;
                RaisePropertyChanged("selectedWaitingList");
            }
        }

        private bool _success;

        /// <summary>
        /// Set to true once the standard order insert succeeds; the setter raises no change
        /// notification and nothing in this class sets it back to false.
        /// </summary>
        public bool success
        {
            get { return _success; }
            set { _success = value; }
        }

        #endregion Buttons


        #region SpeedScan and WaitingList

        private bool _IsChecked_PriorityPatient;

        /// <summary>
        /// Copied into the waiting-list entry as priorityPx; the standard order path does not read
        /// it.
        /// </summary>
        public bool IsChecked_PriorityPatient
        {
            get { return _IsChecked_PriorityPatient; }
            set
            {
                _IsChecked_PriorityPatient = value;
                RaisePropertyChanged("IsChecked_PriorityPatient");
            }
        }

        private SpeedScanTypes _SelectedSpeedScanType;

        public SpeedScanTypes SelectedSpeedScanType
        {
            get { return _SelectedSpeedScanType; }
            set
            {
                _SelectedSpeedScanType = value;
                // Changing the scan type resets the contact flag from the profile:
                // SMSSpeedScanOrder for Standard, SMSOrderListNew for any other type, discarding
                // the value IsChecked_Ordered chose.
                isChecked_ContactPx = value == SpeedScanTypes.Standard ? CalnetecMasterSettings.chemistProfile.SMSSpeedScanOrder : CalnetecMasterSettings.chemistProfile.SMSOrderListNew;
                RaisePropertyChanged("SelectedSpeedScanType");
                RaisePropertyChanged("isChecked_ContactPx");
                RaisePropertyChanged("Vis_StandardOrderSection");
                RaisePropertyChanged("Vis_StandardWaitingSection");
                RaisePropertyChanged("Vis_OrderingInfo");
            }
        }

        #endregion SpeedScan and WaitingList

        #region Supplier dropdown handling

        private string _selectedSupplierString;

        /// <summary>
        /// Bound to the supplier box text. It keeps the typed value and forwards it to
        /// CurSupplierString only when it differs from the order's supplier, which avoids
        /// re-running that setter and its supplier warning for an unchanged name.
        /// </summary>
        public string selectedSupplierString
        {
            get { return _selectedSupplierString; }
            set
            {
                _selectedSupplierString = value;
                if (CurSupplierString != value)
                {
                    CurSupplierString = _selectedSupplierString;
                    RaisePropertyChanged("selectedSupplierString");
                }
                RaisePropertyChanged("CurSupplierString");
            }
        }
        #endregion Supplier dropdown handling

        /// <summary>
        /// Exact, case-sensitive match of the order's supplier name against the active suppliers; a
        /// typed prefix or a differently cased name yields null, which suppresses the supplier
        /// warning.
        /// </summary>
        public Supplier selectedSupplier
        {
            get
            {
                return supplierList.Where(s => s.supplierName.Equals(speedScanOrder.supplier)).FirstOrDefault();
            }
        }

        public List<string> supplierListString
        {
            get {  return supplierList.Select(supplier => supplier.supplierName).ToList(); }
        }

        public List<string> filteredSupplierList
        {
            // Case-insensitive prefix filter in which a null or empty supplier text matches every
            // active supplier. For example, text 'ab' keeps 'Abc' and 'ABD' but drops 'Cab'.
            get { return supplierListString.Where(s => s.StartsWith(CurSupplierString ?? "", StringComparison.OrdinalIgnoreCase)).ToList(); }
        }

        #region Supplier Dropdown

        /// <summary>
        /// The supplier text is the order's supplier itself, so each value written here is what
        /// gets mapped and posted on Submit.
        /// </summary>
        public string CurSupplierString
        {
            get { return speedScanOrder.supplier; }
            set
            {
                speedScanOrder.supplier = value;
                RaisePropertyChanged("CurSupplierString");
                RaisePropertyChanged("filteredSupplierList");
                RaisePropertyChanged("CurSupplierString");
                RaisePropertyChanged("Vis_SupplierListBox");
                // The warning box appears as soon as the text exactly matches a supplier with a
                // warning message, including when the constructor applies the default supplier or
                // a suggestion is picked.
                if (selectedSupplier != null)
                {
                    if (!string.IsNullOrEmpty(selectedSupplier.warningMessage))
                    {
                        msgBox.Show(CurrentWindow, selectedSupplier.warningMessage, MessageBoxButton.OK, false, "Supplier Warning: " + selectedSupplier.supplierName);
                    }
                }

            }
        }
        #endregion Supplier Dropdown

        /// <summary>
        /// Shown only for the Standard type; every other scan type hides the standard order
        /// section, and Vis_StandardWaitingSection mirrors this for WaitingList.
        /// </summary>
        public System.Windows.Visibility Vis_StandardOrderSection
        {
            get
            {
                if(_SelectedSpeedScanType != SpeedScanTypes.Standard)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        public System.Windows.Visibility Vis_StandardWaitingSection
        {
            get
            {
                if (_SelectedSpeedScanType != SpeedScanTypes.WaitingList)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }
        public System.Windows.Visibility Vis_SupplierListBox
        {
            get
            {
                // The suggestion list hides when nothing matches, when the text is empty, or when
                // the only match equals the text ignoring case. With suppliers 'Abc' and 'Abd',
                // text 'Ab' shows both, while text 'abc' leaves one match equal to it and hides
                // the list.
                if (filteredSupplierList.Count == 0 || (string.IsNullOrEmpty(CurSupplierString) || filteredSupplierList.Count == 1 && CurSupplierString.ToLower() == filteredSupplierList[0].ToLower()))
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Changing the category drives the order's ordered state and pay-before-notify flag from
        /// that category, so a category change overrides a manual Ordered tick.
        /// </summary>
        public int OrderCategoryID
        {
            get { return speedScanOrder.categoryID; }
            set
            {
                speedScanOrder.categoryID = value;
                // Setting IsChecked_Ordered also rewrites orderStatus, etaMaxDate and
                // isChecked_ContactPx, so the checks below see the status the category implies;
                // the status before is kept for the notification.
                OrderStatus statusBefore = speedScanOrder.orderStatus;
                // selectedCategory looks up the ID just stored, so this line must follow the
                // assignment above; the Ordered setter here also rewrites status, ETA and the
                // contact flag.
                IsChecked_Ordered = selectedCategory.isOrdered;
                speedScanOrder.payBeforeNotify = selectedCategory.payBeforeNotify;
                RaisePropertyChanged("OrderCategoryID");
                RaisePropertyChanged("IsChecked_Ordered");
                if (speedScanOrder.orderStatus == OrderStatus.ToReceive)
                {
                    if (selectedCategory.defaultLocation != null)
                    {
                        speedScanOrder.locationID = (int)selectedCategory.defaultLocation;
                    }
                }
                // Uses the status captured before the cascade, so the notice shows only when a
                // category flips a NewRequest order to Ordered, including the first category
                // applied in the constructor.
                if (IsChecked_Ordered & statusBefore == OrderStatus.NewRequest)
                { // Don't want to notify on change from to Ordered status
                    Common.ServiceManager.ShowNotification("Automatically marked as Ordered", NotificationType.Information, "", NotificationLayout.Default);
                }
                //Category warnings
                if (!string.IsNullOrEmpty(selectedCategory.warningMessage))
                {
                    // Shown each time a category with a warning is set, including the default
                    // category applied when the window opens.
                    msgBox.Show(CurrentWindow, selectedCategory.warningMessage, MessageBoxButton.OK, false, "Category Warning: " + selectedCategory.categoryName);
                }
            }
        }

        #region Data

        public List<Category> categoryList
        {
            get { return CalnetecMasterSettings.ActiveCategories; }
        }

        public List<WaitingList> WaitingLists
        {
            get { return CalnetecMasterSettings.orderLists; }
        }

        /// <summary>
        /// Each of these getters returns the shared master-settings list directly with nothing
        /// cached here, so AddSupplier only has to reload settings and raise supplierList.
        /// </summary>
        public List<Supplier> supplierList
        {
            get { return CalnetecMasterSettings.activeSuppliers; }
        }

        public List<ContactPrefs> contactPrefList
        {
            get
            {
                return CalnetecMasterSettings.contactPrefs;
            }
        }

        /// <summary>
        /// Resolved on each read from the order's categoryID by exact ID match; returns null when
        /// no active category has that ID.
        /// </summary>
        public Category selectedCategory
        {
            get
            {
                return CalnetecMasterSettings.ActiveCategories.Where(cat => cat.categoryID.Equals(speedScanOrder.categoryID)).FirstOrDefault();
            }
        }
        #endregion Data
        #endregion Properties

        /// <summary>
        /// Filled by checkRequiredFields on each Submit and read afterwards for staff IDs, names
        /// and notices; it is null until the first validation.
        /// </summary>
        public Staff CurStaff;
        /// <summary>
        /// The hosting window, used as owner for message boxes and closed by CloseWindow.
        /// </summary>
        private System.Windows.Window CurrentWindow;
        private OrderViewModel _CurrentOrder = new OrderViewModel();
        /// <summary>
        /// Backing field for the lazily resolved SMSDispatcher.
        /// </summary>
        private ISMSDispatcher _sMSDispatcher;

        public ICommand SubmitCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand AddSupplierCommand { get; }
        public ICommand SelectSupplierCommand { get; }

        /// <summary>
        /// Speedscan to add a new order
        /// </summary>
        /// <param name="_CurrentWindow"></param>
        /// <param name="script"></param>
        /// <param name="fromFred"></param>
        public SpeedScanViewModel(System.Windows.Window _CurrentWindow, Script script, bool fromFred = false)
        {
            // Stored first because the setters run below can show message boxes owned by this
            // window.
            CurrentWindow = _CurrentWindow;

            // The order starts as NewRequest with SMS contact and a quantity of 1; status and ETA
            // are then rewritten by the category and Ordered setters below.
            speedScanOrder = new OrderViewModel
            {
                firstName = script.firstName,
                lastName = script.lastName,
                itemName = script.itemName,
                phone = script.phone,
                orderStatus = OrderStatus.NewRequest,
                scriptNumber = script.scriptNumber,
                orderComments = script.comment,
                prefContact = (int)ContactPref.SMS,
                itemQuantity = 1
            };

            // Applying the default category runs the OrderCategoryID setter, which sets Ordered
            // from that category and may show its warning; it must come before defaultSupplier,
            // which reads the category.
            OrderCategoryID = CalnetecMasterSettings.chemistProfile.speedScanDefault;
            // Printing is pre-ticked when either the single or the duplicate note setting is on.
            IsChecked_Printnote = CalnetecMasterSettings.chemistProfile.printSpeedScanNote || CalnetecMasterSettings.chemistProfile.PrintDuplicateSpeedScanNote ? true : false;

            CurSupplierString = defaultSupplier;
            // Ordered is applied again after the category: with fromFred the script's own
            // isOrdered wins, otherwise the category value is reapplied, and either way the ETA
            // and contact flag are reset once more.
            IsChecked_Ordered = fromFred ? script.isOrdered : selectedCategory.isOrdered;

            // Only warns here; the phone requirement itself is enforced in checkRequiredFields for
            // SMS and Phone contact.
            if (string.IsNullOrEmpty(speedScanOrder.phone))
            {
                Common.ServiceManager.ShowNotification("You have no phone number recorded for this patient. Please enter it, or add to dispense and Speed Scan again.", NotificationType.Warning, "", NotificationLayout.Default);
            }

            SubmitCommand = new RelayCommand(Submit);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            AddSupplierCommand = new RelayCommand(AddSupplier);
            SelectSupplierCommand = new RelayCommand(SelectFirstSupplier);
        }

        /// <summary>
        /// Prefers the selected category's default supplier and falls back to the chemist profile's
        /// default when the category has none.
        /// </summary>
        private string defaultSupplier
        {
            get
            {
                if(!String.IsNullOrEmpty(selectedCategory.defaultSupplier))
                {
                    return selectedCategory.defaultSupplier;
                }
                
                return CalnetecMasterSettings.chemistProfile.supplierDefault;
            }
        }

        private void Submit()
        {
            // Nothing happens unless checkRequiredFields passes, which also sets CurStaff for both
            // branches below.
            if (checkRequiredFields())
            {
                if (SelectedSpeedScanType == SpeedScanTypes.WaitingList)
                {
                    // orderBatchID of the chosen list is the batch for the new entry.
                    WaitingListOrder wlOrder = new WaitingListOrder
                    {
                        contactPrefID = speedScanOrder.prefContact,
                        priorityPx = IsChecked_PriorityPatient,
                        firstName = speedScanOrder.firstName,
                        lastName = speedScanOrder.lastName,
                        phone = speedScanOrder.phone,
                        itemQuantity = speedScanOrder.itemQuantity,
                        orderBatchID = selectedWaitingList.orderBatchID,
                        itemName = selectedWaitingList.itemName,
                        staffID = CurStaff.staffID,
                        orderCreated = DateTime.Now,
                        comment = speedScanOrder.orderComments
                    };

                    string SMStext = "";
                    string editedSMStext = "";

                    string jsonString = JsonConvert.SerializeObject(wlOrder, Formatting.Indented);
                    // When the patient is to be contacted, the text is built and offered for
                    // editing before anything is posted, so an empty edit result abandons the
                    // whole submission with no entry created and the window left open.
                    if (isChecked_ContactPx == true)
                    {
                        // A list's custom added-SMS text takes precedence over the standard
                        // WaitingListAdded template; either way the variables are filled from the
                        // new entry.
                        SMStext = string.IsNullOrEmpty(selectedWaitingList.customAddedSMS) ? Utility.getSMSText(SMSType.WaitingListAdded) : selectedWaitingList.customAddedSMS;
                        SMStext = Utility.replaceSMSVariables(SMStext, wlOrder);
                        editedSMStext = Utility.smsEditCheck(SMStext, isChecked_EditSMS, true);

                        if (string.IsNullOrEmpty(editedSMStext))
                        {
                            return;
                        }
                    }

                    // Posts the serialized entry and reads Result and newOrderID from the
                    // response; a failed result stops here before any SMS is sent.
                    calnetecResponse insertResponse = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Post, APICalls.WaitingLists.InsertPatientToWaitingList, "", jsonString, "", true, true, ""));
                    if (!insertResponse.Result)
                    {
                        Common.ServiceManager.ShowNotification("Failed to add " + speedScanOrder.firstName + " to the waiting list", NotificationType.Warning, "", NotificationLayout.Default);
                        return;
                    }
                    Common.ServiceManager.ShowNotification(speedScanOrder.firstName + " has been added to the waiting list for " + selectedWaitingList.itemName, NotificationType.Information, "", NotificationLayout.Default);
                    if (isChecked_ContactPx == true)
                    {
                        string LogMessageID = null;
                        bool contacted = false;

                        // Sends the edited text prepared before the insert, not a freshly composed
                        // one.
                        PH.Common.SMS.SMSResponse smsResponse = SMSDispatcher.SendSMS(new PH.Common.SMS.SMSRequest
                        {
                            PhoneNumber = wlOrder.phone,
                            Message = editedSMStext
                        });

                        if (smsResponse.IsSuccessful)
                        {
                            LogMessageID = smsResponse.MessageId;
                            contacted = true;
                            Common.ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information, "", NotificationLayout.Default);
                            CloseWindow();
                        }
                        else
                        {
                            contacted = false;
                            // A send failure shows the service's response but still falls through
                            // to the contact log with contacted false.
                            msgBox.Show(Utility.getBestWindow(), smsResponse.Response, MessageBoxButton.OK, false, "");
                        }
                        // Logging failures go to the log file only, so the entry already added is
                        // kept and the window still closes.
                        try
                        {
                            Utility.InsertContactLog(new contactLogInsert
                            {
                                messageTypeEnum = ContactLogMessageType.WaitingListAdded,
                                waitingListOrderID = insertResponse.newOrderID,
                                logMessageText = editedSMStext,
                                logMessageID = LogMessageID,
                                contacted = contacted,
                                contactType = speedScanOrder.prefContact,
                                scriptNumber = speedScanOrder.scriptNumber,
                                firstName = speedScanOrder.firstName,
                                lastName = speedScanOrder.lastName,
                                logOrigin = ContactLogOriginEnum.WaitingList
                            });
                        }
                        catch (Exception ex)
                        {
                            Utility.LogFile(ex.Message, "Failed to update Contact Log", "Submit Speed Scan", Utility.LineNumber(ex), "Speed Scan", true, true);
                        }
                    }

                    // Reached after either SMS outcome or with contact unticked, so the window
                    // closes once the insert has succeeded.
                    CloseWindow();
                }
                else
                {
                    // Request details are stamped from the validated staff member just before
                    // mapping, so they reflect submit time rather than scan time.
                    speedScanOrder.requestedDate = System.DateTime.Now;
                    speedScanOrder.requestedBy = CurStaff.staffID;
                    speedScanOrder.isFullyPaid = IsChecked_Paid;

                    object insertRequest; // Ordered and Requested SpeedScan orders map to different classes, so the mapped order is held as an object
                    string URL;

                    // orderStatus holds the status the order is leaving and newOrderStatus the one
                    // it enters: ToOrder to ToReceive when already ordered, NewRequest to ToOrder
                    // when only requested. finishOrderPage reads orderStatus for its notice, SMS
                    // template and log type.
                    if (IsChecked_Ordered)
                    {
                        speedScanOrder.orderedBy = CurStaff.staffID;
                        speedScanOrder.orderedDate = System.DateTime.Now;
                        speedScanOrder.orderedByName = CurStaff.staffName;
                        speedScanOrder.newOrderStatus = OrderStatus.ToReceive;
                        speedScanOrder.orderStatus = OrderStatus.ToOrder;
                        // Ordered orders also record who ordered them and when, and post to the
                        // ordered endpoint with the ordered mapping.
                        URL = APICalls.Orders.InsertSpeedScanOrdered;
                        insertRequest = Automapper.Map<OrderNewRequestOrdered_SpeedScan>(speedScanOrder);
                    }
                    else
                    {
                        speedScanOrder.newOrderStatus = OrderStatus.ToOrder;
                        speedScanOrder.orderStatus = OrderStatus.NewRequest;
                        URL = APICalls.Orders.InsertSpeedScanRequested;
                        insertRequest = Automapper.Map<OrderNewRequest_SpeedScan>(speedScanOrder);
                    }

                    (bool isOK, int? pid) = CalnetecApi.Insert(URL, insertRequest); // Here we post the order details to the db, and get back the OrderID of the new order.
                    // On failure the window stays open with the entered details, so the user can
                    // submit again.
                    if (isOK)
                    {
                        // The returned ID is stored on the order for the notice, the contact log
                        // and the printed note.
                        speedScanOrder.chemOrderID = pid.Value;
                        success = true;
                    }
                    else
                    {
                        Common.ServiceManager.ShowNotification("Failed to create SpeedScan Order", NotificationType.Information, "",
                                    NotificationLayout.Default);
                        return;
                    }

                    finishOrderPage();
                }
            }
        }

        /// <summary>
        /// Runs only after a successful standard insert. It builds the staff notice, contacts the
        /// patient by their preferred method, logs the contact, shows the notice, prints the note
        /// if ticked and closes the window, in that order.
        /// </summary>
        private void finishOrderPage()
        {
            string LogMessageID = "";
            string Notification = "";
            string editedSMStext = "";
            bool displayConfirmation = true;
            bool contacted = false;
            bool SMSOrderSetting = CalnetecMasterSettings.chemistProfile.SMSOrder;

            // Keyed on the status the order is leaving, so ToOrder here reports the order as
            // Ordered.
            switch (speedScanOrder.orderStatus)
            {
                case OrderStatus.NewRequest:
                    Notification = string.Format("{0}, Order # {1} has been marked as Requested", CurStaff.staffName, speedScanOrder.chemOrderID);
                    break;
                case OrderStatus.ToOrder:
                    Notification = string.Format("{0}, Order # {1} has been marked as Ordered ", CurStaff.staffName, speedScanOrder.chemOrderID);
                    break;
            }
            // A contact preference not listed here leaves contacted false, and the log entry is
            // still written.
            switch (speedScanOrder.prefContactEnum)
            {
                case ContactPref.SMS:
                    if (isChecked_ContactPx)
                    {
                        // The template follows the status being left; an ordered item on backorder
                        // switches to the Backorder template instead. Variables are filled from
                        // the order before the edit prompt.
                        SMSType SMSTextSetting = speedScanOrder.orderStatus.ToSMSType();
                        if (speedScanOrder.newOrderStatus == OrderStatus.ToReceive && speedScanOrder.isBackorder)
                        {
                            SMSTextSetting = SMSType.Backorder;
                        }
                        editedSMStext = Utility.smsEditCheck(Utility.replaceSMSVariables(Utility.getSMSText(SMSTextSetting), speedScanOrder), isChecked_EditSMS, true);
                        if (string.IsNullOrEmpty(editedSMStext))
                        {
                            // The order already exists, so a cancelled edit only skips the SMS;
                            // the log, print and close below still follow.
                            contacted = false;
                        }
                        else 
                        {
                            var smsResponse = SMSDispatcher.SendSMS(new PH.Common.SMS.SMSRequest
                            {
                                PhoneNumber = speedScanOrder.phone,
                                Message = editedSMStext
                            });

                            if (smsResponse.IsSuccessful)
                            {
                                LogMessageID = smsResponse.MessageId;
                                contacted = true;
                                Common.ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information, "", NotificationLayout.Default);
                            }
                            else
                            {
                                // A failed send shows the service's response text and leaves
                                // contacted false.
                                msgBox.Show(Utility.getBestWindow(), smsResponse.Response, MessageBoxButton.OK, false,"");
                            }

                        }
                    }
                    else
                    {
                        // With contact unticked the notice becomes a plain Created message, and if
                        // the profile's SMSOrder setting is also off, no contact log entry is
                        // written.
                        Notification = string.Format("{0}, SpeedScan - Order # {1} has been Created", CurStaff.staffName, speedScanOrder.chemOrderID);
                        if (!SMSOrderSetting)
                        {
                            displayConfirmation = false;
                        }
                        contacted = false;
                    }

                    break;
                case ContactPref.Phone:
                    if (isChecked_ContactPx)
                    {
                        // Phone contact is manual: OK records the call as made, Cancel records it
                        // as not made, and nothing is sent.
                        if (msgBox.Show(CurrentWindow, "Please call " + speedScanOrder.firstName + " on " + speedScanOrder.phone + " to update them on their order", MessageBoxButton.OKCancel, false, "") == MessageBoxResult.OK)
                        {
                            contacted = true;
                        }
                        else
                        {
                            contacted = false;
                        }
                    }
                    break;
                case ContactPref.None:
                    contacted = false;
                    break;
                case ContactPref.OtherApp:
                    if (isChecked_ContactPx)
                    {
                        // Same manual confirmation as Phone, for contact through another app.
                        if (msgBox.Show(CurrentWindow, "Please use your Pharmacy App to contact " + speedScanOrder.firstName + " to update them on their order", MessageBoxButton.OKCancel, false, "") == MessageBoxResult.OK)
                        {
                            contacted = true;
                        }
                        else
                        {
                            contacted = false;
                        }
                    }
                    break;
            }


            try
            {
                // Skipped only in the SMS case with contact unticked and SMSOrder off; every other
                // path logs, including cancelled or failed messages with contacted false.
                if (displayConfirmation)
                {
                    // The message type comes from the status being left, and the entry is tied to
                    // the new chemOrderID with the order and waiting-list IDs left at zero.
                    Utility.InsertContactLog(new contactLogInsert
                    {
                        messageTypeEnum = OrderStatusToSMSExtentions.ToContactLogMessageType(speedScanOrder.orderStatus),
                        orderID = 0,
                        chemOrderID = speedScanOrder.chemOrderID,
                        waitingListOrderID = 0,
                        logMessageText = editedSMStext,
                        logMessageID = LogMessageID,
                        contacted = contacted,
                        contactType = speedScanOrder.prefContact,
                        contactDateTime = DateTime.Now.AddMinutes(-1), //added a bit more time to get the message marked as most recent
                        scriptNumber = speedScanOrder.scriptNumber,
                        firstName = speedScanOrder.firstName,
                        lastName = speedScanOrder.lastName,
                        logOrigin = ContactLogOriginEnum.Order
                    });
                }
            }
            catch (Exception ex)
            {
                // A logging failure is only written to the log file, so the notice, print and
                // close still run.
                Utility.LogFile(ex.Message, "Failed to update Contact Log", "Submit " + speedScanOrder.orderStatus.ToString(), Utility.LineNumber(ex), "orderMaster", true, true);
            }

            // Submit leaves the status at NewRequest or ToOrder, so the first switch has already
            // set a notice by this point.
            if (!string.IsNullOrWhiteSpace(Notification))
            {
                Common.ServiceManager.ShowNotification(Notification, NotificationType.Information, "",
                                    NotificationLayout.Default);
            }

            // PRINT Requested NOTE


            Models.Reports.SpeedScanNote printNote = Automapper.Map<SpeedScanNote>(speedScanOrder);


            // The report prints from a list, so the single note is wrapped in a one-item list.
            List<SpeedScanNote> notelist = new List<SpeedScanNote>() { printNote };

            if (IsChecked_Printnote)
            {
                string rptPath;
                // The duplicate setting picks the duplicate-note report; otherwise the single-note
                // report is used.
                if (CalnetecMasterSettings.chemistProfile.PrintDuplicateSpeedScanNote)
                {
                    rptPath = "rptSpeedScanNote_dup";
                }
                else
                {
                    rptPath = "rptSpeedScanNote";
                }

                Utility.printPDF(notelist, rptPath, "Calnetec SpeedScanReport", null);
            }

            // Closes after every path, including a cancelled or failed SMS, because the order
            // already exists.
            CloseWindow();
        }

        /// <summary>
        /// Validates in a fixed order and stops at the first failure with a warning; any exception
        /// is logged and treated as a failure. It also resolves CurStaff, which Submit needs.
        /// </summary>
        private bool checkRequiredFields()
        {
            try
            {
                if (!string.IsNullOrEmpty(StaffCode))
                {
                    // A typed code is validated, and an empty one falls back to the current login;
                    // a null staff result returns false with no message from this method.
                    CurStaff = Utility.ValidateStaffCode(StaffCode);
                }
                else
                {
                    CurStaff = Utility.getStaffLogin();
                }
                if (CurStaff == null)
                {
                    return false;
                }

                if (SelectedSpeedScanType == SpeedScanTypes.WaitingList && selectedWaitingList == null)
                {
                    Common.ServiceManager.ShowNotification("Please select a Waiting List then try again.", NotificationType.Warning, "",
                                 NotificationLayout.Default);
                    return false;
                }

                if (IsChecked_Ordered)
                {
                    // An ordered item needs either an ETA or the backorder flag.
                    if (!speedScanOrder.etaMaxDate.HasValue && !speedScanOrder.isBackorder)
                    {
                        Common.ServiceManager.ShowNotification("Please provide an ETA or select 'On Backorder'", NotificationType.Warning, "",
                                    NotificationLayout.Default);
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(speedScanOrder.firstName))
                {
                    Common.ServiceManager.ShowNotification("Please provide First Name", NotificationType.Warning, "",
                                 NotificationLayout.Default);
                    return false;
                }

                if (string.IsNullOrEmpty(speedScanOrder.lastName))
                {
                    Common.ServiceManager.ShowNotification("Please provide Last Name", NotificationType.Warning, "",
                                 NotificationLayout.Default);
                    return false;
                }

                // A supplier is required only for an ordered Standard scan, so requests and
                // waiting-list entries may have none.
                if (string.IsNullOrEmpty(speedScanOrder.supplier) && IsChecked_Ordered && SelectedSpeedScanType == SpeedScanTypes.Standard)
                {
                    Common.ServiceManager.ShowNotification("Please provide Supplier", NotificationType.Warning, "",
                                 NotificationLayout.Default);
                    return false;
                }

                if (string.IsNullOrEmpty(speedScanOrder.itemName))
                {
                    Common.ServiceManager.ShowNotification("Please enter an Item Name", NotificationType.Warning, "",
                                 NotificationLayout.Default);
                    return false;
                }

                // Phone checks apply only to SMS and Phone contact. Any such number needs 8 or 10
                // characters, and SMS further needs 10 starting with '04'. For example,
                // '0412345678' passes for SMS, '12345678' passes only for Phone, and '0212345678'
                // fails for SMS.
                if (speedScanOrder.prefContactEnum == ContactPref.SMS || speedScanOrder.prefContactEnum == ContactPref.Phone)
                {
                    if (string.IsNullOrEmpty(speedScanOrder.phone))
                    {
                        Common.ServiceManager.ShowNotification("You must record a phone number for the patient", NotificationType.Warning, "",
                                    NotificationLayout.Default);
                        return false;
                    }

                    if (speedScanOrder.phone.Length != 8 && speedScanOrder.phone.Length != 10)
                    {
                        Common.ServiceManager.ShowNotification("You have not entered a long enough phone number", NotificationType.Warning, "",
                                    NotificationLayout.Default);
                        return false;
                    }

                    if (speedScanOrder.prefContactEnum == ContactPref.SMS)
                    {
                        if (speedScanOrder.phone.Length != 10 || (speedScanOrder.phone.Length == 10 && speedScanOrder.phone.Substring(0, 2) != "04"))
                        {
                            Common.ServiceManager.ShowNotification("You have not entered a valid Mobile number for SMS", NotificationType.Warning, "",
                                        NotificationLayout.Default);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (Exception ex)
            {
                Utility.LogFile(ex.Message, "Failed checking required fields", "Required Field check - SpeedScan ", Utility.LineNumber(ex), "speedScan", true, true);
                return false;
            }
        }

        private void CloseWindow()
        {
            CurrentWindow.Close();
        }
        /// <summary>
        /// Opens the supplier form modally with ID 0 and the current text as the starting name,
        /// reloads profile settings so supplierList reads the updated suppliers, then adopts the
        /// name from the form, which runs the CurSupplierString setter and its warning check.
        /// </summary>
        private void AddSupplier()
        {
            int AddPageID = 0;
            frmSupplier frm = new frmSupplier(AddPageID, CurSupplierString);

            frm.ShowDialog();
            Utility.GetAllProfileSettings();
            RaisePropertyChanged("supplierList");
            CurSupplierString = frm.vm.SupplierViewModel.SupplierName;
        }

        public ISMSDispatcher SMSDispatcher
        {
            // Resolved from the service locator on first use and cached; the setter lets a
            // dispatcher be supplied in place of that lookup.
            get => _sMSDispatcher ?? (_sMSDispatcher = AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>());
            set => _sMSDispatcher = value;

        }

        /// <summary>
        /// Completes the typed prefix to the first match in list order, so 'ab' becomes 'Abc' when
        /// that is listed first; it does nothing when the text is empty, so an empty box does not
        /// pick a supplier.
        /// </summary>
        private void SelectFirstSupplier()
        {
            if (filteredSupplierList.Count > 0)
            {
                if(!String.IsNullOrEmpty(CurSupplierString))
                { CurSupplierString = filteredSupplierList[0]; }

            }
        }

    }
}
