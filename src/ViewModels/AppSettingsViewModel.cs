/*
 * Holds application settings as bindable properties: boolean flags, integer defaults, a few
 * strings, a nullable integer and a theme. Each property wraps a private field. Its setter stores
 * the value and then raises PropertyChanged under the property's own name, so bound controls and
 * other listeners re-read it. Nothing here loads, saves or validates the values.
 */
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// RaisePropertyChanged is given each name as a string literal, so renaming a property without
    /// also changing its literal leaves listeners waiting on the old name.
    /// </summary>
    public class AppSettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Backing fields are written only through their setters here; assigning a field directly
        /// would skip the change notice.
        /// </summary>
        private bool _SMSRequest;

        public bool SMSRequest
        {
            get { return _SMSRequest; }
            // Assigning the value already held raises nothing, so listeners hear only real
            // changes; this guard is in every setter of the class except theme's.
            set { if (_SMSRequest != value) { _SMSRequest = value; RaisePropertyChanged("SMSRequest"); } }
        }

        private bool _SMSOrder;

        public bool SMSOrder
        {
            get { return _SMSOrder; }
            set { if (_SMSOrder != value) { _SMSOrder = value; RaisePropertyChanged("SMSOrder"); } }
        }

        private bool _SMSAccept;

        public bool SMSAccept
        {
            get { return _SMSAccept; }
            set { if (_SMSAccept != value) { _SMSAccept = value; RaisePropertyChanged("SMSAccept"); } }
        }

        private bool _SMSFinalise;

        public bool SMSFinalise
        {
            get { return _SMSFinalise; }
            set { if (_SMSFinalise != value) { _SMSFinalise = value; RaisePropertyChanged("SMSFinalise"); } }
        }

        private bool _SMSSpeedScanOrder;

        public bool SMSSpeedScanOrder
        {
            get { return _SMSSpeedScanOrder; }
            set { if (_SMSSpeedScanOrder != value) { _SMSSpeedScanOrder = value; RaisePropertyChanged("SMSSpeedScanOrder"); } }
        }

        private bool _SMSOrderListNew;

        public bool SMSOrderListNew
        {
            get { return _SMSOrderListNew; }
            set { if (_SMSOrderListNew != value) { _SMSOrderListNew = value; RaisePropertyChanged("SMSOrderListNew"); } }
        }

        private bool _SMSOrderListArrived;

        public bool SMSOrderListArrived
        {
            get { return _SMSOrderListArrived; }
            set { if (_SMSOrderListArrived != value) { _SMSOrderListArrived = value; RaisePropertyChanged("SMSOrderListArrived"); } }
        }

        private bool _printSpeedScanNote;

        public bool printSpeedScanNote
        {
            get { return _printSpeedScanNote; }
            set { if (_printSpeedScanNote != value) { _printSpeedScanNote = value; RaisePropertyChanged("printSpeedScanNote"); } }
        }

        private int _contactPrefDefault;

        public int contactPrefDefault
        {
            get { return _contactPrefDefault; }
            // Integer defaults are stored exactly as given, with no mapping or bounds here, so
            // what each number means is up to the code that reads it.
            set { if (_contactPrefDefault != value) { _contactPrefDefault = value; RaisePropertyChanged("contactPrefDefault"); } }
        }

        private int _locationDefault;

        public int locationDefault
        {
            get { return _locationDefault; }
            set { if (_locationDefault != value) { _locationDefault = value; RaisePropertyChanged("locationDefault"); } }
        }

        private int _etaDefaultDays;

        public int etaDefaultDays
        {
            get { return _etaDefaultDays; }
            set { if (_etaDefaultDays != value) { _etaDefaultDays = value; RaisePropertyChanged("etaDefaultDays"); } }
        }



        private int _categoryDefault;

        public int categoryDefault
        {
            get { return _categoryDefault; }
            set { if (_categoryDefault != value) { _categoryDefault = value; RaisePropertyChanged("categoryDefault"); } }
        }

        private bool _finaliseSpeedScan;

        public bool finaliseSpeedScan
        {
            get { return _finaliseSpeedScan; }
            set { if (_finaliseSpeedScan != value) { _finaliseSpeedScan = value; RaisePropertyChanged("finaliseSpeedScan"); } }
        }

        private bool _ListSortByOrderNumber;

        public bool ListSortByOrderNumber
        {
            get { return _ListSortByOrderNumber; }
            set { if (_ListSortByOrderNumber != value) { _ListSortByOrderNumber = value; RaisePropertyChanged("ListSortByOrderNumber"); } }
        }

        private bool _PrintDuplicateSpeedScanNote;

        public bool PrintDuplicateSpeedScanNote
        {
            get { return _PrintDuplicateSpeedScanNote; }
            set { if (_PrintDuplicateSpeedScanNote != value) { _PrintDuplicateSpeedScanNote = value; RaisePropertyChanged("PrintDuplicateSpeedScanNote"); } }
        }

        private bool _allowSMSResponse;

        public bool allowSMSResponse
        {
            get { return _allowSMSResponse; }
            set { if (_allowSMSResponse != value) { _allowSMSResponse = value; RaisePropertyChanged("allowSMSResponse"); } }
        }

        private int _speedScanDefault;

        public int speedScanDefault
        {
            get { return _speedScanDefault; }
            set { if (_speedScanDefault != value) { _speedScanDefault = value; RaisePropertyChanged("speedScanDefault"); } }
        }

        private bool _depositRequired;

        public bool depositRequired
        {
            get { return _depositRequired; }
            // The deposit flag and depositPercent are separate properties; nothing here ties one
            // to the other, so each has to be set on its own.
            set { if (_depositRequired != value) { _depositRequired = value; RaisePropertyChanged("depositRequired"); } }
        }

        private int _depositPercent;

        public int depositPercent
        {
            get { return _depositPercent; }
            set { if (_depositPercent != value) { _depositPercent = value; RaisePropertyChanged("depositPercent"); } }
        }

        private bool _requestReceipt;

        public bool requestReceipt
        {
            get { return _requestReceipt; }
            set { if (_requestReceipt != value) { _requestReceipt = value; RaisePropertyChanged("requestReceipt"); } }
        }

        private string _localWarning;

        public string localWarning
        {
            get { return _localWarning; }
            // String != compares text, not references, so an equal string from elsewhere is no
            // change, while going from null to empty, or back, does raise a notice.
            set { if (_localWarning != value) { _localWarning = value; RaisePropertyChanged("localWarning"); } }
        }

        private int _waitingListWindow;

        public int waitingListWindow
        {
            get { return _waitingListWindow; }
            set { if (_waitingListWindow != value) { _waitingListWindow = value; RaisePropertyChanged("waitingListWindow"); } }
        }

        private int _waitingListReminderWindow;

        public int waitingListReminderWindow
        {
            get { return _waitingListReminderWindow; }
            set { if (_waitingListReminderWindow != value) { _waitingListReminderWindow = value; RaisePropertyChanged("waitingListReminderWindow"); } }
        }

        private bool _isSMSNameApproved;

        public bool isSMSNameApproved
        {
            get { return _isSMSNameApproved; }
            set { if (_isSMSNameApproved != value) { _isSMSNameApproved = value; RaisePropertyChanged("isSMSNameApproved"); } }
        }

        private string? _SMSDedicatedNumber;

        public string? SMSDedicatedNumber
        {
            get { return _SMSDedicatedNumber; }
            // Declared nullable, so null is an expected value here; the non-nullable strings above
            // also start out null until they are first set.
            set { if (_SMSDedicatedNumber != value) { _SMSDedicatedNumber = value; RaisePropertyChanged("SMSDedicatedNumber"); } }
        }

        private int? _defaultSMSTemplate;

        public int? defaultSMSTemplate
        {
            get { return _defaultSMSTemplate; }
            // Lifted int? comparison: null and 0 differ, so clearing a 0 to null, or setting 0
            // over null, raises a notice.
            set { if (_defaultSMSTemplate != value) { _defaultSMSTemplate = value; RaisePropertyChanged("defaultSMSTemplate"); } }
        }

        private ThemeEnum _theme;

        public ThemeEnum theme
        {
            get { return _theme; }
            // This setter has no equality guard, so assigning the same theme again still notifies
            // listeners.
            set { _theme = value; RaisePropertyChanged("theme"); }
        }

        private string _supplierDefault;

        public string supplierDefault
        {
            get { return _supplierDefault; }
            set { if (_supplierDefault != value) { _supplierDefault = value; RaisePropertyChanged("supplierDefault"); } }
        }
    }

}
