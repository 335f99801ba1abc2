/*
 * Holds one recurring order schedule for binding: customer contact details, the ordered item, its
 * category, the schedule type and frequency, and who scheduled or deactivated it and when. Most
 * setters store a value only when it differs from the current one and then call
 * RaisePropertyChanged, inherited from ViewModelBase, so bound controls refresh. Read-only
 * properties such as fullName, userDisplay, dayOfWeek, categoryName, Text_OrderLimit and the date
 * strings are recomputed on each read and raise no notification of their own. Setting ScheduleType
 * overwrites Frequency with a default, so when filling the model from stored data, assign
 * ScheduleType before Frequency.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System;
using System.Linq;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class ScheduleViewModel : ViewModelBase
    {
        /// <summary>
        /// The setter does nothing when the same type is assigned again. A real change discards the
        /// current Frequency and replaces it with a default. For example, to load an OnDayX
        /// schedule with frequency 3, set ScheduleType to OnDayX, which makes Frequency 1, and then
        /// set Frequency to 3. Reversing that order would leave Frequency at 1.
        /// </summary>
        public ScheduleTypes ScheduleType 
        { 
            get => _ScheduleType;
            set
            {
                if (_ScheduleType != value)
                {
                    _ScheduleType = value;

                    //manually update frequency to the available defaults.
                    switch (value)
                    {
                        // 28 is also the initial value of _Frequency. Any ScheduleTypes value not
                        // listed in this switch leaves Frequency as it was.
                        case ScheduleTypes.EveryXDays:
                            Frequency = 28;
                            break;
                        case ScheduleTypes.OnDayX:
                            // DayOfWeek numbers Sunday as 0, so Monday casts to 1. For this type,
                            // Frequency therefore holds a DayOfWeek number.
                            Frequency = (int)DayOfWeek.Monday;
                            break;
                        case ScheduleTypes.OnDayTypeX:
                            Frequency = 4;
                            break;
                    }

                    //notify the UI the model has updated.
                    RaisePropertyChanged(nameof(ScheduleType));
                    // The Frequency setter raises its own notification only when the value
                    // actually changes. This call also refreshes bindings when the default equals
                    // the old frequency, or when the new type has no default in the switch.
                    RaisePropertyChanged(nameof(Frequency));
                }
            }
        }

        /// <summary>
        /// A plain auto-property with no change notification, unlike the properties around it, so
        /// bound controls do not see new assignments.
        /// </summary>
        public DateTime? calculatedScheduleDate { get; set; }

        /// <summary>
        /// Retrieves a textual description of the current users schedule. Used in end user confirmation prompts. 
        /// </summary>
        public string userDisplay
        {
            // Computed on every read and not notified when ScheduleType, startDate or Frequency
            // change. It needs startDate to have a value, because calling .Value on a null
            // startDate throws InvalidOperationException.
            get
            {
                return SpecialOrders_Calnetec.Classes.ScheduleCalculator.GetUserDisplay(ScheduleType, startDate.Value, Frequency);
            }
        }

        /// <summary>
        /// Starts at the enum's zero value, and the switch in ScheduleType runs only on a change.
        /// The initial Frequency of 28 is therefore set by the field initializer, not by the
        /// switch.
        /// </summary>
        ScheduleTypes _ScheduleType;
        int? _scheduleID;
        public int? scheduleID
        {
            get { return _scheduleID; }
            set
            {
                if (_scheduleID != value)
                {
                    _scheduleID = value;
                    RaisePropertyChanged(nameof(scheduleID));
                }
            }
        }

        int? _originalChemOrderID;
        public int? originalChemOrderID
        {
            get { return _originalChemOrderID; }
            set
            {
                if (_originalChemOrderID != value)
                {
                    _originalChemOrderID = value;
                    RaisePropertyChanged(nameof(originalChemOrderID));
                }
            }
        }

        string _firstName;
        public string firstName
        {
            get { return _firstName; }
            set
            {
                if (_firstName != value)
                {
                    _firstName = value;
                    RaisePropertyChanged(nameof(firstName));
                }
            }
        }

        string _lastName;
        public string lastName
        {
            get { return _lastName; }
            set
            {
                if (_lastName != value)
                {
                    _lastName = value;
                    RaisePropertyChanged(nameof(lastName));
                }
            }
        }

        /// <summary>
        /// C# concatenation treats null as an empty string, so a null firstName with lastName "Lee"
        /// gives " Lee", and both null gives a single space. Bindings are not refreshed when either
        /// name changes.
        /// </summary>
        public string fullName
        {
            get { return firstName + " " + lastName; }
        }

        string _phone;
        public string phone
        {
            get { return _phone; }
            set
            {
                if (_phone != value)
                {
                    _phone = value;
                    RaisePropertyChanged(nameof(phone));
                }
            }
        }

        /// <summary>
        /// Stored as a plain int and exposed as ContactPref through prefContactEnum.
        /// </summary>
        int _prefContact;
        public int prefContact
        {
            get { return _prefContact; }
            set
            {
                if (_prefContact != value)
                {
                    _prefContact = value;
                    RaisePropertyChanged(nameof(prefContact));
                }
            }
        }

        /// <summary>
        /// Ranges from 0 for Sunday to 6 for Saturday. It throws when startDate is null and is not
        /// notified when startDate changes.
        /// </summary>
        public int dayOfWeek
        {
            get { return (int)startDate.Value.DayOfWeek; }
        }

 

        public ContactPref prefContactEnum
        {
            // The cast does no range check: an int with no matching ContactPref member becomes an
            // unnamed enum value instead of raising an error.
            get { return (ContactPref)prefContact; }
        }

        string _itemName;
        public string itemName
        {
            get { return _itemName; }
            set
            {
                if (_itemName != value)
                {
                    _itemName = value;
                    RaisePropertyChanged(nameof(itemName));
                }
            }
        }
 
        int _itemQuantity;
        public int itemQuantity
        {
            get { return _itemQuantity; }
            set
            {
                if (_itemQuantity != value)
                {
                    _itemQuantity = value;
                    RaisePropertyChanged(nameof(itemQuantity));
                }
            }
        }

        string _plu;
        public string plu
        {
            get { return _plu; }
            set
            {
                if (_plu != value)
                {
                    _plu = value;
                    RaisePropertyChanged(nameof(plu));
                }
            }
        }

        string _modelNumber;
        public string modelNumber
        {
            get { return _modelNumber; }
            set
            {
                if (_modelNumber != value)
                {
                    _modelNumber = value;
                    RaisePropertyChanged(nameof(modelNumber));
                }
            }
        }

        string _colour;
        public string colour
        {
            get { return _colour; }
            set
            {
                if (_colour != value)
                {
                    _colour = value;
                    RaisePropertyChanged(nameof(colour));
                }
            }
        }

        string _itemDetails;
        public string itemDetails
        {
            get { return _itemDetails; }
            set
            {
                if (_itemDetails != value)
                {
                    _itemDetails = value;
                    RaisePropertyChanged(nameof(itemDetails));
                }
            }
        }

        string _itemSize;
        public string itemSize
        {
            get { return _itemSize; }
            set
            {
                if (_itemSize != value)
                {
                    _itemSize = value;
                    RaisePropertyChanged(nameof(itemSize));
                }
            }
        }

        string _supplier;
        public string supplier
        {
            get { return _supplier; }
            set
            {
                if (_supplier != value)
                {
                    _supplier = value;
                    RaisePropertyChanged(nameof(supplier));
                }
            }
        }

        bool _isPost;
        public bool isPost
        {
            get { return _isPost; }
            set
            {
                if (_isPost != value)
                {
                    _isPost = value;
                    RaisePropertyChanged(nameof(isPost));
                }
            }
        }

        string _scheduledByName;
        public string scheduledByName
        {
            get { return _scheduledByName; }
            set
            {
                if (_scheduledByName != value)
                {
                    _scheduledByName = value;
                    RaisePropertyChanged(nameof(scheduledByName));
                }
            }
        }

        string _deactivatedByName;
        public string deactivatedByName
        {
            get { return _deactivatedByName; }
            set
            {
                if (_deactivatedByName != value)
                {
                    _deactivatedByName = value;
                    RaisePropertyChanged(nameof(deactivatedByName));
                }
            }
        }

        int? _scheduledBy;
        public int? scheduledBy
        {
            get { return _scheduledBy; }
            set
            {
                if (_scheduledBy != value)
                {
                    _scheduledBy = value;
                    RaisePropertyChanged(nameof(scheduledBy));
                }
            }
        }

        /// <summary>
        /// Defaults to the moment the view model is constructed, as do nextScheduleDate and
        /// startDate.
        /// </summary>
        DateTime? _scheduledDate = DateTime.Now;
        public DateTime? scheduledDate
        {
            get { return _scheduledDate; }
            set
            {
                if (_scheduledDate != value)
                {
                    _scheduledDate = value;
                    RaisePropertyChanged(nameof(scheduledDate));
                }
            }
        }

        /// <summary>
        /// Returns the MYSQL formatted DateTime string of the scheduledDate
        /// </summary>
        public string scheduledDateString 
        {  
            get 
            {
                // Reads the backing field directly, which holds the same value as the
                // scheduledDate property. A null date gives null rather than an empty string.
                if (_scheduledDate == null)
                {
                    return null;
                }
                else
                {
                    return _scheduledDate.Value.ToMySQLString();
                }
            }
        }

        /// <summary>
        /// Returns the MYSQL formatted DateTime of deactivatedDate
        /// </summary>
        public string deactivatedDateString
        {
            get
            {
                // A null date gives null text. Any value, including one set to a past date, is
                // formatted by the ToMySQLString extension.
                if (deactivatedDate == null)
                {
                    return null;
                }
                else
                {
                    return deactivatedDate.Value.ToMySQLString();
                }
            }
        }

        /// <summary>
        /// Returns the MYSQL formatted DateTime string of the nextScheduleDate
        /// </summary>
        public string nextScheduleDateString
        {
            get
            {
                // nextScheduleDate starts as the construction time, so this is non-null unless the
                // date is assigned null.
                if (nextScheduleDate == null)
                {
                    return null;
                }
                else
                {
                    return nextScheduleDate.Value.ToMySQLString();
                }
            }
        }

        /// <summary>
        /// Returns the MYSQL formatted DateTime of startDate
        /// </summary>
        public string startDateString
        {
            get
            {
                // startDate starts as the construction time, so this is non-null unless the date
                // is assigned null.
                if (startDate == null)
                {
                    return null;
                }
                else
                {
                    return startDate.Value.ToMySQLString();
                }
            }
        }

        int _categoryID;
        public int categoryID
        {
            get { return _categoryID; }
            set
            {
                if (_categoryID != value)
                {
                    _categoryID = value;
                    RaisePropertyChanged(nameof(categoryID));
                }
            }
        }

        /// <summary>
        /// Retrieve the name of the category from the categoryID.
        /// </summary>
        public string categoryName
        {
            // Queries the shared CalnetecMasterSettings.ActiveCategories list on every read. If
            // several categories share an ID, the first match in list order wins.
            get
            {
                // Null when no active category has this ID, such as a category that is no longer
                // active. Not notified when categoryID changes.
                return CalnetecMasterSettings.ActiveCategories
                    .Where(x => x.categoryID.Equals(categoryID)).FirstOrDefault()?.categoryName;
            }
        }

        bool _IsActive;
        public bool IsActive
        {
            get { return _IsActive; }
            set
            {
                if (_IsActive != value)
                {
                    _IsActive = value;
                    RaisePropertyChanged(nameof(IsActive));
                }
            }
        }

        DateTime? _nextScheduleDate = DateTime.Now;
        public DateTime? nextScheduleDate
        {
            get { return _nextScheduleDate; }
            set
            {
                if (_nextScheduleDate != value)
                {
                    _nextScheduleDate = value;
                    RaisePropertyChanged(nameof(nextScheduleDate));
                }
            }
        }

        DateTime? _deactivatedDate;
        public DateTime? deactivatedDate
        {
            get { return _deactivatedDate; }
            set
            {
                if (_deactivatedDate != value)
                {
                    _deactivatedDate = value;
                    RaisePropertyChanged(nameof(deactivatedDate));
                }
            }
        }

        DateTime? _startDate = DateTime.Now;
        public DateTime? startDate
        {
            get { return _startDate; }
            set
            {
                if (_startDate != value)
                {
                    _startDate = value;
                    RaisePropertyChanged(nameof(startDate));
                }
            }
        }

        int? _deactivatedBy;
        public int? deactivatedBy
        {
            get { return _deactivatedBy; }
            set
            {
                if (_deactivatedBy != value)
                {
                    _deactivatedBy = value;
                    RaisePropertyChanged(nameof(deactivatedBy));
                }
            }
        }

        string _scheduleComments;
        public string scheduleComments
        {
            get { return _scheduleComments; }
            set
            {
                if (_scheduleComments != value)
                {
                    _scheduleComments = value;
                    RaisePropertyChanged(nameof(scheduleComments));
                }
            }
        }

        /// <summary>
        /// Starts at 28, the EveryXDays default. Its meaning depends on ScheduleType, and assigning
        /// ScheduleType replaces it.
        /// </summary>
        int _Frequency = 28;
        public int Frequency
        {
            get { return _Frequency; }
            set
            {
                if (_Frequency != value)
                {
                    _Frequency = value;
                    RaisePropertyChanged(nameof(Frequency));
                }
            }
        }

        /// <summary>
        /// Unlike most setters here, this one has no equality check, so it notifies on every
        /// assignment, even of the same value. Text_OrderLimit is not notified when this changes.
        /// </summary>
        int _OrderLimit;
        public int OrderLimit
        {
            get
            { return _OrderLimit; }
            set
            {
                _OrderLimit = value;
                RaisePropertyChanged(nameof(OrderLimit));
            }
        }

        /// <summary>
        /// Like OrderLimit, this setter notifies on every assignment, including null and repeated
        /// values.
        /// </summary>
        int? _OrderCount;
        public int? OrderCount
        {
            get { return _OrderCount; }
            set
            {
                _OrderCount = value;
                RaisePropertyChanged(nameof(OrderCount));
            }
        }

        public string Text_OrderLimit
        {
            get
            {
                // Zero is treated as no limit. For example, OrderLimit 5 gives "5", 0 gives
                // "Ongoing", and a negative value such as -1 gives "-1".
                if (OrderLimit != 0)
                    return OrderLimit.ToString();
                else
                    return "Ongoing";
            }
        }

    }
}
