/*
 * Holds one waiting-list order as a bindable row: customer and item details, contact preference,
 * list position, and the staff and time of allocation, removal, reminder and collection. Every
 * settable property except orderContacted raises its own change notification. Each nullable date
 * property also raises a notification for its formatted string form, so bindings to either refresh
 * together. Read-only members derive display values from the stored ones, and four members return
 * fixed values (0, false, null, null) instead of stored data.
 */
using CommunityToolkit.Mvvm.Input;
using RestSharp.Extensions;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Windows;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class WaitingListOrderViewModel : ViewModelBase, IOrderSMSModel
    {
        #region UI Public Properties
        /// <summary>
        /// Row-level UI flags for selection and for the outcome of re-add and contact actions; none
        /// of them is derived from the order data.
        /// </summary>
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; } set { _IsSelected = value; RaisePropertyChanged(nameof(IsSelected)); } 
        }
        private bool _ReAddSuccess;
        public bool ReAddSuccess
        {
            get { return _ReAddSuccess; } set { _ReAddSuccess = value; RaisePropertyChanged(nameof(ReAddSuccess)); }
        }
        private bool _ContactSuccess;
        public bool ContactSuccess
        {
            get { return _ContactSuccess; } set { _ContactSuccess = value; RaisePropertyChanged(nameof(ContactSuccess)); }
        }
        /// <summary>
        /// batchOrderID and orderBatchID are separate fields that are set independently; only
        /// batchOrderID drives datePickVisibility.
        /// </summary>
        private int _batchOrderID;
        public int batchOrderID
        {
            get
            {
                return _batchOrderID;
            }
            set
            {
                _batchOrderID = value;
                RaisePropertyChanged(nameof(batchOrderID));
            }
        }
        private string _firstName;
        public string firstName
        {
            get
            {
                return _firstName;
            }
            set
            {
                _firstName = value;
                RaisePropertyChanged(nameof(firstName));
            }
        }
        private string _lastName;
        public string lastName
        {
            get
            {
                return _lastName;
            }
            set
            {
                _lastName = value;
                RaisePropertyChanged(nameof(lastName));
            }
        }
     
        private string _itemName;
        public string itemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                _itemName = value;
                RaisePropertyChanged(nameof(itemName));
            }
        }
       

        private string _phone;
        public string phone
        {
            get
            {
                return _phone;
            }
            set
            {
                _phone = value;
                RaisePropertyChanged(nameof(phone));
            }
        }
        /// <summary>
        /// A plain auto-property with no notification, so OrderContactedDate and OrderContactedTime
        /// are read again only when something else refreshes them.
        /// </summary>
        public string orderContacted { get; set; }
        public string OrderContactedDate
        {
            get { 
                // Null or empty text gives an empty string; any other text goes through
                // DateTime.Parse, which throws FormatException if the text is not a recognisable
                // date.
                if(String.IsNullOrEmpty(orderContacted) == false)
                {
                    return Utility.convertDateToShortDate(DateTime.Parse(orderContacted));
                }
                else
                {
                    return "";
                }
            }
        }

        public string OrderContactedTime
        {
            get
            {
                // Uses the same parse as OrderContactedDate but formats the result as a time of
                // day.
                if (String.IsNullOrEmpty(orderContacted) == false)
                {
                    return Utility.convertDateToTime(DateTime.Parse(orderContacted));
                }
                else
                {
                    return "";
                }
            }
        }

        /// <summary>
        /// Stored as a plain integer; nothing here maps it to a name, and contactType is kept
        /// separately.
        /// </summary>
        private int _contactPrefID;
        public int contactPrefID
        {
            get
            {
                return _contactPrefID;
            }
            set
            {
                _contactPrefID = value;
                RaisePropertyChanged(nameof(contactPrefID));
            }
        }
        /// <summary>
        /// Nullable, so an order without a position on the list holds null rather than 0.
        /// </summary>
        private int? _listOrder;
        public int? listOrder 
        { 
            get
            {
                return _listOrder;
            }
            set
            {
                _listOrder = value;
                RaisePropertyChanged(nameof(listOrder));
            }
        }

       
        private int _itemQuantity;
        public int itemQuantity
        {
            get
            {
                return _itemQuantity;
            }
            set
            {
                _itemQuantity = value;
                RaisePropertyChanged(nameof(itemQuantity));
            }
        }
        private int _orderBatchID;
        public int orderBatchID
        {
            get
            {
                return _orderBatchID;
            }
            set
            {
                _orderBatchID = value;
                RaisePropertyChanged(nameof(orderBatchID));
            }
        }
        private int? _allocatedBy;
        public int? allocatedBy
        {
            get
            {
                return _allocatedBy;
            }
            set
            {
                _allocatedBy = value;
                RaisePropertyChanged(nameof(allocatedBy));
            }
        }
        private string _allocatedByName;
        public string allocatedByName
        {
            get
            {
                return _allocatedByName;
            }
            set
            {
                _allocatedByName = value;
                RaisePropertyChanged(nameof(allocatedByName));
            }
        }
        /// <summary>
        /// Allocation is recorded as a staff id, a staff name and a time; isAllocated is stored
        /// separately and is not derived from any of these.
        /// </summary>
        private DateTime? _allocatedDateTime;
        public DateTime? allocatedDateTime
        {
            get
            {
                return _allocatedDateTime;
            }
            set
            {
                _allocatedDateTime = value;
                RaisePropertyChanged(nameof(allocatedDateTime));
                // The formatted string is notified together with the date because it has no setter
                // of its own.
                RaisePropertyChanged(nameof(allocatedDateTimeString));
            }
        }

        /// <summary>
        /// Formatted by the ToMySQLString extension on the nullable date.
        /// </summary>
        public string allocatedDateTimeString
        {
            get
            {
                return allocatedDateTime.ToMySQLString();
            }
        }

        private DateTime? _removedDateTime;
        public DateTime? removedDateTime
        {
            get
            {
                return _removedDateTime;
            }
            set
            {
                _removedDateTime = value;
                RaisePropertyChanged(nameof(removedDateTime));
                // Follows the same pairing as allocatedDateTime: the string form is notified with
                // the date.
                RaisePropertyChanged(nameof(removedDateTimeString));
            }
        }
        private int? _removedBy;
        public int? removedBy
        {
            get
            {
                return _removedBy;
            }
            set
            {
                _removedBy = value;
                RaisePropertyChanged(nameof(removedBy));
            }
        }
        private string _removedByName;
        public string removedByName
        {
            get
            {
                return _removedByName;
            }
            set
            {
                _removedByName = value;
                RaisePropertyChanged(nameof(removedByName));
            }
        }
        public string removedDateTimeString
        {
            get
            {
                return removedDateTime.ToMySQLString();
            }
        }

        private DateTime? _reminderSentDateTime;
        public DateTime? reminderSentDateTime
        {
            get
            {
                return _reminderSentDateTime;
            }
            set
            {
                _reminderSentDateTime = value;
                RaisePropertyChanged(nameof(reminderSentDateTime));
                RaisePropertyChanged(nameof(reminderSentDateTimeString));
            }
        }
        /// <summary>
        /// Stored independently of reminderSentDateTime; setting one does not change the other.
        /// </summary>
        private bool _isReminderSent;
        public bool isReminderSent
        {
            get
            {
                return _isReminderSent;
            }
            set
            {
                _isReminderSent = value;
                RaisePropertyChanged(nameof(isReminderSent));
            }
        }
        public string reminderSentDateTimeString
        {
            get
            {
                return reminderSentDateTime.ToMySQLString();
            }
        }
        private int? _collectedBy;
        public int? collectedBy
        {
            get
            {
                return _collectedBy;
            }
            set
            {
                _collectedBy = value;
                RaisePropertyChanged(nameof(collectedBy));
            }
        }
        private string _collectedByName;
        public string collectedByName
        {
            get
            {
                return _collectedByName;
            }
            set
            {
                _collectedByName = value;
                RaisePropertyChanged(nameof(collectedByName));
            }
        }
        private DateTime? _collectedDateTime;
        public DateTime? collectedDateTime
        {
            get
            {
                return _collectedDateTime;
            }
            set
            {
                _collectedDateTime = value;
                RaisePropertyChanged(nameof(collectedDateTime));
                // Collection follows the same pattern of id, name and notified string as
                // allocation and removal.
                RaisePropertyChanged(nameof(collectedDateTimeString));
            }
        }
        public string collectedDateTimeString
        {
            get
            {
                return collectedDateTime.ToMySQLString();
            }
        }
        private DateTime? _orderCreated;
        public DateTime? orderCreated
        {
            get { return _orderCreated; }
            // orderCreatedString is notified here for the same reason as the other date strings.
            set { _orderCreated = value; RaisePropertyChanged(nameof(orderCreated)); RaisePropertyChanged(nameof(orderCreatedString)); }
        }
        public string orderCreatedString
        {
            get
            {
                return orderCreated.ToMySQLString();
            }
        }
        private string _contactType;
        public string contactType
        {
            get { return _contactType; }
            set { _contactType = value;
                RaisePropertyChanged(nameof(contactType));
            }
        }
        private bool _isAllocated;
        public bool isAllocated
        {
            get { return _isAllocated; }
            set { _isAllocated = value;
                RaisePropertyChanged(nameof(isAllocated));
            }
        }
        /// <summary>
        /// staffName and staffID are stored apart from allocatedBy, removedBy and collectedBy, and
        /// neither pair is filled from the other.
        /// </summary>
        private string _staffName;
        public string staffName
        {
            get
            {
                return _staffName;
            }
            set
            {
                _staffName = value;
                RaisePropertyChanged(nameof(staffName));
            }
        }
        private bool _priorityPx;
        public bool priorityPx {
            get {
                return _priorityPx;
            }
            set
            {
                _priorityPx = value;
                RaisePropertyChanged(nameof(priorityPx));
            }
        }
        private int? _staffID;
        public int? staffID
        {
            get
            {
                return _staffID;
            }
            set
            {
                _staffID = value;
                RaisePropertyChanged(nameof(staffID));
            }
        }
        private string _comment;
        public string comment
        {
            get
            {
                return _comment;
            }
            set
            {
                _comment = value;
                RaisePropertyChanged(nameof(comment));
            }
        }
        /// <summary>
        /// A plain stored flag; no other member of this row reads it.
        /// </summary>
        private bool _isRepeat;

        public bool isRepeat
        {
            get { return _isRepeat; }
            set
            {
                _isRepeat = value;
                RaisePropertyChanged(nameof(isRepeat));
            }
        }
        /// <summary>
        /// Fixed values with no backing field: the chemist order number is always 0 and the row is
        /// never a backorder.
        /// </summary>
        public int chemOrderID {  get { return 0; } }
        public bool isBackorder { get { return false; } }
        /// <summary>
        /// Returns the single character "b" when priorityPx is set and an empty string otherwise;
        /// priorityPx's setter does not notify this property.
        /// </summary>
        public string priorityPxTick
        {
            get
            {
                if (priorityPx)
                {
                    return "b";
                }
                return "";
            }
        }

        /// <summary>
        /// Collapsed for a null or empty comment; comment's setter does not raise a notification
        /// for this property.
        /// </summary>
        public Visibility showComment
        {
            get
            {
                if (string.IsNullOrEmpty(comment))
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }

        }

        /// <summary>
        /// Collapsed while batchOrderID is 0 and visible for any other value, negatives included;
        /// batchOrderID's setter does not notify this property.
        /// </summary>
        public Visibility datePickVisibility {
            get {
                if(batchOrderID == 0)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        
        }

        /// <summary>
        /// Always null, so any code that sorts or filters on these dates sees no value for
        /// waiting-list rows.
        /// </summary>
        public DateTime? etaMaxDate {  get { return null; } }
        public DateTime? receivedDate {  get { return null; } }
        #endregion
    }
}
