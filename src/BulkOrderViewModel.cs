/*
 * Backs a dialog that marks a batch of orders as ordered in one step. The constructor sets a
 * default ETA and picks a default supplier: the category's default supplier when every order
 * shares one category, otherwise the chemist profile's default. Typing into the supplier box sets
 * CurSupplierString, which refreshes the prefix-filtered suggestions and their visibility, and
 * shows any warning for a matching supplier. Submit validates the supplier and staff code, then
 * handles each SMS-contact order: it sets the ordering fields, calls the API, optionally texts the
 * patient and logs the contact, and prints a receipt. Finally it closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SpecialOrders_Calnetec.ViewModels;
using System.Windows.Input;
using SpecialOrders_Calnetec.Models;
using System.Windows;
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.ViewModels.Common;
using PH.Common.SMS;
using SpecialOrders_Calnetec.Models.Enums;
using PH.Common;
using PH.IOC.Autofac;

namespace SpecialOrders_Calnetec
{
    public class BulkOrderViewModel : ViewModelBase
    {
        /// <summary>
        /// Starts at today plus the profile's etaDefaultDays, so 3 days on the 10th gives the 13th.
        /// On submit it is copied into each order's etaMaxDate.
        /// </summary>
        private DateTime _ETA;
        public DateTime ETA
        {
            get { return _ETA; }
            set
            {
                _ETA = value;
                RaisePropertyChanged("ETA");
            }
        }

        /// <summary>
        /// Typed staff code. checkRequiredFields checks it only at submit time, when it resolves
        /// CurStaff.
        /// </summary>
        private string _StaffCode;
        public string StaffCode
        {
            get { return _StaffCode; }
            set
            {
                _StaffCode = value;
                RaisePropertyChanged("StaffCode");
            }
        }

        /// <summary>
        /// Filled by checkRequiredFields on every submit. The loop reads staffID and staffName from
        /// it, so validation must run before the loop.
        /// </summary>
        private Staff _CurStaff;
        public Staff CurStaff
        {
            get { return _CurStaff; }
            set
            {
                _CurStaff = value;
                RaisePropertyChanged("CurStaff");
            }
        }

        /// <summary>
        /// Forwards the value to CurSupplierString only when it differs, which avoids a second
        /// round of refreshes and warning boxes. It always raises the CurSupplierString change.
        /// </summary>
        private string _selectedSupplierString;
        public string  selectedSupplierString
        {
            get { return _selectedSupplierString; }
            set
            {
                _selectedSupplierString = value;
                if (CurSupplierString != value)
                {
                    CurSupplierString = value;
                    RaisePropertyChanged("selectedSupplierString");
                }
                RaisePropertyChanged("CurSupplierString");
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match against the active suppliers. It is null while the text
        /// is partial or not a known supplier name.
        /// </summary>
        public Supplier selectedSupplier
        {
            get { return supplierList.Where(s => s.supplierName.Equals(_CurSupplierString)).FirstOrDefault(); }
        }

        public List<string> supplierListString
        {
            get { return supplierList.Select(supplier => supplier.supplierName).ToList(); }
        }

        /// <summary>
        /// Case-insensitive prefix match. A null text is treated as "", so every name matches. For
        /// example, "al" matches "Alpha" and "ALTO".
        /// </summary>
        public List<string> filteredSupplierList
        {
            get
            {
                return supplierListString
                    .Where(s => s.StartsWith(CurSupplierString ?? "", StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }
        }

        /// <summary>
        /// Hidden when nothing matches, when the box is empty, or when the single match equals the
        /// text ignoring case. For example, "alpha" against the one match "Alpha" hides the list
        /// because the name is already complete.
        /// </summary>
        public Visibility Vis_SupplierListBox
        {
            get
            {
                if (filteredSupplierList.Count == 0 || string.IsNullOrEmpty(CurSupplierString) || (filteredSupplierList.Count == 1 && (CurSupplierString.ToLower() == filteredSupplierList[0].ToLower())))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }

        private string _supplierRef;
        public string supplierRef
        {
            get { return _supplierRef; }
            set
            {
                _supplierRef = value;
                RaisePropertyChanged("supplierRef");
            }
        }

        /// <summary>
        /// Read from the shared settings on each access, so the matching and suggestions only ever
        /// see active suppliers.
        /// </summary>
        public List<Supplier> supplierList
        {
            get { return CalnetecMasterSettings.activeSuppliers; }
        }

        /// <summary>
        /// Raises the dependent properties so the suggestion list and its visibility refresh as the
        /// user types. A warning box appears every time the text lands on a supplier with a warning
        /// message, including the default assigned in the constructor.
        /// </summary>
        private string _CurSupplierString;
        public string CurSupplierString
        {
            get { return _CurSupplierString; }
            set
            {
                _CurSupplierString = value;
                RaisePropertyChanged("CurSupplierString");
                RaisePropertyChanged("filteredSupplierList");        
                RaisePropertyChanged("CurSupplierString");
                RaisePropertyChanged("Vis_SupplierListBox");

                if (selectedSupplier != null && !string.IsNullOrEmpty(selectedSupplier.warningMessage))
                {
                    msgBox.Show(currentWindow, selectedSupplier.warningMessage, MessageBoxButton.OK, false, "Supplier Warning: " + selectedSupplier.supplierName);
                }
            }
        }

        private List<OrderViewModel> _currentList;
        public List<OrderViewModel> currentList
        {
            get { return _currentList; }
            set
            {
                _currentList = value;
                RaisePropertyChanged("currentList");
            }
        }

        /// <summary>
        /// Resolved from the Autofac service locator on first read and then reused. Assigning it
        /// beforehand replaces that lookup.
        /// </summary>
        private ISMSDispatcher _sMSDispatcher;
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


        private Window currentWindow;
        /// <summary>
        /// currentWindow must be assigned before CurSupplierString, because the supplier setter may
        /// show a warning box that msgBox.Show refuses to open without a window.
        /// </summary>
        public BulkOrderViewModel(Window _currentWindow, List<OrderViewModel> _currentList)
        {
            ETA = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
            currentWindow = _currentWindow;
            currentList = _currentList;
            SubmitCommand = new RelayCommand(Submit);
            CloseCommand = new RelayCommand(Close); 

            // Mixed categories, or an empty or null list, give no category and so no category
            // default.
            var categoryId = GetUniformCategoryId(_currentList);
            string defSupp = string.Empty;
            if (categoryId.HasValue)
            {
                // All categories are searched, as in OrderMaster, so orders in a category that
                // was since deactivated still find it.
                defSupp = CalnetecMasterSettings.categories
                    .Where(cat => cat.categoryID.Equals(categoryId)).FirstOrDefault().defaultSupplier;
                }
            // Falls back to the chemist profile's supplier when there is no shared category or
            // that category's default supplier is empty.
            CurSupplierString = !string.IsNullOrEmpty(defSupp) ? defSupp : CalnetecMasterSettings.chemistProfile.supplierDefault;
        }

        public ICommand SubmitCommand { get; }
        public ICommand CloseCommand { get; }

        private void Close()
        {
            this.currentWindow.Close();
        }

        /// <summary>
        /// Returns the category ID only when every order has it. For example, [5, 5, 5] gives 5 and
        /// [5, 7] gives null.
        /// </summary>
        private static int? GetUniformCategoryId(List<OrderViewModel> list)
        {
            if (list == null || !list.Any())
                return null;

            int firstCategoryId = list.First().categoryID;

            return list.All(x => x.categoryID == firstCategoryId)
                ? firstCategoryId
                : null;
        }

        /// <summary>
        /// When validation fails, the method returns early and the dialog stays open. Otherwise
        /// each order is handled in turn, and a failed update is reported without stopping the
        /// rest. An exception aborts the remaining orders and is logged, and the window closes in
        /// every case.
        /// </summary>
        void Submit()
        {
            if (!checkRequiredFields()) { return; }
            
            try
            {
                foreach (OrderViewModel singleOrder in currentList)
                {
                    // Only orders whose preferred contact is SMS are bulk-updated. Every other order
                    // is reported and skipped.
                    if (singleOrder.prefContact == (int)ContactPref.SMS)
                    {
                        // These fields go onto the view model before Update so that the API call
                        // carries them. The supplier is the box text, which only needs to be
                        // non-empty, not a listed supplier.
                        singleOrder.etaMaxDate = ETA;
                        singleOrder.supplier = CurSupplierString;
                        singleOrder.supplierRef = supplierRef;
                        singleOrder.orderedBy = CurStaff.staffID;
                        singleOrder.orderedByName = CurStaff.staffName;
                        singleOrder.orderedDate = DateTime.Now;
                        singleOrder.newOrderStatus = OrderStatus.ToReceive;
                        // When Update reports failure, that order gets a message only, with no
                        // SMS, contact log or receipt.
                        if (!CalnetecApi.Update(APICalls.Orders.Ordered, singleOrder))
                        {
                            msgBox.Show(currentWindow, string.Format("Order {0} could not be updated to Order. Please open it separately.", singleOrder.chemOrderID), MessageBoxButton.OK);
                        }
                        else
                        {
                            // Texting depends on the profile's SMSOrder flag. The template comes
                            // from OrderStatus.ToOrder, which maps to SMSType.Ordered.
                            if (CalnetecMasterSettings.chemistProfile.SMSOrder)
                            {
                                var smsText = Utility.getSMSText(OrderStatusToSMSExtentions.ToSMSType(OrderStatus.ToOrder));
                                smsText = Utility.replaceSMSVariables(smsText, singleOrder);

                                // On a failed send, responseId stays null and the log entry
                                // records contacted as false.
                                string responseId = null;
                                bool responseIsSuccess = false;
                                var response = SMSDispatcher.SendSMS(new SMSRequest { PhoneNumber = singleOrder.phone, Message = smsText });
                                if (response.IsSuccessful)
                                {
                                    responseId = response.MessageId;
                                    responseIsSuccess = true;
                                    ServiceManager.ShowNotification("Patient has been updated by SMS.", Notification.Wpf.NotificationType.Information);
                                }
                                else
                                {
                                    responseIsSuccess = false;
                                    // The failure text is shown over the application's main window
                                    // rather than this dialog.
                                    msgBox.Show(Application.Current.MainWindow, response.Response, MessageBoxButton.OK, false, "");
                                }

                                // A logging failure is caught here, so it neither stops the
                                // receipt below nor reaches the outer catch that would end the
                                // loop.
                                try
                                {
                                    Utility.InsertContactLog(new contactLogInsert
                                    {
                                        messageTypeEnum = ContactLogMessageType.BulkOrder,
                                        orderID = singleOrder.orderID,
                                        chemOrderID = singleOrder.chemOrderID,
                                        logMessageText = smsText,
                                        logMessageID = responseId,
                                        contacted = responseIsSuccess,
                                        contactType = (int)ContactPref.SMS,
                                        scriptNumber = singleOrder.scriptNumber,
                                        firstName = singleOrder.firstName,
                                        lastName = singleOrder.lastName,
                                        logOrigin = ContactLogOriginEnum.Order
                                    });
                                }
                                catch (Exception e) { Utility.LogFile(e.Message, "Failed to update Contact Log", "Confirm Bulk Order", Utility.LineNumber(e), "bulkOrder", true); }
                            }
                            // The single-order receipt list is built for every updated order. It
                            // is printed only if the order's category, looked up among all
                            // categories, has printOrderedSheet set.
                            List<Models.Reports.OrderReceipt> tempOrderList = new List<Models.Reports.OrderReceipt>
                            {
                                Classes.Automapper.Map<Models.Reports.OrderReceipt>(singleOrder)
                            };
                            // Prints one receipt per order, only when that order's category asks
                            // for it, whether or not the category is still active.
                            if (CalnetecMasterSettings.categories
                                .Where(cat => cat.categoryID.Equals(singleOrder.categoryID)).FirstOrDefault().printOrderedSheet)
                                Utility.printPDF(tempOrderList, "rptOrderReceipt", "Calnetec Order Receipt", null);
                        }
                    }
                    else
                    {
                        // Non-SMS orders are left untouched and must be ordered one by one.
                        msgBox.Show(currentWindow, string.Format("Order {0} could not be bulk updated as it is not an SMS contact order. Please open it separately.", singleOrder.chemOrderID), MessageBoxButton.OK);
                    }
                }
            }
            catch (Exception e) { Utility.LogFile(e.Message, "Failed to bulk order", "bulk order loop ", Utility.LineNumber(e), "bulkOrder", false); }
            Close();
        }

        /// <summary>
        /// Checks run in order: a non-empty supplier, then a non-empty staff code, then
        /// Utility.ValidateStaffCode. The first failure returns false. A null staff match returns
        /// false without raising a notification here.
        /// </summary>
        bool checkRequiredFields()
        {
            try
            {
                if (string.IsNullOrEmpty(CurSupplierString))
                {
                    ServiceManager.ShowNotification("Please enter a supplier before proceeding.", Notification.Wpf.NotificationType.Warning);
                    return false;
                }
                if (string.IsNullOrEmpty(StaffCode))
                {
                    ServiceManager.ShowNotification("You must input your staff code to continue.", Notification.Wpf.NotificationType.Warning);
                    return false;
                }
                else
                {
                    CurStaff = Utility.ValidateStaffCode(StaffCode);
                    if (CurStaff == null) { return false; }
                }
                return true;
            }
            catch (Exception e)
            {
                Utility.LogFile(e.Message, "Failed checking required fields", "Required Failed check", Utility.LineNumber(e), "bulkOrderPage", true); return false;
            }
        }
    }
}
