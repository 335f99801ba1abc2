/*
 * Holds one supplier's bindable fields; each setter raises PropertyChanged only when the new value
 * differs from the stored one. WarningTick is derived from WarningMessage and has no backing field
 * of its own.
 */
namespace SpecialOrders_Calnetec.ViewModels
{
    public class SupplierViewModel : ViewModelBase
    {
        private int _supplierID;
        private string _supplierName;
        /// <summary>
        /// Null means no list order has been set.
        /// </summary>
        private int? _supplierOrder;
        private string _warningMessage;
        private bool _isActive;

        public int SupplierID
        {
            get
            {
                return _supplierID;
            }
            set
            {
                if (_supplierID != value)
                {
                    _supplierID = value;
                    RaisePropertyChanged("SupplierID");
                }
            }
        }

        public string SupplierName
        {
            get
            {
                return _supplierName;
            }
            set
            {
                if (_supplierName != value)
                {
                    _supplierName = value;
                    RaisePropertyChanged("SupplierName");
                }
            }
        }

        public int? SupplierOrder
        {
            get
            {
                return _supplierOrder;
            }
            set
            {
                if (_supplierOrder != value)
                {
                    _supplierOrder = value;
                    RaisePropertyChanged("SupplierOrder");
                }
            }
        }

        public string WarningMessage
        {
            get
            {
                return _warningMessage;
            }
            set
            {
                if (_warningMessage != value)
                {
                    _warningMessage = value;
                    RaisePropertyChanged("WarningMessage");
                }
            }
        }

        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    RaisePropertyChanged("IsActive");
                }
            }
        }

        public string WarningTick
        {
            get
            {
                // Returns "check" when a warning message exists and an empty string otherwise.
                if (string.IsNullOrEmpty(WarningMessage)) { return ""; }
                return "check";
            }
        }
    }
}
