/*
 * Holds one category row for binding in the category list. Each stored property raises a change
 * notification only when the new value differs from the old one. A set of read-only Tick
 * properties turns a flag or a text field into either "check" or an empty string for display. The
 * Tick properties read their source fields on every get and raise no notifications of their own.
 * Instances are made by mapping Category models in CategoryListViewModel.LoadData, which then
 * filters them on active.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System.Windows;



namespace SpecialOrders_Calnetec.ViewModels
{
    public class CategoryViewModel : ViewModelBase
    {
        /// <summary>
        /// Passed to frmCategory when the row is opened from the list.
        /// </summary>
        private int _categoryID;
        public int categoryID
        {
            get { return _categoryID; }
            set
            {
                // The equality check means a binding that writes back the same value raises no
                // notification.
                if (_categoryID != value)
                {
                    _categoryID = value;
                    RaisePropertyChanged(nameof(categoryID));
                }
            }
        }

        private string _categoryName;
        public string categoryName
        {
            get { return _categoryName; }
            set
            {
                // String != compares by value, so equal text from another string instance does not
                // notify.
                if (_categoryName != value)
                {
                    _categoryName = value;
                    RaisePropertyChanged(nameof(categoryName));
                }
            }
        }

        /// <summary>
        /// Nullable int; the lifted != treats null and any number as different, so a change from
        /// null to 0, or back, counts as a change and notifies.
        /// </summary>
        private int? _defaultLocation;
        public int? defaultLocation
        {
            get { return _defaultLocation; }
            set
            {
                if (_defaultLocation != value)
                {
                    _defaultLocation = value;
                    RaisePropertyChanged(nameof(defaultLocation));
                }
            }
        }

        private string _defaultSupplier;
        public string defaultSupplier
        {
            get { return _defaultSupplier; }
            set
            {
                if (_defaultSupplier != value)
                {
                    _defaultSupplier = value;
                    RaisePropertyChanged(nameof(defaultSupplier));
                }
            }
        }

        private string _locationName;
        public string locationName
        {
            get { return _locationName; }
            set
            {
                if (_locationName != value)
                {
                    _locationName = value;
                    RaisePropertyChanged(nameof(locationName));
                }
            }
        }

        /// <summary>
        /// The field that CategoryListViewModel.FilterData splits the list on.
        /// </summary>
        private bool _active;
        public bool active
        {
            get { return _active; }
            set
            {
                if (_active != value)
                {
                    _active = value;
                    RaisePropertyChanged(nameof(active));
                }
            }
        }

        private bool _isOrdered;
        public bool isOrdered
        {
            get { return _isOrdered; }
            set
            {
                if (_isOrdered != value)
                {
                    _isOrdered = value;
                    RaisePropertyChanged(nameof(isOrdered));
                }
            }
        }

        /// <summary>
        /// Same notify-on-change pattern as the other flags; skipCollectTick below reads it.
        /// </summary>
        private bool _skipCollect;
        public bool skipCollect
        {
            get { return _skipCollect; }
            set
            {
                if (_skipCollect != value)
                {
                    _skipCollect = value;
                    RaisePropertyChanged(nameof(skipCollect));
                }
            }
        }

        private bool _printCollectSheet;
        public bool printCollectSheet
        {
            get { return _printCollectSheet; }
            set
            {
                if (_printCollectSheet != value)
                {
                    _printCollectSheet = value;
                    RaisePropertyChanged(nameof(printCollectSheet));
                }
            }
        }

        private bool _printOrderedSheet;
        public bool printOrderedSheet
        {
            get { return _printOrderedSheet; }
            set
            {
                if (_printOrderedSheet != value)
                {
                    _printOrderedSheet = value;
                    RaisePropertyChanged(nameof(printOrderedSheet));
                }
            }
        }

        private bool _payBeforeNotify;
        public bool payBeforeNotify
        {
            get { return _payBeforeNotify; }
            set
            {
                if (_payBeforeNotify != value)
                {
                    _payBeforeNotify = value;
                    RaisePropertyChanged(nameof(payBeforeNotify));
                }
            }
        }

        private bool _isPost;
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

        /// <summary>
        /// Text field rather than a flag; EmailTick below tests it for null or empty.
        /// </summary>
        private string _emailAddress;
        public string emailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (_emailAddress != value)
                {
                    _emailAddress = value;
                    RaisePropertyChanged(nameof(emailAddress));
                }
            }
        }

        /// <summary>
        /// Text field; WarningTick tests it the same way as emailAddress.
        /// </summary>
        private string _warningMessage;
        public string warningMessage
        {
            get { return _warningMessage; }
            set
            {
                if (_warningMessage != value)
                {
                    _warningMessage = value;
                    RaisePropertyChanged(nameof(warningMessage));
                }
            }
        }


        /// <summary>
        /// Computed on each read: false gives "" and true gives "check".
        /// </summary>
        public string PostTick
        {
            get
            {
                if (isPost == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Keys on text rather than a flag: null or "" gives "", any other text, even a single
        /// space, gives "check".
        /// </summary>
        public string EmailTick
        {
            get
            {
                if (string.IsNullOrEmpty(emailAddress))
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Same rule as EmailTick, applied to warningMessage: an empty or null message shows no
        /// mark.
        /// </summary>
        public string WarningTick
        {
            get
            {
                if (string.IsNullOrEmpty(warningMessage))
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Maps payBeforeNotify directly: true gives "check", false gives "".
        /// </summary>
        public string PayBeforeNotifyTick
        {
            get
            {
                if (payBeforeNotify == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Maps printOrderedSheet the same way.
        /// </summary>
        public string PrintOrderedSheetTick
        {
            get
            {
                if (printOrderedSheet == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Maps printCollectSheet the same way; the lower-case name is what bindings must use.
        /// </summary>
        public string printCollectSheetTick
        {
            get
            {
                if (printCollectSheet == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Maps skipCollect the same way.
        /// </summary>
        public string skipCollectTick
        {
            get
            {
                if (skipCollect == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        /// <summary>
        /// Maps isOrdered the same way.
        /// </summary>
        public string OrderedTick
        {
            get
            {
                if (isOrdered == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }

    }
}
