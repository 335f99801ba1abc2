/*
 * Holds one order as a set of bindable properties covering customer, item, payment, staff, date
 * and location details, plus status and SMS type values from the Models namespace. Each settable
 * property keeps a private backing field. Most setters store a new value and raise PropertyChanged
 * through the base class only when it differs from the stored one. Read-only properties such as
 * fullName, CollectionPaid, backorderText and the date strings compute their text from other
 * properties on each read and raise no notification of their own. The finalisedByName setter reads
 * orderStatus, so the order in which those two are assigned changes what gets stored.
 */
using System;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// Every notification here passes its property name as a literal string to
    /// RaisePropertyChanged. Renaming a property without changing its string leaves bound views
    /// listening for a name that is never raised. Instances are also usable wherever a
    /// Models.IOrderSMSModel is expected.
    /// </summary>
    public class OrderViewModel : ViewModelBase, SpecialOrders_Calnetec.Models.IOrderSMSModel
    {
        /// <summary>
        /// Backing fields start at their type defaults: zero for the ints and the decimal, false
        /// for the bools, null for the strings and nullable values, and the zero value for the
        /// enums.
        /// </summary>
        private int _orderID;
        private int _chemOrderID;
        private string _firstName;
        private string _lastName;
        private string _phone;
        private string _itemName;
        private int _itemQuantity;
        private string _plu;
        private string _modelNumber;
        private string _colour;
        private string _itemDetails;
        private string _itemSize;
        /// <summary>
        /// Only _supplier has an initialiser, so supplier reads as an empty string rather than null
        /// on a new instance.
        /// </summary>
        private string _supplier = "";
        private string _supplierRef;
        private string _orderComments;
        private decimal _amountPaid;
        private bool _isFullyPaid;
        private string _receiptNumber;
        private string _requestedByName;
        private string _orderedByName;
        private string _receivedByName;
        private string _finalisedByName;
        private string _overdueByName;
        private string _deletedByName;
        private string _editedByName;
        private int? _requestedBy;
        private int? _orderedBy;
        private int? _receivedBy;
        private int? _finalisedBy;
        private int? _overdueBy;
        private int? _deletedBy;
        private int? _editedBy;
        private int? _paidBy;
        private DateTime? _requestedDate;
        private DateTime? _orderedDate;
        private DateTime? _receivedDate;
        private DateTime? _finalisedDate;
        private DateTime? _deletedDate;
        private DateTime? _editedDate;
        private DateTime? _overdueDate;
        private DateTime? _paidDate;
        private DateTime? _etaMaxDate;
        private bool _isBackorder;
        private int _locationID;
        private string _locationName;
        private bool _reorder;
        private bool _payBeforeNotify;
        private int? _scheduleID;
        private int? _originalChemOrderID;
        private string _CollectNotes;
        private int _categoryID;
        private string _categoryName;
        private bool _isSpeedScan;
        private bool _isSelected;
        private bool _isPost;
        private int _prefContact;
        /// <summary>
        /// _orderStatus and _newOrderStatus are separate fields, and setting either property never
        /// changes the other.
        /// </summary>
        private Models.OrderStatus _orderStatus;
        private Models.SMSType _SMSType;
        private Models.OrderStatus _newOrderStatus;
        private string _scriptNumber;

        /// <summary>
        /// Besides notifying bindings, this value decides whether finalisedByName turns a null or
        /// empty assignment into "Skipped". Changing it later does not revisit a name already
        /// stored.
        /// </summary>
        public Models.OrderStatus orderStatus
        {
            get
            {
                return _orderStatus;
            }

            set
            {
                if (_orderStatus != value)
                {
                    _orderStatus = value;
                    RaisePropertyChanged("orderStatus");
                }
            }
        }
        /// <summary>
        /// Held independently of orderStatus. The "Skipped" rule in finalisedByName checks
        /// orderStatus, not this value.
        /// </summary>
        public Models.OrderStatus newOrderStatus
        {
            get
            {
                return _newOrderStatus;
            }

            set
            {
                if (_newOrderStatus != value)
                {
                    _newOrderStatus = value;
                    RaisePropertyChanged("newOrderStatus");
                }
            }
        }

        /// <summary>
        /// Enum comparison with != is by underlying value, so reassigning the current member raises
        /// nothing.
        /// </summary>
        public Models.SMSType SMSType
        {
            get
            {
                return _SMSType;
            }

            set
            {
                if (_SMSType != value)
                {
                    _SMSType = value;
                    RaisePropertyChanged("SMSType");
                }
            }
        }

        /// <summary>
        /// Returns "Fully Paid" whenever isFullyPaid is set, whatever amountPaid holds. Otherwise
        /// it gives amountPaid with two decimals in the current culture, e.g. 12.5 gives "12.50"
        /// and 0 gives "0.00". Setting isFullyPaid or amountPaid raises only their own names, not
        /// "CollectionPaid".
        /// </summary>
        public string CollectionPaid
        {
            get
            {
                if (isFullyPaid)
                {
                    return "Fully Paid";
                }

                return amountPaid.ToString("F2");
            }
        }

        /// <summary>
        /// Maps isFullyPaid alone to "Yes" or "No", so a partly paid order with a non-zero
        /// amountPaid still reads "No". It does not look at isSpeedScan.
        /// </summary>
        public string SpeedScanPaid
        {
            get
            {
                if (isFullyPaid)
                {
                    return "Yes";
                }

                return "No";
            }
        }

        /// <summary>
        /// The integer comparison makes reassigning the same ID a no-op with no event, so a view
        /// bound to orderID is not refreshed by a repeat assignment.
        /// </summary>
        public int orderID
        {
            get
            {
                return _orderID;
            }

            set
            {
                if (_orderID != value)
                {
                    _orderID = value;
                    RaisePropertyChanged("orderID");
                }
            }
        }

        /// <summary>
        /// Stored separately from orderID and from the nullable originalChemOrderID further down.
        /// No setter here updates another ID.
        /// </summary>
        public int chemOrderID
        {
            get
            {
                return _chemOrderID;
            }

            set
            {
                if (_chemOrderID != value)
                {
                    _chemOrderID = value;
                    RaisePropertyChanged("chemOrderID");
                }
            }
        }

        /// <summary>
        /// String != compares content, so assigning an equal string raises nothing. A change of
        /// case, such as "ann" to "Ann", does raise.
        /// </summary>
        public string firstName
        {
            get
            {
                return _firstName;
            }

            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged("firstName");
                }
            }
        }

        public string lastName
        {
            get
            {
                return _lastName;
            }

            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged("lastName");
                }
            }
        }
        /// <summary>
        /// Joins the two names with one space on each read, and null parts concatenate as empty. So
        /// firstName "A" with a null lastName gives "A ", and both null give a single space.
        /// Setting either name raises only that name, not "fullName".
        /// </summary>
        public string fullName
        {
            get
            {
                return firstName + " " + lastName;
            }
        }

        /// <summary>
        /// Stored exactly as assigned; no trimming or format check happens here.
        /// </summary>
        public string phone
        {
            get
            {
                return _phone;
            }

            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    RaisePropertyChanged("phone");
                }
            }
        }

        /// <summary>
        /// Raw integer behind prefContactEnum, and the only way to change that value.
        /// </summary>
        public int prefContact
        {
            get
            {
                return _prefContact;
            }

            set
            {
                if (_prefContact != value)
                {
                    _prefContact = value;
                    RaisePropertyChanged("prefContact");
                }
            }
        }

        /// <summary>
        /// Casts prefContact to Models.ContactPref with no range check. An integer that matches no
        /// declared member still yields an enum holding that number. There is no setter and no
        /// notification of its own; bindings see a new value only when they re-read it.
        /// </summary>
        public Models.ContactPref prefContactEnum
        {
            get
            {
                return (Models.ContactPref)prefContact;
            }


        }

        public string itemName
        {
            get
            {
                return _itemName;
            }

            set
            {
                if (_itemName != value)
                {
                    _itemName = value;
                    RaisePropertyChanged("itemName");
                }
            }
        }

        /// <summary>
        /// No range check, so zero and negative quantities are stored as given.
        /// </summary>
        public int itemQuantity
        {
            get
            {
                return _itemQuantity;
            }

            set
            {
                if (_itemQuantity != value)
                {
                    _itemQuantity = value;
                    RaisePropertyChanged("itemQuantity");
                }
            }
        }

        /// <summary>
        /// Kept as text, so leading zeros are preserved and no numeric parse happens here.
        /// </summary>
        public string plu
        {
            get
            {
                return _plu;
            }

            set
            {
                if (_plu != value)
                {
                    _plu = value;
                    RaisePropertyChanged("plu");
                }
            }
        }

        public string modelNumber
        {
            get
            {
                return _modelNumber;
            }

            set
            {
                if (_modelNumber != value)
                {
                    _modelNumber = value;
                    RaisePropertyChanged("modelNumber");
                }
            }
        }

        public string colour
        {
            get
            {
                return _colour;
            }

            set
            {
                if (_colour != value)
                {
                    _colour = value;
                    RaisePropertyChanged("colour");
                }
            }
        }

        public string itemDetails
        {
            get
            {
                return _itemDetails;
            }

            set
            {
                if (_itemDetails != value)
                {
                    _itemDetails = value;
                    RaisePropertyChanged("itemDetails");
                }
            }
        }

        /// <summary>
        /// Gives "YES" when isBackorder is true and an empty string, not null, otherwise. The
        /// isBackorder setter raises only "isBackorder", not this name.
        /// </summary>
        public string backorderText
        {
            get
            {
                if (isBackorder)
                {
                    return "YES";
                }
                else
                {
                    return "";
                }
            }
        }
        public string itemSize
        {
            get
            {
                return _itemSize;
            }

            set
            {
                if (_itemSize != value)
                {
                    _itemSize = value;
                    RaisePropertyChanged("itemSize");
                }
            }
        }

        /// <summary>
        /// Starts as an empty string, but the setter accepts null like any other. Callers cannot
        /// assume a non-null value after an assignment.
        /// </summary>
        public string supplier
        {
            get
            {
                return _supplier;
            }

            set
            {
                if (_supplier != value)
                {
                    _supplier = value;
                    RaisePropertyChanged("supplier");
                }
            }
        }

        public string supplierRef
        {
            get
            {
                return _supplierRef;
            }

            set
            {
                if (_supplierRef != value)
                {
                    _supplierRef = value;
                    RaisePropertyChanged("supplierRef");
                }
            }
        }

        public string orderComments
        {
            get
            {
                return _orderComments;
            }

            set
            {
                if (_orderComments != value)
                {
                    _orderComments = value;
                    RaisePropertyChanged("orderComments");
                }
            }
        }

        /// <summary>
        /// Decimal equality ignores trailing zeros, so changing 5.0 to 5.00 counts as no change and
        /// raises nothing. No range check stops negative amounts.
        /// </summary>
        public decimal amountPaid
        {
            get
            {
                return _amountPaid;
            }

            set
            {
                if (_amountPaid != value)
                {
                    _amountPaid = value;
                    RaisePropertyChanged("amountPaid");
                }
            }
        }

        /// <summary>
        /// Independent of amountPaid: setting it true leaves the stored amount untouched, and
        /// CollectionPaid then shows "Fully Paid" in place of that amount.
        /// </summary>
        public bool isFullyPaid
        {
            get
            {
                return _isFullyPaid;
            }

            set
            {
                if (_isFullyPaid != value)
                {
                    _isFullyPaid = value;
                    RaisePropertyChanged("isFullyPaid");
                }
            }
        }



        public bool isPost
        {
            get
            {
                return _isPost;
            }
            set
            {
                if (_isPost != value)
                {
                    _isPost = value;
                    RaisePropertyChanged("isPost");
                }
            }
        }

        public bool payBeforeNotify
        {
            get
            {
                return _payBeforeNotify;
            }

            set
            {
                if (_payBeforeNotify != value)
                {
                    _payBeforeNotify = value;
                    RaisePropertyChanged("payBeforeNotify");
                }
            }
        }

        public bool isSelected
        {
            get
            {
                return _isSelected;
            }

            set
            {
                if (_isSelected != value)
                {
                    _isSelected = value;
                    RaisePropertyChanged("isSelected");
                }
            }
        }

        /// <summary>
        /// Held as text, with no link in this class to amountPaid, paidBy or isFullyPaid.
        /// </summary>
        public string receiptNumber
        {
            get
            {
                return _receiptNumber;
            }

            set
            {
                if (_receiptNumber != value)
                {
                    _receiptNumber = value;
                    RaisePropertyChanged("receiptNumber");
                }
            }
        }

        /// <summary>
        /// Each ...ByName string sits beside a nullable ...By ID further down. The two are set
        /// separately, and this class never keeps a name and its ID in step.
        /// </summary>
        public string requestedByName
        {
            get
            {
                return _requestedByName;
            }

            set
            {
                if (_requestedByName != value)
                {
                    _requestedByName = value;
                    RaisePropertyChanged("requestedByName");
                }
            }
        }

        public string orderedByName
        {
            get
            {
                return _orderedByName;
            }

            set
            {
                if (_orderedByName != value)
                {
                    _orderedByName = value;
                    RaisePropertyChanged("orderedByName");
                }
            }
        }

        public string receivedByName
        {
            get
            {
                return _receivedByName;
            }

            set
            {
                if (_receivedByName != value)
                {
                    _receivedByName = value;
                    RaisePropertyChanged("receivedByName");
                }
            }
        }

        public string finalisedByName
        {
            get
            {
                return _finalisedByName;
            }

            // Unlike most setters, this one has no equality guard, so every assignment raises
            // "finalisedByName", even with an unchanged value.
            set
            {
                // The substitution applies only if orderStatus is already Collected when the name
                // is assigned. With that status, assigning "" or null stores "Skipped"; with any
                // other status, the value is stored as given. A null stored before the status
                // becomes Collected stays null.
                if (orderStatus == Models.OrderStatus.Collected && String.IsNullOrEmpty(value))
                {
                    value = "Skipped";
                }

                _finalisedByName = value;
                RaisePropertyChanged("finalisedByName");
            }
        }

        public string overdueByName
        {
            get
            {
                return _overdueByName;
            }

            set
            {
                if (_overdueByName != value)
                {
                    _overdueByName = value;
                    RaisePropertyChanged("overdueByName");
                }
            }
        }

        public string deletedByName
        {
            get
            {
                return _deletedByName;
            }

            set
            {
                if (_deletedByName != value)
                {
                    _deletedByName = value;
                    RaisePropertyChanged("deletedByName");
                }
            }
        }

        public string editedByName
        {
            get
            {
                return _editedByName;
            }

            set
            {
                if (_editedByName != value)
                {
                    _editedByName = value;
                    RaisePropertyChanged("editedByName");
                }
            }
        }

        /// <summary>
        /// The nullable comparison is lifted. Null to null counts as equal and raises nothing,
        /// while null to 7 or 7 to null differs and raises.
        /// </summary>
        public int? requestedBy
        {
            get
            {
                return _requestedBy;
            }

            set
            {
                if (_requestedBy != value)
                {
                    _requestedBy = value;
                    RaisePropertyChanged("requestedBy");
                }
            }
        }

        public int? orderedBy
        {
            get
            {
                return _orderedBy;
            }

            set
            {
                if (_orderedBy != value)
                {
                    _orderedBy = value;
                    RaisePropertyChanged("orderedBy");
                }
            }
        }

        public int? receivedBy
        {
            get
            {
                return _receivedBy;
            }

            set
            {
                if (_receivedBy != value)
                {
                    _receivedBy = value;
                    RaisePropertyChanged("receivedBy");
                }
            }
        }

        /// <summary>
        /// Unlike finalisedByName, this ID setter has no "Skipped" rule, so a null ID is stored as
        /// null for any status.
        /// </summary>
        public int? finalisedBy
        {
            get
            {
                return _finalisedBy;
            }

            set
            {
                if (_finalisedBy != value)
                {
                    _finalisedBy = value;
                    RaisePropertyChanged("finalisedBy");
                }
            }
        }

        public int? overdueBy
        {
            get
            {
                return _overdueBy;
            }

            set
            {
                if (_overdueBy != value)
                {
                    _overdueBy = value;
                    RaisePropertyChanged("overdueBy");
                }
            }
        }

        public int? deletedBy
        {
            get
            {
                return _deletedBy;
            }

            set
            {
                if (_deletedBy != value)
                {
                    _deletedBy = value;
                    RaisePropertyChanged("deletedBy");
                }
            }
        }

        public int? editedBy
        {
            get
            {
                return _editedBy;
            }

            set
            {
                if (_editedBy != value)
                {
                    _editedBy = value;
                    RaisePropertyChanged("editedBy");
                }
            }
        }

        /// <summary>
        /// There is no paidByName counterpart; payment keeps only this ID and paidDate.
        /// </summary>
        public int? paidBy
        {
            get
            {
                return _paidBy;
            }

            set
            {
                if (_paidBy != value)
                {
                    _paidBy = value;
                    RaisePropertyChanged("paidBy");
                }
            }
        }

        /// <summary>
        /// The DateTime? comparison is lifted and compares ticks only. Two values at the same clock
        /// time but with different DateTimeKind count as equal and raise nothing.
        /// </summary>
        public DateTime? requestedDate
        {
            get
            {
                return _requestedDate;
            }

            set
            {
                if (_requestedDate != value)
                {
                    _requestedDate = value;
                    RaisePropertyChanged("requestedDate");
                }
            }
        }

        public DateTime? orderedDate
        {
            get
            {
                return _orderedDate;
            }

            set
            {
                if (_orderedDate != value)
                {
                    _orderedDate = value;
                    RaisePropertyChanged("orderedDate");
                }
            }
        }

        public DateTime? receivedDate
        {
            get
            {
                return _receivedDate;
            }

            set
            {
                if (_receivedDate != value)
                {
                    _receivedDate = value;
                    RaisePropertyChanged("receivedDate");
                }
            }
        }

        public DateTime? finalisedDate
        {
            get
            {
                return _finalisedDate;
            }

            set
            {
                if (_finalisedDate != value)
                {
                    _finalisedDate = value;
                    RaisePropertyChanged("finalisedDate");
                }
            }
        }

        public DateTime? deletedDate
        {
            get
            {
                return _deletedDate;
            }

            set
            {
                if (_deletedDate != value)
                {
                    _deletedDate = value;
                    RaisePropertyChanged("deletedDate");
                }
            }
        }

        public DateTime? editedDate
        {
            get
            {
                return _editedDate;
            }

            set
            {
                if (_editedDate != value)
                {
                    _editedDate = value;
                    RaisePropertyChanged("editedDate");
                }
            }
        }

        public DateTime? overdueDate
        {
            get
            {
                return _overdueDate;
            }

            set
            {
                if (_overdueDate != value)
                {
                    _overdueDate = value;
                    RaisePropertyChanged("overdueDate");
                }
            }
        }

        public DateTime? paidDate
        {
            get
            {
                return _paidDate;
            }

            set
            {
                if (_paidDate != value)
                {
                    _paidDate = value;
                    RaisePropertyChanged("paidDate");
                }
            }
        }

        public string scriptNumber
        {
            get
            {
                return _scriptNumber;
            }

            set
            {
                if (_scriptNumber != value)
                {
                    _scriptNumber = value;
                    RaisePropertyChanged("scriptNumber");
                }
            }
        }


        #region Custom Properties

        /// <summary>
        /// The ?. operator returns null when the date is null, skipping ToMySQLString; otherwise
        /// the text is whatever that extension produces. The date strings raise no notification, so
        /// a view reflects a new date only when it re-reads them.
        /// </summary>
        public string requestedDateString
        {
            get
            {
                return requestedDate?.ToMySQLString();
            }
        }

        public string orderedDateString
        {
            get
            {
                return orderedDate?.ToMySQLString();
            }
        }

        public string receivedDateString
        {
            get
            {
                return receivedDate?.ToMySQLString();
            }
        }

        public string finalisedDateString
        {
            get
            {
                return finalisedDate?.ToMySQLString();
            }
        }

        public string deletedDateString
        {
            get
            {
                return deletedDate?.ToMySQLString();
            }
        }

        public string editedDateString
        {
            get
            {
                return editedDate?.ToMySQLString();
            }
        }

        public string overdueDateString
        {
            get
            {
                return overdueDate?.ToMySQLString();
            }
        }

        public string paidDateString
        {
            get
            {
                return paidDate?.ToMySQLString();
            }
        }

        /// <summary>
        /// Counts whole days from receivedDate to midnight today, truncated. For example, a date
        /// received three days ago at 15:00 gives a span of 2 days 9 hours, so the result is 2. A
        /// null date gives 0, and a future date gives a negative number. Subtraction ignores
        /// DateTimeKind, so a UTC receivedDate is treated as if it were local.
        /// </summary>
        public int daysInStock
        {
            get
            {
                return (receivedDate.HasValue) ? (DateTime.Today - receivedDate.Value).Days : 0;
            }
        }

        #endregion

        public DateTime? etaMaxDate
        {
            get
            {
                return _etaMaxDate;
            }

            set
            {
                if (_etaMaxDate != value)
                {
                    _etaMaxDate = value;
                    RaisePropertyChanged("etaMaxDate");
                }
            }
        }
        #region Custom Properties
        /// <summary>
        /// Follows the same null rule as the date strings above: no etaMaxDate gives null text.
        /// </summary>
        public string etaMaxDateString
        {
            get
            {
                return etaMaxDate?.ToMySQLString();
            }
        }
        #endregion

        /// <summary>
        /// backorderText reads this flag, but this setter raises only "isBackorder".
        /// </summary>
        public bool isBackorder
        {
            get
            {
                return _isBackorder;
            }

            set
            {
                if (_isBackorder != value)
                {
                    _isBackorder = value;
                    RaisePropertyChanged("isBackorder");
                }
            }
        }
        /// <summary>
        /// locationID and locationName are stored independently; setting one never looks up or
        /// clears the other.
        /// </summary>
        public int locationID
        {
            get
            {
                return _locationID;
            }

            set
            {
                if (_locationID != value)
                {
                    _locationID = value;
                    RaisePropertyChanged("locationID");
                }
            }
        }

        public string locationName
        {
            get
            {
                return _locationName;
            }

            set
            {
                if (_locationName != value)
                {
                    _locationName = value;
                    RaisePropertyChanged("locationName");
                }
            }
        }

        public bool reorder
        {
            get
            {
                return _reorder;
            }

            set
            {
                if (_reorder != value)
                {
                    _reorder = value;
                    RaisePropertyChanged("reorder");
                }
            }
        }

        /// <summary>
        /// As with location, categoryID and categoryName are set separately and never derived from
        /// each other here.
        /// </summary>
        public int categoryID
        {
            get
            {
                return _categoryID;
            }

            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    RaisePropertyChanged("categoryID");
                }
            }
        }

        public string categoryName
        {
            get
            {
                return _categoryName;
            }

            set
            {
                if (_categoryName != value)
                {
                    _categoryName = value;
                    RaisePropertyChanged("categoryName");
                }
            }
        }


        /// <summary>
        /// SpeedScanPaid does not read this flag; it depends on isFullyPaid only.
        /// </summary>
        public bool isSpeedScan
        {
            get
            {
                return _isSpeedScan;
            }

            set
            {
                if (_isSpeedScan != value)
                {
                    _isSpeedScan = value;
                    RaisePropertyChanged("isSpeedScan");
                }
            }
        }

        /// <summary>
        /// Nullable, so null and 0 are distinct values, and switching between them raises a change.
        /// </summary>
        public int? scheduleID
        {
            get
            {
                return _scheduleID;
            }

            set
            {
                if (_scheduleID != value)
                {
                    _scheduleID = value;
                    RaisePropertyChanged("scheduleID");
                }
            }
        }

        public int? originalChemOrderID
        {
            get
            {
                return _originalChemOrderID;
            }

            set
            {
                if (_originalChemOrderID != value)
                {
                    _originalChemOrderID = value;
                    RaisePropertyChanged("originalChemOrderID");
                }
            }
        }
        /// <summary>
        /// Like finalisedByName, this setter has no equality guard, so every assignment, even of
        /// the same text, raises "CollectNotes".
        /// </summary>
        public string CollectNotes
        {
            get
            {
                return _CollectNotes;
            }

            set
            {
                _CollectNotes = value;
                RaisePropertyChanged("CollectNotes");
            }
        }
        /// <summary>
        /// Does nothing, so a new instance holds only field defaults plus the empty supplier.
        /// Callers set the properties they need afterwards, and each assignment that differs from a
        /// default raises its notification.
        /// </summary>
        public OrderViewModel()
        {

        }
    }
}
