/*
 * Drives the order window: it creates new orders, loads existing ones by order ID or script
 * number, and moves an order through its statuses (request, order, receive, payment, collect),
 * plus hold, overdue, delete, waiting-list and undo paths. The constructor decides whether the
 * record is new, runs intialSetup to apply category and chemist-profile defaults for the current
 * status, then binds the commands. SubmitCommand goes to InsertNewOrder for new records and to
 * SubmitOrder otherwise. Both validate with checkRequiredFields, set newOrderStatus, build any
 * SMS, write through the API, then contact the patient, print and close the window. UpdateToCloud
 * reads the shared endpointUpdateString field, so every caller assigns it immediately before the
 * call. Most visibility, text and enabled properties are computed from CurOrder.orderStatus,
 * isEnabled and isNewRecord, and the setters raise change notifications for the properties that
 * depend on them.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common.Integration.Dispense;
using PH.Common.SMS;
using PH.IOC.Autofac;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.Models.Reports;
using SpecialOrders_Calnetec.Models.SystemSettingsModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{

    public class OrderMasterViewModel : ViewModelBase, INotifyPropertyChanged
    {
        private IDispenseProvider _dispenseProvider;
        /// <summary>
        /// Resolved from the service locator on first access and cached in the field, so later
        /// reads reuse the same instance.
        /// </summary>
        private IDispenseProvider DispenseProvider => _dispenseProvider ??= AutofacServiceLocator.Instance.Resolve<IDispenseProvider>();

        public ICommand SubmitCommand { get; }
        public ICommand AddSupplierCommand { get; }
        public ICommand SubmitAndAddCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand SaveAndCloseCommand { get; }
        public ICommand DeleteCommand { get; }
        public ICommand UnlockCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand PrintCommand { get; }
        public ICommand ContactLogCommand { get; }
        public ICommand ManualSMSCommand { get; }
        public ICommand CopyCommand { get; }
        public ICommand UndoCommand { get; }
        public ICommand MoveToWaitingListCommand { get; }
        public ICommand DispensePatientSearchCommand { get; }
        public ICommand DispenseItemSearchCommand { get; }
        public ICommand CreateScheduleCommand { get; }
        public ICommand CheckSupplierCommand { get; }
        public ICommand SelectSupplierCommand { get; }
        private bool txtPhoneFocus = false;
        private bool txtItemFocus = false;
        private bool _firstNameFocus = false;
        private bool _itemNameFocus;
        private bool _etaFocus;
        private bool _locationFocus;
        private bool _staffCodeFocus;
        /// <summary>
        /// Set only when the window was opened for a scheduled order. getSupplier uses its supplier
        /// when the category has no default supplier.
        /// </summary>
        private OrderViewModel scheduleOrder = null;
        /// <summary>
        /// Owner of most message boxes, and the window that CloseWindow closes. The insert, submit,
        /// save, delete, copy and waiting-list paths end by closing it.
        /// </summary>
        Window CurrentWindow;
        private OrderViewModel _CurrentOrder;
        private bool _isEnabled;
        private bool _isChkOrdered;
        private bool _IsEditSMS;
        private bool _isChkFinalised;
        private bool _isBackorder;
        private string _selectedSupplierString;
        private bool _isPrintCollectSheet;
        /// <summary>
        /// Shared between the update paths and UpdateToCloud. Each caller assigns an endpoint here
        /// just before UpdateToCloud, and getEndpointUpdateString assigns it as a side effect. If
        /// this order of steps is broken, the next update goes to whatever endpoint was set last.
        /// </summary>
        private string endpointUpdateString;
        private bool _showAdvancedVis;
        private bool _isTogContactPx;
        private bool _isNewRecord;
        private bool _isDepositPaid;
        private bool _onHold;
        private bool _scheduleAfterRequest;
        private bool _wasOverdue;
        private bool _printOrderSheet;
        private Visibility _chkOrderedVis;

        /// <summary>
        /// The computed properties read CurOrder without a null check, so it must be assigned
        /// before any of them is read. The constructor assigns it before it calls intialSetup or
        /// binds the commands.
        /// </summary>
        public OrderViewModel CurOrder
        {
            get { return _CurrentOrder; }
            set
            {
                _CurrentOrder = value;
                RaisePropertyChanged("CurOrder");
            }
        }

        #region control lists
        /// <summary>
        /// These lists are read from the master settings on every get, so after AddSupplier reloads
        /// the settings, raising supplierList is what makes the bound list read them again.
        /// </summary>
        public List<Category> categoryList
        {
            get
            {
                return CalnetecMasterSettings.ActiveCategories;
            }
        }
        public List<Supplier> supplierList
        {
            get
            {
                return CalnetecMasterSettings.activeSuppliers;
            }
        }
        public List<Location> locationList
        {
            get
            {
                return CalnetecMasterSettings.activeLocations;
            }
        }
        public List<ContactPrefs> contactPrefList
        {
            get
            {
                return CalnetecMasterSettings.contactPrefs;
            }
        }
        #endregion
        #region visbility properities
        /// <summary>
        /// Collapsed only while the record is still a plain NewRequest. Ticking the ordered
        /// checkbox on a new record switches it to ToOrder, and isChkOrdered raises this property
        /// so the ordering grid appears.
        /// </summary>
        public Visibility OrderGridVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }

        }
        /// <summary>
        /// For ToOrder the history is hidden only on a new record, which is the state reached when
        /// the ordered checkbox turns a fresh request into ToOrder before it is inserted.
        /// </summary>
        public Visibility OrderHistoryVisability
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return Visibility.Collapsed;
                    case OrderStatus.ToOrder:
                        if (isNewRecord)
                            return Visibility.Collapsed;
                        else
                            return Visibility.Visible;
                    default:
                        return Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// While receiving, the collect notes appear only when skip-collect is ticked, since that
        /// is the path where getNewOrderStatus appends 'Automarked as collected' to them. The
        /// isChkFinalised setter raises this property so the box appears as soon as the box is
        /// ticked.
        /// </summary>
        public Visibility Vis_CollectNotes
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToReceive:
                        if (isChkFinalised)
                            return Visibility.Visible;
                        else
                            return Visibility.Collapsed;
                    case OrderStatus.ToCollect:
                    case OrderStatus.Collected:
                    case OrderStatus.Deleted:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Shown after CreateSchedule has deferred the scheduler until the request is inserted. The
        /// scheduleAfterRequest setter raises it.
        /// </summary>
        public Visibility Vis_ScheduleAlert
        {
            get
            {
                if (scheduleAfterRequest)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Manual SMS needs an order that already exists and SMS as the contact preference. It is
        /// hidden for NewRequest and for a new ToOrder record, and otherwise follows prefContact.
        /// PrefContact raises this when the preference changes.
        /// </summary>
        public Visibility ManualSMSVisability
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return Visibility.Collapsed;
                    case OrderStatus.ToOrder:
                        if (isNewRecord)
                            return Visibility.Collapsed;
                        else if (CurOrder.prefContact == (int)ContactPref.SMS)
                            return Visibility.Visible;
                        else
                            return Visibility.Collapsed;
                    default:
                        if (CurOrder.prefContact == (int)ContactPref.SMS)
                            return Visibility.Visible;
                        else return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// The edit-before-sending option matters only when an automatic SMS will go out, so it
        /// needs both the SMS preference and the contact toggle. isTogContactPx and PrefContact
        /// both raise it.
        /// </summary>
        public Visibility Vis_EditSMSBeforeSending
        {
            get
            {
                if (CurOrder.prefContact == (int)ContactPref.SMS) //SMS Preferance
                {
                    if (isTogContactPx)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
                else return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The storage location is chosen when the item is received, so the grid stays hidden for
        /// every status before receiving, including held, awaiting-payment and overdue orders.
        /// </summary>
        public Visibility LocationGridVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                    case OrderStatus.OnHold:
                    case OrderStatus.ToOrder:
                    case OrderStatus.AwaitingPayment:
                    case OrderStatus.Overdue:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }
        public Visibility StaffProcessGridVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.Collected:
                    case OrderStatus.Deleted:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }
        public Visibility ChkOrderedVisibility
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        public Visibility ChkFinalisedVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.ToReceive)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Visibility ChkPrintOrderReceiptVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.ToOrder)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Visibility ChkPrintCollectVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.ToReceive)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// No submit button for NewRequest, Overdue or Deleted. A NewRequest uses
        /// BtnSubmitAddVisibility instead, and intialSetup turns an Overdue order into ToReceive or
        /// ToOrder before the window is shown.
        /// </summary>
        public Visibility BtnSubmitVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToOrder:
                    case OrderStatus.ToReceive:
                    case OrderStatus.ToCollect:
                    case OrderStatus.AwaitingPayment:
                    case OrderStatus.OnHold:
                    case OrderStatus.Collected:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// While locked, only a Collected order can be reopened. Once unlocked, ToReceive and
        /// ToCollect orders can also be sent back one step. These are the three statuses that Undo
        /// handles.
        /// </summary>
        public Visibility BtnUndoVisibility
        {
            get
            {
                if (isEnabled)
                {
                    switch (CurOrder.orderStatus)
                    {
                        case OrderStatus.ToReceive:
                        case OrderStatus.ToCollect:
                        case OrderStatus.Collected:
                            return Visibility.Visible;
                        default:
                            return Visibility.Collapsed;
                    }
                }
                else
                {
                    if (CurOrder.orderStatus == OrderStatus.Collected)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Suggestions show only while typing narrows the list. Example: with suppliers 'Alpha
        /// Medical' and 'Alpha Supplies', typing 'alp' shows both. Typing 'alpha medical' leaves
        /// one entry that equals the text ignoring case, so the box collapses. An empty text, no
        /// matches or a locked ordering section also collapse it.
        /// </summary>
        public Visibility Vis_SupplierListBox
        {

            get
            {
                if (filteredSupplierList.Count == 0)
                    return Visibility.Collapsed;
                else if (string.IsNullOrEmpty(CurSupplierString))
                    return Visibility.Collapsed;
                else if (filteredSupplierList.Count == 1 && CurSupplierString.ToLower().Equals(filteredSupplierList[0].ToLower()))
                    return Visibility.Collapsed;
                else if (!isOrderingSectionEnabled)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        /// <summary>
        /// Unlock is offered only for a locked order that is not new and not in a final or initial
        /// state. NewRequest, Collected and Deleted orders cannot be unlocked.
        /// </summary>
        public Visibility BtnUnlockVisibility
        {
            get
            {
                if (!isEnabled)
                {
                    if (isNewRecord)
                        return Visibility.Collapsed;
                    switch (CurOrder.orderStatus)
                    {
                        case OrderStatus.NewRequest:
                        case OrderStatus.Collected:
                        case OrderStatus.Deleted:
                            return Visibility.Collapsed;
                        default:
                            return Visibility.Visible;
                    }
                }
                else
                    return Visibility.Collapsed;
            }
        }
        public Visibility OrderOptionsVisibility
        {
            get
            {
                if (showAdvancedVis)
                    return Visibility.Visible;
                else return Visibility.Collapsed;
            }
        }
        public Visibility isPaidImageVis
        {
            get
            {
                if (isFullyPaid)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// onHoldVis, supplierRefVis and payBeforeNotifyVis share two modes. With advanced options
        /// shown, the control appears in the statuses where it can be edited. Otherwise it appears
        /// only when it already holds a value. Here the hold toggle is editable only on a
        /// NewRequest.
        /// </summary>
        public Visibility onHoldVis
        {
            get
            {
                if(showAdvancedVis)
                {
                    if (CurOrder.orderStatus == OrderStatus.NewRequest)
                        return Visibility.Visible;
                    else return Visibility.Collapsed;
                }
                else
                {
                    if (onHold)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// The supplier reference can be edited once the order has gone past the request stage.
        /// When advanced options are hidden, it shows only if a reference is already stored.
        /// </summary>
        public Visibility supplierRefVis
        {
            get
            {
                if (showAdvancedVis)
                {
                    if (CurOrder.orderStatus == OrderStatus.NewRequest)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                } else
                {
                    if (!string.IsNullOrEmpty(CurOrder.supplierRef))
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Pay-before-notify can be changed in any status except ToCollect. By then the receipt has
        /// already decided between collection and AwaitingPayment, so a change would have no
        /// effect.
        /// </summary>
        public Visibility payBeforeNotifyVis
        {
            get
            {
                if(showAdvancedVis)
                {
                    if (CurOrder.orderStatus == OrderStatus.ToCollect)
                        return Visibility.Collapsed;
                    else
                        return Visibility.Visible;
                }
                else
                {
                    if (CurOrder.payBeforeNotify)
                        return Visibility.Visible;
                    else
                        return Visibility.Collapsed;
                }

            }
        }
        /// <summary>
        /// Scheduling after the request hides the reorder option outright. CreateSchedule likewise
        /// refuses to schedule while reorder is on, so the two options are never active together
        /// through the UI.
        /// </summary>
        public Visibility reorderVis
        {
            get
            {
                if (scheduleAfterRequest)
                    return Visibility.Collapsed;

                if (showAdvancedVis)
                    return Visibility.Visible;

                if (CurOrder.reorder)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The schedule control shows with advanced options, or on finished orders (Collected or
        /// Deleted) so that a schedule can be created from them.
        /// </summary>
        public Visibility Vis_Schedule
        {
            get
            {
                if (showAdvancedVis)
                    return Visibility.Visible;

                if (CurOrder.orderStatus == OrderStatus.Collected || CurOrder.orderStatus == OrderStatus.Deleted)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }
        public Visibility BtnSaveVisibility
        {
            get
            {
                if (isEnabled)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// The cancel/delete button follows the same rule as Unlock, except that it ignores
        /// isEnabled. It is shown for any existing order that is not a NewRequest, Collected or
        /// Deleted.
        /// </summary>
        public Visibility BtnCancelVisibility
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Collapsed;
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                    case OrderStatus.Collected:
                    case OrderStatus.Deleted:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }
        public Visibility BtnContactLogVisibility
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Collapsed;

                if (CurOrder.orderStatus == OrderStatus.NewRequest)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        public Visibility BtnSubmitAddVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.NewRequest)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Only orders that have not yet been received can be moved to the waiting list.
        /// </summary>
        public Visibility BtnMoveToWaitingListVisibility
        {
            get
            {
                if (isNewRecord)
                    return Visibility.Collapsed;
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToOrder:
                    case OrderStatus.OnHold:
                    case OrderStatus.ToReceive:
                    case OrderStatus.AwaitingPayment:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }
        public Visibility ToggleContactVisibility
        {
            get
            {

                if (CurOrder.orderStatus == OrderStatus.Overdue)
                    return Visibility.Collapsed;
                else
                    return Visibility.Visible;
            }
        }
        /// <summary>
        /// Shown when a deposit is flagged or a paid amount is recorded. The isDepositPaid and
        /// isFullyPaid setters raise it.
        /// </summary>
        public Visibility paymentBoxVisibility
        {
            get
            {
                if (isDepositPaid || CurOrder.amountPaid != 0)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }
        public Visibility BtnCopyVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.Collected:
                    case OrderStatus.Deleted:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;

                }
            }
        }
        public Visibility BtnPrintVisibility
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToReceive:
                    case OrderStatus.ToCollect:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;

                }
            }
        }
        public Visibility BtnPrintOrderReceiptVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.ToReceive)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Depends only on the local dispense connection setting, so the dispense search buttons
        /// appear for every status.
        /// </summary>
        public Visibility BtnDispenseVisibility
        {
            get
            {
                if (CalnetecLocalSettings.dispenseConnected)
                    return Visibility.Visible;
                else
                    return Visibility.Collapsed;
            }
        }

        public Visibility DeletedOrderHxVisibility
        {
            get
            {
                if (CurOrder.orderStatus == OrderStatus.Deleted)
                    return Visibility.Visible;

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Maps the current status to the chemist profile's default for contacting the patient at
        /// that step. OnHold shares the Order default and AwaitingPayment shares the Accept
        /// default, which matches what intialSetup assigns to isTogContactPx for those statuses.
        /// </summary>
        public bool ToggleContactBooleanProperty
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return CalnetecMasterSettings.chemistProfile.SMSRequest;
                    case OrderStatus.ToOrder:
                        return CalnetecMasterSettings.chemistProfile.SMSOrder;
                    case OrderStatus.ToReceive:
                        return CalnetecMasterSettings.chemistProfile.SMSAccept;
                    case OrderStatus.ToCollect:
                        return CalnetecMasterSettings.chemistProfile.SMSFinalise;
                    case OrderStatus.OnHold:
                        return CalnetecMasterSettings.chemistProfile.SMSOrder;
                    case OrderStatus.AwaitingPayment:
                        return CalnetecMasterSettings.chemistProfile.SMSAccept;
                    default:
                        return false;
                }
            }
        }
        public bool TxtPhoneFocus
        {
            get { return txtPhoneFocus; }
            set { txtPhoneFocus = value; RaisePropertyChanged("TxtPhoneFocus"); }
        }
        public bool TxtItemFocus
        {
            get { return txtItemFocus; }
            set { txtItemFocus = value; RaisePropertyChanged("TxtItemFocus"); }
        }
        #endregion
        #region text properities
        /// <summary>
        /// A new record in ToOrder still reads 'Create New Order'. The ordered checkbox moves a new
        /// request to ToOrder before it has an order number, so chemOrderID would still be 0.
        /// </summary>
        public string titleText
        {
            get { switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return "Create New Order";
                    case OrderStatus.ToOrder:
                        {
                            if (isNewRecord)
                                return "Create New Order";
                            else
                                return string.Format("Process Order: #{0}", CurOrder.chemOrderID);
                        }

                    case OrderStatus.ToReceive:
                        return string.Format("Receive Order: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.ToCollect:
                        return string.Format("Finalise Order: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.OnHold:
                        return string.Format("Process HELD Order: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.AwaitingPayment:
                        return string.Format("Accepting Payment: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.Overdue:
                        return string.Format("Overdue Order: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.Collected:
                        return string.Format("Archived Order: #{0}", CurOrder.chemOrderID);
                    case OrderStatus.Deleted:
                        return string.Format("Deleted Order: #{0}", CurOrder.chemOrderID);
                    default:
                        return "Order Info";
                }

            }
        }
        /// <summary>
        /// A schedule ID decides between opening the existing schedule and creating one.
        /// CreateSchedule uses the same ID when it calls OpenScheduler.
        /// </summary>
        public string Text_ScheduleButton
        {
            get {
                if (CurOrder.scheduleID.HasValue)
                    return "View Schedule";
                else
                    return "Create Schedule";
            }
        }
        /// <summary>
        /// An original order number takes priority. A scheduleID with no value formats as an empty
        /// string, so the second test is true exactly when scheduleID has a value.
        /// </summary>
        public string Text_SchduleChemOrderID
        {
            get
            {
                if (CurOrder.originalChemOrderID.HasValue)
                    return string.Format("Scheduled Order based on Order #{0}", CurOrder.originalChemOrderID);

                else if (!string.IsNullOrEmpty(CurOrder.scheduleID.ToString()))
                    return "This order was created from a scheduled order";
                else
                    return "";
                
            }
        }
        public string printText
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToReceive:
                        return "Print Order Receipt";
                    case OrderStatus.ToCollect:
                        return "Print Collection Sheet";
                    default:
                        return "Print";

                }
            }

        }
        /// <summary>
        /// The label names the step the submit will perform from the current status. OnHold and
        /// ToOrder both read 'Process Order', because getNewOrderStatus moves both to ToReceive.
        /// </summary>
        public string BtnSubmitContent
        {
            get { switch (CurOrder.orderStatus)
                {
                    case OrderStatus.NewRequest:
                        return "Request Order";
                    case OrderStatus.ToOrder:
                    case OrderStatus.OnHold:
                        return "Process Order";
                    case OrderStatus.ToReceive:
                        return "Receive Order";
                    case OrderStatus.ToCollect:
                        return "Close Order";
                    case OrderStatus.AwaitingPayment:
                        return "Mark Paid";
                    case OrderStatus.Overdue:
                        return "Save Order";
                    default:
                        return "Process Order";
                }
            }
        }
        /// <summary>
        /// Worded from newOrderStatus, the target status, so it must be read after the transition
        /// has been set. It also reads CurStaff. Example: submitting a ToOrder order sets
        /// newOrderStatus to ToReceive, and the text says the order 'has been marked as Ordered'.
        /// UpdateToCloud and InsertNewOrder show it after a successful write.
        /// </summary>
        public string SuccessText
        {
            get { switch (CurOrder.newOrderStatus)
                {
                    case OrderStatus.ToOrder:
                        return string.Format("{0}, Order #{1} has been marked as Requested", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.OnHold:
                        return string.Format("{0}, Order #{1} has been marked as On Hold", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.ToReceive:
                        return string.Format("{0}, Order #{1} has been marked as Ordered", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.ToCollect:
                        return string.Format("{0}, Order #{1} has been marked as Received", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.Collected:
                        return string.Format("{0}, Order #{1} has been marked as Collected", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.AwaitingPayment:
                        return string.Format("{0}, Order #{1} has been marked as Awaiting Payment", CurStaff.staffName, CurOrder.chemOrderID);
                    case OrderStatus.Deleted:
                        return string.Format("{0}, Order #{1} has been marked Deleted", CurStaff.staffName, CurOrder.chemOrderID);
                    default:
                        return "Order Updated";
                }
            }
        }
        /// <summary>
        /// Matches the three statuses that Undo handles. BtnUndoVisibility collapses the button in
        /// every other status, so the fallback text does not show beside it.
        /// </summary>
        public string BtnUndoText
        {
            get
            {
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToReceive:
                        return "Send Back to Order";
                    case OrderStatus.ToCollect:
                        return "Send Back to Receive";
                    case OrderStatus.Collected:
                        return "Send Back to Collect";
                    default:
                        return "Error";
                }
            }
        }
        #endregion

        #region enabled properities
        /// <summary>
        /// An unlocked order, or any new record, can be edited. Existing orders stay read-only
        /// until Unlock sets isEnabled.
        /// </summary>
        public bool isSectionEnabled
        {
            get { if (isEnabled) { return true; }
                else if (isNewRecord) { return true; }
                else return false;
            }
        }
        /// <summary>
        /// A fully paid order locks the deposit section even after unlocking. isFullyPaid raises
        /// this property when it changes.
        /// </summary>
        public bool isDepositSectionEnabled
        {
            get
            {
                if (isFullyPaid) return false;
                if (isEnabled) { return true; }
                else if (isNewRecord) { return true; }
                else return false; }
        }
        /// <summary>
        /// Ordering fields can be edited without unlocking up to and including the ordering step.
        /// Later statuses need Unlock. Vis_SupplierListBox also hides the supplier suggestions
        /// while this is false.
        /// </summary>
        public bool isOrderingSectionEnabled
        {
            get
            { if (isEnabled) { return true; }
                else
                {
                    switch (CurOrder.orderStatus)
                    {
                        case OrderStatus.NewRequest:
                        case OrderStatus.ToOrder:
                        case OrderStatus.OnHold:
                            return true;
                        default:
                            return false;
                    }
                }
            }
        }
        /// <summary>
        /// Receiving is the step where the location is chosen, so it can be edited there without
        /// unlocking.
        /// </summary>
        public bool isLocationSectionEnabled
        {
            get { if (isEnabled) { return true; }
                else
                {
                    if (CurOrder.orderStatus == OrderStatus.ToReceive)
                        return true;
                    else
                        return false;

                }
            }
        }
        /// <summary>
        /// Collect notes can be edited without unlocking while receiving and collecting, the two
        /// steps that write them.
        /// </summary>
        public bool IsEnabled_CollectNotes
        {
            get { if (isEnabled)
                    return true;
                else
                {
                    switch (CurOrder.orderStatus)
                    {
                        case OrderStatus.ToReceive:
                        case OrderStatus.ToCollect:
                            return true;
                        default:
                            return false;

                    }
                }
                    
            }
        }
        /// <summary>
        /// Ticking backorder clears the ETA, because a backordered item has no date. Unticking
        /// restores today plus the profile's default days. Example: with etaDefaultDays 14,
        /// unticking on the first of a month sets the ETA to the fifteenth. checkRequiredFields
        /// accepts either an ETA or the backorder flag.
        /// </summary>
        public bool isOrderBackorder
        {
            get
            {
                return CurOrder.isBackorder;
            }
            set
            {
                if (value)
                {
                    CurOrder.etaMaxDate = null;
                }
                else
                {
                    CurOrder.etaMaxDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
                }
                CurOrder.isBackorder = value;
                RaisePropertyChanged("etaMaxDate");
                RaisePropertyChanged("isOrderBackorder");
                RaisePropertyChanged("isDatePickerEnabled");
            }
        }
        /// <summary>
        /// Backorder disables the date picker even on an unlocked order, because the ETA has just
        /// been cleared. Otherwise the picker follows the unlock state, or the ordering statuses
        /// while locked.
        /// </summary>
        public bool isDatePickerEnabled
        {
            get
            {
                if (isOrderBackorder)
                    return false;

                if (isEnabled)
                    return true;
                switch (CurOrder.orderStatus)
                {
                    case OrderStatus.ToOrder:
                    case OrderStatus.OnHold:
                        return true;
                    default:
                        return false;

                }
            }
        }
        /// <summary>
        /// togOnHoldEnabled and chkOrderedEnabled keep hold and ordered exclusive in the UI, and
        /// the isChkOrdered and onHold setters keep the flags exclusive in code.
        /// </summary>
        public bool togOnHoldEnabled
        {
            get
            {
                if (isChkOrdered)
                    return false;

                return true;
            }
        }
        public bool chkOrderedEnabled
        {
            get
            {
                if (onHold)
                    return false;

                return true;
            }
        }
        /// <summary>
        /// SMS controls are enabled only while the local subscription flag is active.
        /// </summary>
        public bool isEnabled_SMS
        {
            get { if (!CalnetecLocalSettings.subActive) { return false; } else { return true; } }
        }
        public bool firstNameFocus
        {
            get { return _firstNameFocus; }
            set
            {
                _firstNameFocus = value;
                RaisePropertyChanged("firstNameFocus");
            }
        }

        public bool itemNameFocus
        {
            get { return _itemNameFocus; }
            set
            {
                _itemNameFocus = value;
                RaisePropertyChanged("itemNameFocus");
            }
        }
        public bool etaFocus
        {
            get { return _etaFocus; }
            set
            {
                _etaFocus = value;
                RaisePropertyChanged("etaFocus");
            }
        }
        public bool locationFocus
        {
            get { return _locationFocus; }
            set
            {
                _locationFocus = value;
                RaisePropertyChanged("locationFocus");
            }
        }
        public bool staffCodeFocus
        {
            get { return _staffCodeFocus; }
            set
            {
                _staffCodeFocus = value;
                RaisePropertyChanged("staffCodeFocus");
            }
        }
        #endregion

        #region constructor
        public OrderMasterViewModel(Window _CurrentWindow, int? OrderID = null, OrderViewModel recreatedOrder = null, string scriptNumber = null, OrderViewModel _scheduleOrder = null)
        {
            CurrentWindow = _CurrentWindow;
            scheduleOrder = _scheduleOrder;
            // A non-null recreatedOrder marks the window as 'add another'. intialSetup then
            // focuses the item name instead of the first name.
            bool isAddAnother = false;
            if (recreatedOrder != null)
            {
                isAddAnother = true;
            }

            #region setup for creating new order or loading an existing one
            // The record is new only when neither an order ID nor a script number is given. If
            // both are given, the ID takes priority over the script number.
            if (OrderID == null && scriptNumber == null)  //if it is a new order
            {
                // isNewRecord is set before CurOrder and the category. This lets the isChkOrdered
                // setter, reached through OrderCategoryID, switch the new record's status.
                isNewRecord = true;

                if (!isAddAnother && _scheduleOrder == null)
                {
                    CurOrder = new OrderViewModel
                    {
                        prefContact = CalnetecMasterSettings.chemistProfile.contactPrefDefault,
                        itemQuantity = 1,
                        orderStatus = OrderStatus.NewRequest,
                    };
                    // Assigned through the property rather than CurOrder so that the category's
                    // auto-ordered flag, pay-before-notify flag and warning are applied. With an
                    // auto-ordered category the status becomes ToOrder here, and intialSetup then
                    // runs its ToOrder case.
                    OrderCategoryID = CalnetecMasterSettings.chemistProfile.categoryDefault;

                } else if (_scheduleOrder != null)
                {
                    // Flags the request so that InsertNewOrder advances or deactivates the
                    // originating schedule once the insert succeeds.
                    isScheduledRequest = true;
                    CurOrder = _scheduleOrder;
                }
                else
                {
                    CurOrder = recreatedOrder;
                }


            }
            else if (OrderID.HasValue)
            {
                CurOrder = GetOrderData(OrderID.Value);
            }
            else
            {
                CurOrder = GetOrderData(null, scriptNumber);

            }

            // Runs after CurOrder is assigned and before the commands exist, so any prompts it
            // raises appear while the window is being built.
            intialSetup(isAddAnother);
            #endregion

            #region commands
            // The submit path is fixed for the window's lifetime: InsertNewOrder for new records
            // and SubmitOrder otherwise. SubmitAndAddCommand always inserts.
            if (isNewRecord)
            {
                SubmitCommand = new RelayCommand(() => InsertNewOrder());
            }
            else
            {
                SubmitCommand = new RelayCommand(SubmitOrder);
            }
            SubmitAndAddCommand = new RelayCommand(() => InsertNewOrder(true));
            SaveAndCloseCommand = new RelayCommand(SaveAndClose);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            DeleteCommand = new RelayCommand(DeleteOrder);
            UnlockCommand = new RelayCommand(Unlock);
            UndoCommand = new RelayCommand(Undo);
            HelpCommand = new RelayCommand(Help);
            PrintCommand = new RelayCommand(Print);
            ContactLogCommand = new RelayCommand(ContactLog);
            ManualSMSCommand = new RelayCommand(ManualSMS);
            CopyCommand = new RelayCommand(Copy);
            MoveToWaitingListCommand = new RelayCommand(MoveToWaitingList);
            DispensePatientSearchCommand = new RelayCommand(DispensePatientSearch);
            DispenseItemSearchCommand = new RelayCommand(DispenseItemSearch);
            AddSupplierCommand = new RelayCommand(AddSupplier);
            CreateScheduleCommand = new RelayCommand(CreateSchedule);
            CheckSupplierCommand = new RelayCommand(CheckSupplier);
            SelectSupplierCommand = new RelayCommand(SelectFirstSupplier);

            #endregion
        }

        /// <summary>
        /// Fetches by order ID when one is given, otherwise by script number. The API model is
        /// mapped to the view model used everywhere else.
        /// </summary>
        private OrderViewModel GetOrderData(int? OrderID = null, string scriptNumber = null)
        {
            string endpointString;
            string parameterString;

            if (OrderID.HasValue)
            {
                endpointString = APICalls.Orders.Get;
                parameterString = OrderID.ToString();
            }
            else
            {
                endpointString = APICalls.Orders.GetOrderWithScriptNumber;
                parameterString = scriptNumber;
            }

            return CalnetecApi.Select<Models.Order>(RestSharp.Method.Get, endpointString, parameterString).Map<OrderViewModel>();
        }

        /// <summary>
        /// Priority: the category's default supplier, then the schedule order's supplier, then the
        /// chemist default. Example: a category with no default, opened from a schedule whose
        /// supplier is 'Alpha Supplies', gives 'Alpha Supplies'.
        /// </summary>
        private string getSupplier()
        {
            if (string.IsNullOrEmpty(currentCategory.defaultSupplier))
            {
                if (scheduleOrder != null && !string.IsNullOrEmpty(scheduleOrder.supplier))
                    return scheduleOrder.supplier;

                return CalnetecMasterSettings.chemistProfile.supplierDefault;
            }
            else return currentCategory.defaultSupplier;
        }

        /// <summary>
        /// Applies per-status defaults once CurOrder is loaded: the contact toggle from the chemist
        /// profile, the focus target, print flags, and the default ETA, location and supplier.
        /// Overdue orders are turned into ToReceive or ToOrder here, so later code sees those
        /// statuses with wasOverdue set.
        /// </summary>
        private void intialSetup(bool isAddAnother = false)
        {
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.NewRequest:
                    // Setting isChkOrdered can switch a new record to ToOrder and fill its
                    // supplier and ETA. The case still ends with the Request contact default,
                    // which replaces the Order default that the setter assigned.
                    isChkOrdered = currentCategory.isOrdered;
                    CurOrder.payBeforeNotify = currentCategory.payBeforeNotify;
                    if (isChkOrdered)
                    {
                        ServiceManager.ShowNotification("Checkbox ticked: Automatically mark as ordered", NotificationType.Information);
                    }
                    if (isAddAnother)
                        itemNameFocus = true;
                    else
                        firstNameFocus = true;
                    isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSRequest;
                    break;
                case OrderStatus.ToOrder:
                case OrderStatus.OnHold:
                    // The ETA is reset to today plus the default days even when the loaded order
                    // already has one, so processing an order always starts from a fresh date.
                    CurOrder.etaMaxDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
                    printOrderSheet = currentCategory.printOrderedSheet;
                    etaFocus = true;
                    isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSOrder;
                    CurSupplierString = getSupplier();
                    break;
                case OrderStatus.ToReceive:
                    // The category's default location comes first, then the chemist default.
                    CurOrder.locationID = currentCategory.defaultLocation ?? CalnetecMasterSettings.chemistProfile.locationDefault;
                    isChkFinalised = currentCategory.skipCollect;
                    printCollectSheet = currentCategory.printCollectSheet;
                    locationFocus = true;

                    // Pay-before-notify orders ask whether payment has been taken. Yes marks the
                    // order fully paid and keeps the Accept contact default. No turns the contact
                    // toggle off, since an unpaid receipt goes to AwaitingPayment, where
                    // SubmitOrder sends nothing.
                    if (CurOrder.payBeforeNotify && CurOrder.isFullyPaid == false)
                    {
                        if (msgBox.Show(CurrentWindow, "Has this been paid for yet?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        {
                            isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSAccept;
                            CurOrder.isFullyPaid = true;
                        }
                        else
                        {
                            isTogContactPx = false;
                        }
                    }
                    else isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSAccept;
                    break;
                case OrderStatus.ToCollect:
                    staffCodeFocus = true;
                    isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSFinalise;
                    break;
                case OrderStatus.AwaitingPayment:
                    isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSAccept;
                    break;
                case OrderStatus.Overdue:
                    // Records that the order arrived as Overdue. The status itself is replaced
                    // below, and SubmitOrder sends the extra overdue update whenever this flag is
                    // set.
                    wasOverdue = true;
                    // Reads etaMaxDate.Value, so an Overdue order must carry an ETA.
                    ServiceManager.ShowNotification($"The original ETA for this item was {CurOrder.etaMaxDate.Value.ToShortDateString()}", NotificationType.Warning);

                    // Yes treats the order as arrived and sets it up like ToReceive. No returns it
                    // to ToOrder with a fresh ETA.
                    if (msgBox.Show(Application.Current.MainWindow, "Has the item arrived already?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                    {
                        // This uses the chemist default location, not the category's default as
                        // the ToReceive case does.
                        CurOrder.locationID = CalnetecMasterSettings.chemistProfile.locationDefault;
                        isChkFinalised = currentCategory.skipCollect;
                        printCollectSheet = currentCategory.printCollectSheet;
                        locationFocus = true;
                        CurOrder.orderStatus = OrderStatus.ToReceive;
                        isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSAccept;
                    }
                    else
                    {
                        CurOrder.orderStatus = OrderStatus.ToOrder;
                        isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSOrder;
                        CurOrder.etaMaxDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);

                    }
                    break;
            }
        }
        #endregion
        #region commands

        /// <summary>
        /// Opens the supplier editor with the typed text, reloads the profile settings so the new
        /// supplier is in the list, then sets the order's supplier to the name the editor holds.
        /// </summary>
        private void AddSupplier()
        {
            frmSupplier frm = new frmSupplier(0, CurSupplierString);
            frm.ShowDialog();
            Utility.GetAllProfileSettings();
            RaisePropertyChanged("supplierList");
            CurSupplierString = frm.vm.SupplierViewModel.SupplierName;
        }
        /// <summary>
        /// Returns false at the first failure and shows a warning for each field rule. With
        /// SaveOnly, ToOrder and OnHold orders may be saved without an ETA or supplier. Other
        /// post-request statuses still need both, and NewRequest needs neither.
        /// </summary>
        private bool checkRequiredFields(bool SaveOnly=false)
        {
            // A typed staff code is validated directly. Otherwise a staff login is requested.
            // Either result sets CurStaff, which later stamps and messages read.
            if (!string.IsNullOrEmpty(StaffCode))
                CurStaff = Utility.ValidateStaffCode(StaffCode);
            else
                CurStaff = Utility.getStaffLogin();
            // This method adds no message of its own when no staff member is found; it just
            // returns false.
            if (CurStaff == null)
            {
                return false;
            }

            if (string.IsNullOrEmpty(CurOrder.firstName))
            {
                ServiceManager.ShowNotification("Please provide First Name", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(CurOrder.lastName))
            {
                ServiceManager.ShowNotification("Please provide Last Name", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(CurOrder.itemName))
            {
                ServiceManager.ShowNotification("Please provide Item Name", NotificationType.Warning);
                return false;
            }

            // Only zero is rejected here.
            if (CurOrder.itemQuantity == 0)
            {
                ServiceManager.ShowNotification("Please provide Quantity", NotificationType.Warning);
                return false;
            }
            // Phone rules apply only to SMS and Phone preferences. Any phone must be 8 or 10
            // characters. SMS needs 10 characters starting '04'. Example: an 8-character number
            // passes for Phone but fails for SMS, and a 10-character number starting '02' passes
            // for Phone but fails for SMS.
            if(CurOrder.prefContactEnum == ContactPref.SMS || CurOrder.prefContactEnum == ContactPref.Phone)
            {
                if(string.IsNullOrEmpty(CurOrder.phone))
                {
                    ServiceManager.ShowNotification("You must record a phone number for the patient", NotificationType.Warning);
                    return false;
                }
                if (CurOrder.phone.Length != 8 && CurOrder.phone.Length != 10)
                {
                    ServiceManager.ShowNotification("The number is an incorrect length", NotificationType.Warning);
                    return false;
                }
                if (CurOrder.prefContactEnum == ContactPref.SMS) //SMS only
                {
                    // The length is already known to be 8 or 10 here, so this rejects 8-character
                    // numbers and 10-character numbers that do not start with '04'.
                    if ((CurOrder.phone.Length != 10) || (CurOrder.phone.Length == 10 && CurOrder.phone.Substring(0,2) != "04"))
                    {
                        ServiceManager.ShowNotification("You have not entered a valid Mobile number for SMS", NotificationType.Warning);
                        return false;
                    }
                }

            }
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.NewRequest:
                    break;
                case OrderStatus.ToOrder:
                case OrderStatus.OnHold:
                    // A save-only call keeps an unfinished ordering step, so ETA and supplier are
                    // checked only when actually processing.
                    if (!SaveOnly) { 
                        if (!CurOrder.etaMaxDate.HasValue && !CurOrder.isBackorder)
                        {
                            ServiceManager.ShowNotification("Insert ETA or select Backorder checkbox", NotificationType.Warning);
                            return false;
                        }
                        if (string.IsNullOrEmpty(CurOrder.supplier))
                        {
                            ServiceManager.ShowNotification("Please provide Supplier", NotificationType.Warning);
                            return false;
                        }
                    }
                    break;
                // Every other existing status is past ordering and needs an ETA (or backorder) and
                // a supplier, even on a save-only call.
                default:
                    if (!CurOrder.etaMaxDate.HasValue && !CurOrder.isBackorder)
                    {
                        ServiceManager.ShowNotification("Insert ETA or select Backorder checkbox", NotificationType.Warning);
                        return false;
                    }
                    if (string.IsNullOrEmpty(CurOrder.supplier))
                    {
                        ServiceManager.ShowNotification("Please provide Supplier", NotificationType.Warning);
                        return false;
                    }
                    
                    break;
            }
            return true;
        }
        private void CloseWindow()
        {
            CurrentWindow.Close();
        }
        /// <summary>
        /// Validates in save-only mode, writes the whole order through the full-update endpoint
        /// with the 'Order Update Saved' message, and closes the window only if the write
        /// succeeded. The status is not advanced.
        /// </summary>
        private void SaveAndClose()
        {
            if (!checkRequiredFields(true))
                return;

            endpointUpdateString = APICalls.Orders.UpdateFullOrder;
            Order_FullUpdate updateOBJ = CurOrder.Map<Order_FullUpdate>();

            if (!UpdateToCloud(updateOBJ, true))
                return;

            CloseWindow();
        }
        /// <summary>
        /// After confirmation, a staff login is required. The order is stamped as deleted by that
        /// staff member and sent to the delete endpoint. UpdateToCloud shows the Deleted success
        /// text from newOrderStatus.
        /// </summary>
        private void DeleteOrder()
        {
            if (msgBox.Show(CurrentWindow, "This will archive the order and mark it as deleted. Are you sure?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
            {
                CurStaff = Utility.getStaffLogin();
                if (CurStaff != null)
                {
                    CurOrder.newOrderStatus = OrderStatus.Deleted;
                    CurOrder.deletedBy = CurStaff.staffID;
                    CurOrder.deletedDate = DateTime.Now;
                    endpointUpdateString = APICalls.Orders.Deleted;
                    Order_Delete updateOBJ = CurOrder.Map<Order_Delete>();

                    UpdateToCloud(updateOBJ);


                    CloseWindow();
                }
            }
        }
        /// <summary>
        /// One-way within the window. Setting isEnabled raises every enabled and visibility
        /// property that depends on it, so the form becomes editable at once.
        /// </summary>
        private void Unlock()
        {
            if (!isEnabled)
            {
                isEnabled = true;
                ServiceManager.ShowNotification("Order unlocked for editing", NotificationType.Information);
            }
        }
        /// <summary>
        /// Undo rewrites orderStatus to an Undo status. getEndpointUpdateString then picks the
        /// matching undo endpoint. isUndo stops SubmitOrder from messaging the patient or printing.
        /// Both are put back afterwards, so after a refused or failed undo the next Submit is an
        /// ordinary one.
        /// </summary>
        private void Undo()
        {
            string confirmText;
            OrderStatus statusBeforeUndo = CurOrder.orderStatus;
            // Other statuses pass through unchanged into SubmitOrder. The undo button is shown
            // only for these three (BtnUndoVisibility).
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.ToReceive:
                    confirmText = "Are you sure you want to send this order back to ORDER? (eg. you have NOT ordered this item yet)";
                    if (msgBox.Show(CurrentWindow, confirmText, MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        CurOrder.orderStatus = OrderStatus.UndoOrdered;
                    else
                        return;
                    break;
                case OrderStatus.ToCollect:
                    confirmText = "Are you sure you want to send this order back to Receive? (eg. you have NOT received this item in store)";
                    if (msgBox.Show(CurrentWindow, confirmText, MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        CurOrder.orderStatus = OrderStatus.UndoAccepted;
                    else
                        return;
                    break;
                case OrderStatus.Collected:
                    confirmText = "Are you sure you want to reopen this order? (Send Back to Collect)";
                    if (msgBox.Show(CurrentWindow, confirmText, MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        CurOrder.orderStatus = OrderStatus.UndoCollected;
                    else
                        return;
                    break;
            }
            isUndo = true;
            // SubmitOrder runs checkRequiredFields first, so an undo still needs a valid staff
            // code or login and complete fields.
            SubmitOrder();
            CurOrder.orderStatus = statusBeforeUndo;
            isUndo = false;
        }
        private void Help()
        {
            Utility.openURL("https://help.orderdesk.example/ordercreation/");
        }
        /// <summary>
        /// Only ToReceive and ToCollect print, which is when BtnPrintVisibility shows the button.
        /// The text comes from printText.
        /// </summary>
        private void Print()
        {
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.ToReceive:
                    printOrderReceipt();
                    break;
                case OrderStatus.ToCollect:
                    printCollectionSheet();
                    break;
            }

        }
        /// <summary>
        /// Opens the contact log filtered to this order's number.
        /// </summary>
        private void ContactLog()
        {
            frmListContactLog frm = new frmListContactLog(ContactLogSearchTypeEnum.Order, CurOrder.chemOrderID.ToString());
            frm.ShowDialog();
        }

        /// <summary>
        /// The manual SMS starts from empty text with editing forced on. An empty result means
        /// cancel. Only a successful send is logged, as an SMS contact.
        /// </summary>
        private void ManualSMS()
        {
            string editedMessage = Utility.smsEditCheck("", true, false);

            if(string.IsNullOrEmpty(editedMessage))
            {
                return;
            }

            // Sent to the order's phone as it stands. checkRequiredFields is not run here, so the
            // number is not validated first.
            var sMSResponse = SMSDispatcher.SendSMS(new SMSRequest() {PhoneNumber = CurOrder.phone, Message = editedMessage });

            if(sMSResponse.IsSuccessful)
            {
                string smsMessageID = sMSResponse.MessageId;

                ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information);

                try
                {
                    Utility.InsertContactLog(new contactLogInsert
                    {
                        messageTypeEnum = ContactLogMessageType.ManualSMS,
                        orderID = CurOrder.orderID,
                        chemOrderID = CurOrder.chemOrderID,
                        logMessageText = editedMessage,
                        logMessageID = smsMessageID,
                        contacted = true,
                        contactType = (int)ContactPref.SMS,
                        scriptNumber = CurOrder.scriptNumber,
                        firstName = CurOrder.firstName,
                        lastName = CurOrder.lastName,
                        logOrigin = ContactLogOriginEnum.Order
                });
                }
                catch (Exception error)
                {
                    // A contact-log failure is written through Utility.LogFile. The SMS has
                    // already gone, so nothing is retried.
                    Utility.LogFile(error.Message, "Failed to update Contact Log", "Manual SMS", Utility.LineNumber(error), "orderMaster", true, true);
                }
            }
            else
            {
                // The dispatcher's response text is shown as it is returned.
                msgBox.Show(CurrentWindow, sMSResponse.Response, MessageBoxButton.OK, false);
            }
        }
        /// <summary>
        /// Copies the patient, contact and item fields only. Supplier, ETA, payment, dates, staff
        /// and status fields are not copied. The current window closes before the new one opens
        /// modally, with the copy passed as a recreated order.
        /// </summary>
        private void Copy()
        {
            if (msgBox.Show(CurrentWindow, "This will COPY this order and create it as a new Request. Are you sure?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
            {
                Models.Order recreatedOrder = new Models.Order
                {
                    firstName = CurOrder.firstName,
                    lastName = CurOrder.lastName,
                    phone = CurOrder.phone,
                    prefContact = CurOrder.prefContact,
                    itemName = CurOrder.itemName,
                    itemQuantity = CurOrder.itemQuantity,
                    itemSize = CurOrder.itemSize,
                    orderComments = CurOrder.orderComments,
                    modelNumber = CurOrder.modelNumber,
                    colour = CurOrder.colour,
                    plu = CurOrder.plu,
                    itemDetails = CurOrder.itemDetails,
                    categoryID = CurOrder.categoryID,

                };

                CloseWindow();

                OrderViewModel recreatedOrderVM = recreatedOrder.Map<OrderViewModel>();
                frmOrderMaster frm = new frmOrderMaster(null, recreatedOrderVM);
                frm.ShowDialog();
            }
        }
        /// <summary>
        /// Steps in order: confirm, pick a waiting-list batch, validate a staff member, ask about
        /// priority, then post the entry. Cancelling the batch or the staff check returns before
        /// anything is written.
        /// </summary>
        private void MoveToWaitingList()
        {
            if (msgBox.Show(CurrentWindow, "This will archive this order and create a waiting list entry instead, are you sure?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
            {
                WaitingListOrder waitingListOrder = new WaitingListOrder
                {
                    firstName = CurOrder.firstName,
                    lastName = CurOrder.lastName,
                    itemQuantity = CurOrder.itemQuantity,
                    phone = CurOrder.phone,
                    contactPrefID = CurOrder.prefContact,
                    comment = $"Moved from Order {CurOrder.chemOrderID}",
                    orderCreated = CurOrder.requestedDate
                };
                
                frmWaitingListSelection frm = new frmWaitingListSelection();
                frm.ShowDialog();

                // No batch selected means the move is cancelled and nothing has been posted.
                if (!frm.OrderBatchID.HasValue)
                    return;

                waitingListOrder.orderBatchID = frm.OrderBatchID.Value;

                frmUserValidation userValid = new frmUserValidation();
                userValid.ShowDialog();

                // Returns if validation gives no staff member. The entry is not posted yet, so
                // nothing needs undoing.
                if (userValid.curStaff == null)
                    return;

                CurStaff = userValid.curStaff;

                waitingListOrder.staffID = CurStaff.staffID;

                if (msgBox.Show(CurrentWindow, "Is this a Priority Patient?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                {
                    waitingListOrder.priorityPx = true;
                }
                else
                    waitingListOrder.priorityPx = false;

                string updateString = Newtonsoft.Json.JsonConvert.SerializeObject(waitingListOrder, Newtonsoft.Json.Formatting.Indented);

                // Posted as indented JSON. The response's Result flag decides which branch runs.
                calnetecResponse calnetecResponse = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.WaitingLists.InsertPatientToWaitingList, "", updateString));

                if (calnetecResponse.Result)
                {
                    ServiceManager.ShowNotification(CurOrder.firstName + "'s order has been moved to the waiting list.", NotificationType.Information);
                    CurOrder.deletedBy = CurStaff.staffID;
                    CurOrder.deletedDate = DateTime.Now;
                    CurOrder.newOrderStatus = OrderStatus.Deleted;
                    // The note is appended to the existing comments. Example: 'Needs size M'
                    // becomes 'Needs size M- Moved to waiting list.(' followed by the staff name
                    // and ')'.
                    CurOrder.orderComments = CurOrder.orderComments + "- Moved to waiting list.(" + CurStaff.staffName + ")";
                    endpointUpdateString = APICalls.Orders.UpdateFullOrder;
                    Order_FullUpdate updateOBJ = CurOrder.Map<Order_FullUpdate>();

                    // The full update stores the comment and deletion stamps before the delete
                    // endpoint is called below.
                    UpdateToCloud(updateOBJ, true);

                    endpointUpdateString = APICalls.Orders.Deleted;
                    Order_Delete updateOBJ2 = CurOrder.Map<Order_Delete>();

                    // The waiting list entry already exists, so an order left active is reported
                    // and the window stays open for it to be deleted.
                    if (!CalnetecApi.Update(endpointUpdateString, updateOBJ2))
                    {
                        msgBox.Show(CurrentWindow, "The waiting list entry was created, but this order could not be archived. Please delete it.", MessageBoxButton.OK, false);
                        return;
                    }

                    CloseWindow();
                }
                else
                {
                    ServiceManager.ShowNotification("Order Failed to move to waiting list", NotificationType.Warning);
                }
            }
        }
        /// <summary>
        /// Needs both names to search. The dispense lookup either is cancelled (nothing changes),
        /// finds a customer (its fields fill the order), or finds none (a warning).
        /// </summary>
        private void DispensePatientSearch()
        {
            string FirstName = CurOrder.firstName;
            string LastName = CurOrder.lastName;

            if (string.IsNullOrEmpty(FirstName) || string.IsNullOrEmpty(LastName))
            {
                ServiceManager.ShowNotification("Input part of first and last name to search", NotificationType.Warning);
                return;
            }

            (Customer selectCustomer, bool cancelSearch) = Utility.SearchDispenseCustomer(FirstName, LastName);

            // The chosen customer's names and phone are trimmed before they replace the order's
            // fields.
            if (!cancelSearch && selectCustomer != null)
            {
                CurOrder.firstName = selectCustomer.firstName.Trim();
                CurOrder.lastName = selectCustomer.lastName.Trim();
                CurOrder.phone = selectCustomer.phone.Trim();
                // Focus goes to the phone when dispense has no number, since SMS and Phone
                // preferences need one. Otherwise it moves on to the item.
                if(string.IsNullOrEmpty(CurOrder.phone))
                {
                    ServiceManager.ShowNotification("No phone number in dispense for this patient.", NotificationType.Warning);
                    TxtPhoneFocus = true;
                }
                else
                    TxtItemFocus = true;
            }
            else if (selectCustomer == null && !cancelSearch)
            {
                ServiceManager.ShowNotification("No Customer Found.", NotificationType.Warning);
            }
        }

        private void DispenseItemSearch()
        {

        }

        /// <summary>
        /// Refused while reorder is on. For an order not yet inserted (chemOrderID 0) with no
        /// schedule, it only records the request. InsertNewOrder opens the scheduler after the
        /// insert. It returns whether the answer is yes or no.
        /// </summary>
        private void CreateSchedule()
        {
            if (CurOrder.reorder)
            {
                ServiceManager.ShowNotification("Cannot organise a schedule as REORDER on collection is enabled. Disabled Reorder then try again.", NotificationType.Warning);
                return;
            }

            if (CurOrder.chemOrderID == 0) //doesnt exist yet.
            {
                if (!CurOrder.scheduleID.HasValue)
                {
                    if (msgBox.Show(CurrentWindow, "Do you want to schedule this request to reoccur?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                    {
                        msgBox.Show(CurrentWindow, "After you process this request, the scheduler will appear.", MessageBoxButton.OK, false);
                        scheduleAfterRequest = true;
                    }
                    return;

                }
            }


            // Reached for saved orders, or for unsaved ones that already carry a schedule ID.
            OpenScheduler();
        }

        /// <summary>
        /// Passes the current schedule ID, which is null when the order has none, along with the
        /// order itself.
        /// </summary>
        private void OpenScheduler()
        {
            ScheduleDetails frm = new ScheduleDetails(CurOrder.scheduleID, CurOrder);
            frm.ShowDialog();
        }
        /// <summary>
        /// Inserts the record, then contacts the patient, emails the category, advances any
        /// originating schedule, opens a deferred scheduler and closes the window. With AddAnother,
        /// it opens a fresh window for the same patient.
        /// </summary>
        private void InsertNewOrder(bool AddAnother = false)
        {
            if (!checkRequiredFields())
                return;
            string SMSMessage = "";
            // Stamped after validation, since checkRequiredFields is what sets CurStaff.
            CurOrder.requestedDate = DateTime.Now;
            CurOrder.requestedBy = CurStaff.staffID;

            string endpointAddString; //base of insert API
            object requestOBJ; //OBJ we are going to insert with
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.NewRequest:
                    endpointAddString = APICalls.Orders.InsertRequested;

                    // A held request is stored as OnHold with contact turned off, so no message
                    // goes out for it.
                    if (onHold)
                    {
                        this.isTogContactPx = false;
                        ServiceManager.ShowNotification("This order will move to the On Hold Section.", NotificationType.Information);
                        CurOrder.newOrderStatus = OrderStatus.OnHold;
                    }
                    else
                    {
                        CurOrder.newOrderStatus = OrderStatus.ToOrder;
                    }

                    requestOBJ = CurOrder.Map<OrderNewRequest>();
                    break;
                // Reached when the ordered checkbox moved a new record to ToOrder. The insert
                // creates the order already marked as ordered, and newOrderStatus ToReceive drives
                // SuccessText.
                case OrderStatus.ToOrder:
                    endpointAddString = APICalls.Orders.InsertOrdered;
                    CurOrder.orderedDate = DateTime.Now;
                    CurOrder.orderedBy = CurStaff.staffID;
                    CurOrder.newOrderStatus = OrderStatus.ToReceive;
                    CurOrder.orderedByName = CurStaff.staffName;
                    requestOBJ = CurOrder.Map<OrderNewRequestOrdered>();
                    break;
                default:
                    endpointAddString = APICalls.Orders.InsertRequested;
                    CurOrder.newOrderStatus = OrderStatus.ToOrder;
                    requestOBJ = CurOrder.Map<OrderNewRequest>();
                    break;
            }

            // The insert response carries a pass flag and the new order number.
            var insertReponse = CalnetecApi.Insert(endpointAddString, requestOBJ);

            if (insertReponse.pass)
            {
                Utility.playSuccessSound();
                // Reads id.Value, so a passing response must include an ID. SuccessText, the email
                // and the contact log read the new number, so it is stored before they run.
                CurOrder.chemOrderID = insertReponse.id.Value;

                // Only set on this path when the ordered checkbox was ticked with a category that
                // prints an order sheet.
                if (printOrderSheet)
                {
                    printOrderReceipt();
                }
                ServiceManager.ShowNotification(SuccessText, NotificationType.Information);
            }
            else
            {
                ServiceManager.ShowNotification("Failed to create order", NotificationType.Warning);
                return;
            }

            // Unlike SubmitOrder, the SMS is built after the insert, so a cancelled edit cannot
            // stop the order being created.
            if (isTogContactPx && CurOrder.prefContactEnum == ContactPref.SMS)
            {
                var messageResponse = constructSMS();

                // The order already exists on the server, so cancelling the SMS edit only turns
                // the contact off; the email, schedule and close steps still follow.
                if (messageResponse.isSuccessful)
                    SMSMessage = messageResponse.message;
                else
                    this.isTogContactPx = false;

            }

            // contactPatient returns at once when the toggle is off, so a held or cancelled
            // contact writes no log entry.
            contactPatient(SMSMessage);

            // The category email goes out only when the order lands in ToOrder or OnHold. An order
            // inserted as already ordered does not trigger it.
            if (!string.IsNullOrEmpty(currentCategory.emailAddress))
            {
                if(CurOrder.newOrderStatus == OrderStatus.ToOrder || CurOrder.newOrderStatus == OrderStatus.OnHold)
                {
                    Category_Notification emailOBJ = new Category_Notification()
                    {
                        categoryName = currentCategory.categoryName,
                        chemistName = CalnetecMasterSettings.chemistProfile.chemistName,
                        chemOrderID = this.CurOrder.chemOrderID.ToString(),
                        fullName = this.CurOrder.fullName,
                        phone = CalnetecMasterSettings.chemistProfile.phone,
                        email = currentCategory.emailAddress

                    };

                    string json = Newtonsoft.Json.JsonConvert.SerializeObject(emailOBJ, Newtonsoft.Json.Formatting.Indented);

                    calnetecResponse calnetecResponse = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.Category.Notification, "", json));

                    if (calnetecResponse.Result)
                    {
                        ServiceManager.ShowNotification("Email sent to " + currentCategory.emailAddress, NotificationType.Information);
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to send email to Category Email", NotificationType.Warning);
                    }
                }
            }

            // A request created from a schedule moves that schedule on: a once-off schedule is
            // deactivated, and any other type gets its next date.
            if (isScheduledRequest)
            {
                try
                {
                    Schedule schedule = CalnetecApi.Select<Schedule>(RestSharp.Method.Get, APICalls.Schedules.Get, CurOrder.scheduleID.ToString());

                    if (schedule == null)
                    {
                        ServiceManager.ShowNotification("Failed to get Schedule data", NotificationType.Warning);
                    }
                    else if (schedule.ScheduleType == ScheduleTypes.OnceOff)
                    {
                        ScheduleDeactivate deactivateOBJ = new ScheduleDeactivate
                        {
                            deactivatedBy = CurStaff.staffID,
                            deactivatedDateString = DateTime.Now.ToMySQLString(),
                            IsActive = false,
                            scheduleID = CurOrder.scheduleID.Value
                        };

                        var res = CalnetecApi.Update(APICalls.Schedules.Deactivate, deactivateOBJ);

                        if (res)
                        {
                            ServiceManager.ShowNotification("Once-Off Schedule has been removed", NotificationType.Information);
                        }
                        else
                        {
                            ServiceManager.ShowNotification("Failed to mark once off schedule", NotificationType.Warning);
                        }
                    }
                    else
                    {
                        ScheduleViewModel scheduleVM = schedule.Map<ScheduleViewModel>();
                        // Computed from the schedule's stored next date, not from today, so
                        // nextScheduleDate must have a value. The frequency rules live in
                        // ScheduleCalculator.
                        DateTime nextDate = Classes.ScheduleCalculator.GetNextDate(scheduleVM.ScheduleType, scheduleVM.nextScheduleDate.Value, scheduleVM.Frequency);

                        ScheduleUpdateNextDate nextDateOBJ = new ScheduleUpdateNextDate
                        {
                            nextScheduleDateString = nextDate.ToMySQLString(),
                            scheduleID = CurOrder.scheduleID.Value
                        };

                        bool res = CalnetecApi.Update(APICalls.Schedules.UpdateNextDate, nextDateOBJ);

                        if (res)
                        {
                            ServiceManager.ShowNotification("Next Schedule date updated to " + nextDate.ToShortDateString(), NotificationType.Information);
                        }
                        else
                        {
                            ServiceManager.ShowNotification("Failed to update Schedule to next date", NotificationType.Warning);
                        }


                    }

                }
                catch (Exception er)
                {
                    // Any error while moving the schedule on is logged. The order stays created
                    // and the window still closes.
                    Utility.LogFile("New Request - Advance Schedule", $"{er.Message} - {er.InnerException}", "InsertNewOrder", 288, "OrderMaster", false, true);
                }
            }

            // Set by CreateSchedule for an order that did not exist yet. The scheduler opens
            // without a schedule ID, now that the order has a number.
            if(scheduleAfterRequest)
            {
                var frm = new ScheduleDetails(null, CurOrder);
                frm.ShowDialog();
            }

            // Closed before the 'add another' window opens, so the modal dialog below belongs to
            // the flow that called this command.
            CloseWindow();


            if(AddAnother)
            {
                // Keeps the patient and contact preference but resets the item, quantity 1 and the
                // default category. The constructor treats it as 'add another' and focuses the
                // item name.
                OrderViewModel recreatedOrderVM = new OrderViewModel
                {
                    firstName = CurOrder.firstName,
                    lastName = CurOrder.lastName,
                    phone = CurOrder.phone,
                    prefContact = CurOrder.prefContact,
                    itemQuantity = 1,
                    categoryID = CalnetecMasterSettings.chemistProfile.categoryDefault,
                    orderStatus = OrderStatus.NewRequest
                };

                var frm = new frmOrderMaster(null, recreatedOrderVM);
                frm.ShowDialog();
            }


        }

        /// <summary>
        /// Order matters here. Validation comes first, then the target status, then the SMS text.
        /// Writes happen only after the SMS is confirmed. Contact and printing come after the
        /// status write succeeds.
        /// </summary>
        private void SubmitOrder()
        {
            if (!checkRequiredFields())
                return;

            // Must run before constructSMS, which reads newOrderStatus to pick the Received or
            // Backorder text.
            getNewOrderStatus();

            if (CurOrder.orderStatus == OrderStatus.ToReceive)
                CurOrder.receivedDate = DateTime.Now;

            string SMSMessage = "";
            object updateOBJ;

            // The SMS is built before any write, so cancelling the edit returns with nothing
            // saved. No SMS is built for an undo or for a receipt that goes to AwaitingPayment.
            if (isTogContactPx && CurOrder.prefContactEnum == ContactPref.SMS && !isUndo && CurOrder.newOrderStatus != OrderStatus.AwaitingPayment)
            {
                var messageResponse = constructSMS();

                if (messageResponse.isSuccessful)
                    SMSMessage = messageResponse.message;
                else
                    return;
            }

            // When unlocked, the edited fields are saved through the full update first. A failure
            // stops the transition.
            if (isEnabled)
            {
                endpointUpdateString = APICalls.Orders.UpdateFullOrder;
                Order_FullUpdate fullUpdateOBJ = CurOrder.Map<Order_FullUpdate>();

                if (!UpdateToCloud(fullUpdateOBJ, true))
                    return;
            }

            // A formerly overdue order is stamped and sent through the overdue endpoint silently
            // (Notify false). Only its failure is shown, and that stops the submit.
            if (wasOverdue)
            {
                CurOrder.overdueBy = CurStaff.staffID;
                CurOrder.overdueDate = DateTime.Now;
                endpointUpdateString = APICalls.Orders.OverdueFixed;
                Order_OverdueFixed overdueOBJ = CurOrder.Map<Order_OverdueFixed>();

                if (!UpdateToCloud(overdueOBJ, false, false))
                    return;
            }

            // Sets endpointUpdateString and the final newOrderStatus as side effects and returns
            // the object to send.
            updateOBJ = getEndpointUpdateString();

            if (!UpdateToCloud(updateOBJ))
                return;

            // Undo and AwaitingPayment transitions neither contact the patient nor print.
            if (!isUndo && CurOrder.newOrderStatus != OrderStatus.AwaitingPayment)
            {
                contactPatient(SMSMessage);
                printDocs();
            }

            CloseWindow();

            // Reorder-on-collect opens a new request for the same patient and item once the order
            // is Collected.
            if (CurOrder.reorder && CurOrder.newOrderStatus == OrderStatus.Collected)
            {
                OrderViewModel reorderVM = new OrderViewModel
                {
                    firstName = CurOrder.firstName,
                    lastName = CurOrder.lastName,
                    phone = CurOrder.phone,
                    itemName = CurOrder.itemName,
                    prefContact = CurOrder.prefContact,
                    itemQuantity = 1,
                    categoryID = CalnetecMasterSettings.chemistProfile.categoryDefault,
                    orderStatus = OrderStatus.NewRequest,
                    reorder = true
                };

                var frm = new frmOrderMaster(null, reorderVM);
                frm.ShowDialog();
            }
        }

        /// <summary>
        /// Three message modes on success. Normal writes show SuccessText with the success sound.
        /// Saving shows 'Order Update Saved'. Notify false shows nothing. A failure always shows a
        /// warning and returns false.
        /// </summary>
        private bool UpdateToCloud(object updateObject, bool Saving = false, bool Notify = true)
        {
            if (CalnetecApi.Update(endpointUpdateString, updateObject))
            {
                if (Notify)
                {
                    if (!Saving)
                    {
                        ServiceManager.ShowNotification(SuccessText, NotificationType.Information);
                        Utility.playSuccessSound();
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Order Update Saved", NotificationType.Information);
                    }
                }
                return true;
            }

            ServiceManager.ShowNotification("Failed to updated order", NotificationType.Warning);
            return false;
        }

        /// <summary>
        /// Stamps the staff member and time for the step, picks the endpoint and the request type,
        /// and sets the final newOrderStatus. The undo cases clear the stamps of the step being
        /// reversed.
        /// </summary>
        private object getEndpointUpdateString()
        {
            object updateOBJ;
            switch (CurOrder.orderStatus)
            {
                // ToOrder and OnHold both advance to ToReceive with ordering stamps.
                case OrderStatus.ToOrder:
                case OrderStatus.OnHold:
                    CurOrder.orderedBy = CurStaff.staffID;
                    CurOrder.orderedByName = CurStaff.staffName;
                    CurOrder.orderedDate = DateTime.Now;
                    endpointUpdateString = APICalls.Orders.Ordered;
                    CurOrder.newOrderStatus = OrderStatus.ToReceive;
                    updateOBJ = CurOrder.Map<Order_Ordered>();
                    break;
                case OrderStatus.ToReceive:
                    CurOrder.receivedBy = CurStaff.staffID;
                    CurOrder.receivedDate = DateTime.Now;
                    CurOrder.receivedByName = CurStaff.staffName;
                    endpointUpdateString = APICalls.Orders.Received;
                    // Recomputes the target status. Example: not fully paid with pay-before-notify
                    // gives AwaitingPayment, and the block below is skipped. Fully paid and posted
                    // gives ReadyToPost. Otherwise skip-collect decides between Collected and
                    // ToCollect.
                    if (CurOrder.isFullyPaid)
                    {
                        if (CurOrder.isPost)
                            CurOrder.newOrderStatus = OrderStatus.ReadyToPost;
                    }
                    else if (CurOrder.payBeforeNotify || CurOrder.isPost)
                    {
                        ServiceManager.ShowNotification("This order has not been paid for yet. Moving to 'Awaiting Payment'", NotificationType.Warning);
                        CurOrder.newOrderStatus = OrderStatus.AwaitingPayment;
                    }
                    if (CurOrder.newOrderStatus != OrderStatus.ReadyToPost && CurOrder.newOrderStatus != OrderStatus.AwaitingPayment)
                    {
                        if (isChkFinalised)
                        {
                            // Appending rather than replacing keeps any notes the staff typed.
                            // Example: "Left at desk" becomes "Left at desk - Automarked as
                            // collected". getNewOrderStatus has already appended it, so it is
                            // not added twice.
                            if (CurOrder.CollectNotes?.EndsWith("Automarked as collected") != true)
                                CurOrder.CollectNotes = string.IsNullOrEmpty(CurOrder.CollectNotes) ? "Automarked as collected" : CurOrder.CollectNotes + " - Automarked as collected";
                            CurOrder.newOrderStatus = OrderStatus.Collected;
                        }
                        else
                        {
                            CurOrder.newOrderStatus = OrderStatus.ToCollect;
                        }
                    }
                    updateOBJ = CurOrder.Map<Order_Received>();
                    break;
                // Taking payment sends a posted order to ReadyToPost and any other order to
                // ToCollect. The message box reminds staff to update the physical sheet.
                case OrderStatus.AwaitingPayment:
                    CurOrder.paidBy = CurStaff.staffID;
                    CurOrder.paidDate = DateTime.Now;
                    if (CurOrder.isPost)
                        CurOrder.newOrderStatus = OrderStatus.ReadyToPost;
                    else
                        CurOrder.newOrderStatus = OrderStatus.ToCollect;
                    msgBox.Show(CurrentWindow, "IMPORTANT: Change collection sheet on item to FULLY PAID", MessageBoxButton.OK, false);
                    endpointUpdateString = APICalls.Orders.Paid;
                    CurOrder.receivedByName = CurStaff.staffName;
                    updateOBJ = CurOrder.Map<Order_Paid>();
                    break;
                // Collection is the last normal step. It stamps who finalised the order and when.
                case OrderStatus.ToCollect:
                    CurOrder.finalisedBy = CurStaff.staffID;
                    CurOrder.finalisedDate = DateTime.Now;
                    CurOrder.newOrderStatus = OrderStatus.Collected;
                    endpointUpdateString = APICalls.Orders.Finalised;
                    updateOBJ = CurOrder.Map<Order_Finalised>();
                    break;
                // Each undo clears the by/date pair of the step it reverses and uses the
                // Order_Undo shape with its own endpoint.
                case OrderStatus.UndoOrdered:
                    CurOrder.orderedBy = null;
                    CurOrder.orderedDate = null;
                    endpointUpdateString = APICalls.Orders.UndoOrdered;
                    updateOBJ = CurOrder.Map<Order_Undo>();
                    break;
                case OrderStatus.UndoAccepted:
                    CurOrder.receivedBy = null;
                    CurOrder.receivedDate = null;
                    endpointUpdateString = APICalls.Orders.UndoAccepted;
                    updateOBJ = CurOrder.Map<Order_Undo>();
                    break;
                case OrderStatus.UndoCollected:
                    CurOrder.finalisedBy = null;
                    CurOrder.finalisedDate = null;
                    endpointUpdateString = APICalls.Orders.UndoCollected;
                    updateOBJ = CurOrder.Map<Order_Undo>();
                    break;
                // Reached for statuses this switch does not handle. The method shows the error and
                // returns null.
                default:
                    msgBox.Show(CurrentWindow, "Status not available, this is an error!", MessageBoxButton.OK, false);
                    updateOBJ = null;
                    break;
            }
            return updateOBJ;
        }

        /// <summary>
        /// Sets newOrderStatus before the SMS is built and before getEndpointUpdateString repeats
        /// the decision. Statuses without a case, including the undo statuses, leave newOrderStatus
        /// as it was.
        /// </summary>
        private void getNewOrderStatus()
        {
            switch (CurOrder.orderStatus)
            {
                case OrderStatus.ToOrder:
                case OrderStatus.OnHold:
                    CurOrder.newOrderStatus = OrderStatus.ToReceive;
                    break;
                // Example: fully paid, not posted, skip-collect ticked gives Collected, with the
                // note appended once. Not paid with pay-before-notify gives AwaitingPayment. Not
                // paid and not required to pay gives Collected or ToCollect by the checkbox.
                case OrderStatus.ToReceive:
                    if (CurOrder.isFullyPaid)
                    {
                        if (CurOrder.isPost)
                            CurOrder.newOrderStatus = OrderStatus.ReadyToPost;
                        else if (isChkFinalised)
                        {
                            if (CurOrder.CollectNotes?.EndsWith("Automarked as collected") != true)
                                CurOrder.CollectNotes = string.IsNullOrEmpty(CurOrder.CollectNotes) ? "Automarked as collected" : CurOrder.CollectNotes + " - Automarked as collected";
                            CurOrder.newOrderStatus = OrderStatus.Collected;
                        }
                        else
                            CurOrder.newOrderStatus = OrderStatus.ToCollect;
                    }
                    else if (CurOrder.payBeforeNotify || CurOrder.isPost)
                    {
                        ServiceManager.ShowNotification("This order has not been paid for yet. Moving to 'Awaiting Payment'", NotificationType.Warning);
                        CurOrder.newOrderStatus = OrderStatus.AwaitingPayment;
                    }
                    else if (isChkFinalised)
                    {
                        if (CurOrder.CollectNotes?.EndsWith("Automarked as collected") != true)
                            CurOrder.CollectNotes = string.IsNullOrEmpty(CurOrder.CollectNotes) ? "Automarked as collected" : CurOrder.CollectNotes + " - Automarked as collected";
                        CurOrder.newOrderStatus = OrderStatus.Collected;
                    }
                    else
                        CurOrder.newOrderStatus = OrderStatus.ToCollect;
                    break;
                case OrderStatus.AwaitingPayment:
                    if (CurOrder.isPost)
                        CurOrder.newOrderStatus = OrderStatus.ReadyToPost;
                    else
                        CurOrder.newOrderStatus = OrderStatus.ToCollect;
                    break;
                // Collection always ends in Collected. Reorder is handled afterwards by
                // SubmitOrder.
                case OrderStatus.ToCollect:
                    CurOrder.newOrderStatus = OrderStatus.Collected;
                    break;
            }
        }

        /// <summary>
        /// The order of the checks matters. A receipt that goes straight to Collected, and a payment
        /// taken on an AwaitingPayment order (its Received text was held back until payment), use
        /// the Received text rather than the type for the current status. The backorder check runs
        /// last, so a backordered item moving to ToReceive always gets the Backorder text. The
        /// result is unsuccessful when the edit dialog returns empty, which callers treat as a
        /// cancel.
        /// </summary>
        private (bool isSuccessful, string message) constructSMS(bool warnCancel = true)
        {
            if ((isChkFinalised && CurOrder.newOrderStatus == OrderStatus.Collected) || CurOrder.orderStatus == OrderStatus.AwaitingPayment)
                CurOrder.SMSType = SMSType.Received;
            else
                CurOrder.SMSType = CurOrder.orderStatus.ToSMSType();

            if (CurOrder.newOrderStatus == OrderStatus.ToReceive && CurOrder.isBackorder)
                CurOrder.SMSType = SMSType.Backorder;

            // The template for the chosen type is filled from CurOrder, then offered for editing
            // when IsEditSMS is set. warnCancel is passed through to the edit check.
            string editedMessage = Utility.smsEditCheck(Utility.replaceSMSVariables(Utility.getSMSText(CurOrder.SMSType), CurOrder), IsEditSMS, warnCancel);

            if (string.IsNullOrEmpty(editedMessage))
                return (false, "");

            return (true, editedMessage);
        }

        /// <summary>
        /// Contacts the patient by the preferred method and records the result in the contact log.
        /// The SMS text comes from the caller, which built it earlier.
        /// </summary>
        private void contactPatient(string SMSMessage)
        {
            string smsMessageID = "";
            bool contacted = false;

            // With contact off, nothing is sent and nothing is logged.
            if (!isTogContactPx)
                return;

            switch (CurOrder.prefContactEnum)
            {
                case ContactPref.SMS:
                    // A failed send shows the dispatcher's response. The log below still records
                    // the attempt with contacted false.
                    var sMSResponse = SMSDispatcher.SendSMS(new SMSRequest() { PhoneNumber = CurOrder.phone, Message = SMSMessage });
                    if (sMSResponse.IsSuccessful)
                    {
                        smsMessageID = sMSResponse.MessageId;
                        contacted = true;
                        ServiceManager.ShowNotification("Patient has been updated by SMS.", NotificationType.Information);
                    }
                    else
                    {
                        ServiceManager.ShowNotification(sMSResponse.Response, NotificationType.Warning);
                    }
                    break;
                // Phone and other-app contact are made by staff outside the program. The yes/no
                // answer records whether they did it.
                case ContactPref.Phone:
                    if (msgBox.Show(CurrentWindow, "Please call " + CurOrder.firstName + " on " + CurOrder.phone + " to update them on their order", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        contacted = true;
                    break;
                case ContactPref.None:
                    contacted = false;
                    break;
                case ContactPref.OtherApp:
                    if (msgBox.Show(CurrentWindow, "Please use your Pharmacy App to contact " + CurOrder.firstName + " to update them on their order", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
                        contacted = true;
                    else
                        contacted = false;
                    break;
            }

            try
            {
                // Written for every preference, including None and declined prompts. The message
                // type comes from orderStatus, the status before this transition, so a receipt is
                // logged as a receive message.
                Utility.InsertContactLog(new contactLogInsert
                {
                    messageTypeEnum = CurOrder.orderStatus.ToContactLogMessageType(),
                    orderID = CurOrder.orderID,
                    chemOrderID = CurOrder.chemOrderID,
                    waitingListOrderID = 0,
                    logMessageText = SMSMessage,
                    logMessageID = smsMessageID,
                    contacted = contacted,
                    contactType = CurOrder.prefContact,
                    contactDateTime = DateTime.Now.AddMinutes(-1),
                    scriptNumber = CurOrder.scriptNumber,
                    firstName = CurOrder.firstName,
                    lastName = CurOrder.lastName,
                    logOrigin = ContactLogOriginEnum.Order
                });
            }
            catch (Exception error)
            {
                // A log failure is written to the log file and does not stop the submit.
                Utility.LogFile(error.Message, "Failed to update Contact Log", "Submit " + CurOrder.orderStatus.ToString(), Utility.LineNumber(error), "orderMaster", true, true);
            }
        }

        /// <summary>
        /// Completes the typed text to the first prefix match. Example: with 'Alpha Medical' listed
        /// before 'Alpha Supplies', typing 'alp' selects 'Alpha Medical'. Empty text or no match
        /// leaves the text as it is.
        /// </summary>
        private void SelectFirstSupplier()
        {
            if (filteredSupplierList.Count != 0 && !string.IsNullOrEmpty(CurSupplierString))
                CurSupplierString = filteredSupplierList[0];
        }

        /// <summary>
        /// The order sheet and collection sheet flags are independent, so both can print on one
        /// submit.
        /// </summary>
        private void printDocs()
        {
            if (printOrderSheet)
                printOrderReceipt();

            if (printCollectSheet)
                printCollectionSheet();
        }

        private void printOrderReceipt()
        {
            OrderReceipt receipt = CurOrder.Map<OrderReceipt>();
            Utility.printPDF(new List<OrderReceipt>() { receipt }, "rptOrderReceipt", "Calnetec Order Receipt", null);
        }

        private void printCollectionSheet()
        {
            // The location name is looked up from the current ID so the sheet shows the chosen
            // location. If the ID is not in the list, the stored name is kept.
            CurOrder.locationName = locationList.FirstOrDefault(x => x.locationID == CurOrder.locationID)?.locationName ?? CurOrder.locationName;
            Utility.printPDF(new List<OrderViewModel>() { CurOrder }, "rptCollection", "Calnetec Collection Sheet", null);
        }

        #endregion
        #region properities
        /// <summary>
        /// Names of the active suppliers, rebuilt on every read.
        /// </summary>
        public List<string> supplierListString
        {
            get
            {
                return supplierList.Select(supplier => supplier.supplierName).ToList();
            }
        }

        /// <summary>
        /// Case-insensitive prefix match on the typed supplier text. A null text acts as empty,
        /// which matches every supplier.
        /// </summary>
        public List<string> filteredSupplierList
        {
            get
            {
                return supplierListString.Where(s => s.StartsWith(CurSupplierString ?? "", StringComparison.OrdinalIgnoreCase)).ToList();
            }
        }

        /// <summary>
        /// The supplier text is stored on CurOrder itself. Setting it only acts on a change and
        /// then refreshes the suggestion list and its visibility.
        /// </summary>
        public string CurSupplierString
        {
            get
            {
                return CurOrder.supplier;
            }
            set
            {
                if (CurOrder.supplier != value)
                {
                    CurOrder.supplier = value;
                    RaisePropertyChanged("CurSupplierString");
                    RaisePropertyChanged("filteredSupplierList");
                    RaisePropertyChanged("Vis_SupplierListBox");

                    // The warning uses selectedSupplier, which needs an exact, case-sensitive name
                    // match, so partial typing does not trigger it.
                    if(selectedSupplier != null && !string.IsNullOrEmpty(selectedSupplier.warningMessage))
                    {
                        ServiceManager.ShowNotification("Supplier Warning: " + selectedSupplier.supplierName + " - " + selectedSupplier.warningMessage, NotificationType.Warning);
                    }                    
                }
            }
        }

        /// <summary>
        /// Bound to the suggestion list. A pick is forwarded to CurSupplierString only when it
        /// differs from the current text.
        /// </summary>
        public string selectedSupplierString
        {
            get
            {
                return _selectedSupplierString;
            }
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
        /// First supplier whose name equals the order's supplier exactly (case-sensitive). Null
        /// while the text is partial or unknown.
        /// </summary>
        public Supplier selectedSupplier
        {
            get
            {
                return supplierList.Where(s => s.supplierName.Equals(CurOrder.supplier)).FirstOrDefault();
            }
        }

        private void CheckSupplier()
        {
            supplierList.Where(s => s.supplierName.StartsWith(CurSupplierString)).ToList().Any();
        }

        /// <summary>
        /// Changing the category reapplies its auto-ordered and pay-before-notify flags and, while
        /// receiving, its default location. It then shows the category's warning message if it has
        /// one.
        /// </summary>
        public int OrderCategoryID
        {
            get { return CurOrder.categoryID; }
            set
            {
                CurOrder.categoryID = value;
                // isChkOrdered turns a new request into ToOrder, so the notification below reads
                // the status from before it.
                OrderStatus statusBefore = CurOrder.orderStatus;
                isChkOrdered = currentCategory.isOrdered;
                CurOrder.payBeforeNotify = currentCategory.payBeforeNotify;
                RaisePropertyChanged("OrderCategoryID");
                RaisePropertyChanged("isChkOrdered");
                RaisePropertyChanged("payBeforeNotify");
                RaisePropertyChanged("locationID");
                // The default location is applied only while receiving, and only when the category
                // has one. Otherwise the current location stays.
                if (CurOrder.orderStatus == OrderStatus.ToReceive)
                    if (currentCategory.defaultLocation != null)
                        CurOrder.locationID = currentCategory.defaultLocation.Value;
                if (isChkOrdered & statusBefore == OrderStatus.NewRequest)
                {                    
                    ServiceManager.ShowNotification("Automatically marked as Ordered", NotificationType.Information);
                }
                if(!string.IsNullOrEmpty(currentCategory.warningMessage))
                {
                    msgBox.Show(CurrentWindow, currentCategory.warningMessage, MessageBoxButton.OK, false, "Category Warning: " + currentCategory.categoryName);
                }
            }
        }
        public bool isNewRecord
        {
            get { return _isNewRecord; }
            set
            {
                _isNewRecord = value;
                RaisePropertyChanged("isNewRecord");
            }
        }

        /// <summary>
        /// When filled, checkRequiredFields validates this code instead of requesting a staff
        /// login.
        /// </summary>
        public string StaffCode
        {
            get { return _StaffCode; }
            set
            {
                _StaffCode = value;
                RaisePropertyChanged("StaffCode");
            }
        }
        private string _StaffCode;

        /// <summary>
        /// Set by checkRequiredFields, DeleteOrder and MoveToWaitingList. Stamps, SuccessText and
        /// schedule deactivation read it afterwards, so it must be set before they run.
        /// </summary>
        public Staff CurStaff;

        /// <summary>
        /// The unlock flag. Its setter raises each enabled and visibility property that reads it,
        /// so the form refreshes in one step.
        /// </summary>
        public bool isEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged("isEnabled");
                RaisePropertyChanged("isDatePickerEnabled");
                RaisePropertyChanged("isOrderingSectionEnabled");
                RaisePropertyChanged("isSectionEnabled");
                RaisePropertyChanged("isDepositSectionEnabled");
                RaisePropertyChanged("BtnUnlockVisibility");
                RaisePropertyChanged("BtnSaveVisibility");
                RaisePropertyChanged("IsEditSMS");
                RaisePropertyChanged("OrderOptionsVisibility");
                RaisePropertyChanged("BtnUndoVisibility");
                RaisePropertyChanged("isLocationSectionEnabled");
                RaisePropertyChanged("IsEnabled_CollectNotes");
            }
        }

        /// <summary>
        /// On a new record, ticking switches between NewRequest and ToOrder and resets the ETA,
        /// contact default, print flag and supplier to suit. On existing records it only stores the
        /// flag.
        /// </summary>
        public bool isChkOrdered
        {
            get { return _isChkOrdered; }
            set
            {
                _isChkOrdered = value;
                if (isNewRecord)
                {
                    if (value)
                    {
                        CurOrder.orderStatus = OrderStatus.ToOrder;
                        printOrderSheet = currentCategory.printOrderedSheet;
                        CurOrder.etaMaxDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
                        isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSOrder;
                        CurSupplierString = getSupplier();
                    }
                    else
                    {
                        CurOrder.orderStatus = OrderStatus.NewRequest;
                        CurOrder.etaMaxDate = null;
                        isTogContactPx = CalnetecMasterSettings.chemistProfile.SMSRequest;
                        printOrderSheet = false;
                    }
                }

                // Ticking clears hold. onHold does the reverse when set true. Setting either to
                // false does not touch the other, so the setters do not recurse.
                if (value)
                    onHold = false;

                RaisePropertyChanged("isChkOrdered");
                RaisePropertyChanged("OrderGridVisibility");
                RaisePropertyChanged("isDatePickerEnabled");
                RaisePropertyChanged("isTogContactPx");
                RaisePropertyChanged("ChkPrintOrderReceiptVisibility");
                RaisePropertyChanged("printOrderSheet");
                RaisePropertyChanged("togOnHoldEnabled");
                RaisePropertyChanged("onHold");
                RaisePropertyChanged("CurSupplierString");
            }
        }

        /// <summary>
        /// Passed by constructSMS to the edit check, deciding whether the generated text is offered
        /// for editing before sending.
        /// </summary>
        public bool IsEditSMS
        {
            get { return _IsEditSMS; }
            set
            {
                _IsEditSMS = value;
                RaisePropertyChanged("IsEditSMS");
            }
        }

        /// <summary>
        /// Skip-collect: a receipt goes straight to Collected and appends 'Automarked as collected'
        /// to the collect notes.
        /// </summary>
        public bool isChkFinalised
        {
            get { return _isChkFinalised; }
            set
            {
                _isChkFinalised = value;
                RaisePropertyChanged("isChkFinalised");
                RaisePropertyChanged("Vis_CollectNotes");
            }
        }

        public bool IsBackorder
        {
            get { return _isBackorder; }
            set
            {
                if (_isBackorder != value)
                {
                    _isBackorder = value;
                    RaisePropertyChanged("IsBackorder");
                }
            }
        }

        public bool printCollectSheet
        {
            get { return _isPrintCollectSheet; }
            set
            {
                _isPrintCollectSheet = value;
                RaisePropertyChanged("printCollectSheet");
            }
        }

        /// <summary>
        /// Switches onHoldVis, payBeforeNotifyVis, reorderVis, supplierRefVis and Vis_Schedule
        /// between 'editable' and 'only when set' modes, so each is raised here.
        /// </summary>
        public bool showAdvancedVis
        {
            get { return _showAdvancedVis; }
            set
            {
                _showAdvancedVis = value;
                RaisePropertyChanged("OrderOptionsVisibility");
                RaisePropertyChanged("showAdvancedVis");
                RaisePropertyChanged("onHoldVis");
                RaisePropertyChanged("payBeforeNotifyVis");
                RaisePropertyChanged("reorderVis");
                RaisePropertyChanged("supplierRefVis");
                RaisePropertyChanged("Vis_Schedule");
            }
        }

        /// <summary>
        /// Decides whether an insert or submit contacts the patient at all. contactPatient returns
        /// immediately when it is false.
        /// </summary>
        public bool isTogContactPx
        {
            get { return _isTogContactPx; }
            set
            {
                _isTogContactPx = value;
                RaisePropertyChanged("isTogContactPx");
                RaisePropertyChanged("Vis_EditSMSBeforeSending");
            }
        }
        /// <summary>
        /// Reads true whenever an amount is recorded, whatever the flag. Clearing it sets the
        /// amount back to 0 so the two cannot disagree.
        /// </summary>
        public bool isDepositPaid
        {
            get {
                if (CurOrder.amountPaid > 0)
                    return true;
                else
                    return _isDepositPaid; }
            set {
                if (value == false)
                    CurOrder.amountPaid = 0;
                _isDepositPaid = value;                
                RaisePropertyChanged("isDepositPaid"); 
                RaisePropertyChanged("paymentBoxVisibility");
            }
        }

        /// <summary>
        /// Setting hold on unticks ordered, which on a new record puts the status back to
        /// NewRequest and clears the ETA.
        /// </summary>
        public bool onHold
        {
            get { return _onHold; }
            set { _onHold = value;
                if (value)
                    isChkOrdered = false;
                RaisePropertyChanged("onHold");
                RaisePropertyChanged("isChkOrdered");
                RaisePropertyChanged("chkOrderedEnabled");
            }
        }

        /// <summary>
        /// Set by CreateSchedule for an unsaved order. InsertNewOrder opens the scheduler after the
        /// insert, and reorderVis hides reorder meanwhile.
        /// </summary>
        public bool scheduleAfterRequest
        {
            get { return _scheduleAfterRequest; }
            set { _scheduleAfterRequest = value;
                RaisePropertyChanged("scheduleAfterRequest");
                RaisePropertyChanged("Vis_ScheduleAlert");
                RaisePropertyChanged("reorderVis");
            }
        }

        /// <summary>
        /// Stored on CurOrder. The SMS-dependent visibilities are raised here because they read
        /// prefContact directly.
        /// </summary>
        public int PrefContact
        {
            get
            {
                return CurOrder.prefContact;
            }
            set
            {
                CurOrder.prefContact = value;
                RaisePropertyChanged("PrefContact");
                RaisePropertyChanged("Vis_EditSMSBeforeSending");
                RaisePropertyChanged("ManualSMSVisability");
            }
        }
        /// <summary>
        /// Acts only on a change. Marking fully paid clears the deposit flag and the amount, and
        /// refreshes the deposit and payment display properties.
        /// </summary>
        public bool isFullyPaid
        {
            get
            {
                return CurOrder.isFullyPaid;
            }
            set
            {
                if(CurOrder.isFullyPaid != value)
                {
                    CurOrder.isFullyPaid = value;
                    if(value)
                    {
                        isDepositPaid = false;
                        CurOrder.amountPaid = 0;
                    }
                    RaisePropertyChanged("isDepositSectionEnabled");
                    RaisePropertyChanged("isFullyPaid");
                    RaisePropertyChanged("isDepositPaid");
                    RaisePropertyChanged("amountPaid");
                    RaisePropertyChanged("paymentBoxVisibility");
                    RaisePropertyChanged("isPaidImageVis");
                }
            }
        }

        /// <summary>
        /// True only when the window was opened for a scheduled order. Read by InsertNewOrder to
        /// move that schedule on.
        /// </summary>
        private bool isScheduledRequest;

        /// <summary>
        /// Set by intialSetup for orders loaded as Overdue. SubmitOrder then sends the overdue
        /// update before the normal one.
        /// </summary>
        public bool wasOverdue
        {
            get { return _wasOverdue; }
            set
            {
                _wasOverdue = value;
                RaisePropertyChanged("wasOverdue");
            }
        }

        public bool printOrderSheet 
        {
            get { return _printOrderSheet; }
            set { _printOrderSheet = value;
                RaisePropertyChanged("printOrderSheet");
            }
        }

        public Visibility chkOrderedVis
        {
            get { return _chkOrderedVis; }
            set { _chkOrderedVis = value;
                RaisePropertyChanged("chkOrderedVis");
            }
        }

        /// <summary>
        /// True only during Undo's call to SubmitOrder, where it suppresses the SMS, patient
        /// contact and printing.
        /// </summary>
        public bool isUndo;

        /// <summary>
        /// First category whose ID matches the order's. Callers read its members directly, so
        /// CurOrder.categoryID must match a loaded category.
        /// </summary>
        public Category currentCategory
        {
            get
            {
                return CalnetecMasterSettings.categories.Where(cat => cat.categoryID.Equals(CurOrder.categoryID)).FirstOrDefault();
            }
        }

        private ISMSDispatcher _sMSDispatcher;
        /// <summary>
        /// Resolved from the service locator on first use unless a dispatcher has already been
        /// assigned through the setter.
        /// </summary>
        public ISMSDispatcher SMSDispatcher
        {
            get => _sMSDispatcher ??= AutofacServiceLocator.Instance.Resolve<ISMSDispatcher>();
            set => _sMSDispatcher = value;
        }
        #endregion
    }

}
