/*
 * Holds one staff member's details for binding; most setters raise a change notification only when
 * the value actually changes. The phone is kept in three forms: securePhone is shown after a mask,
 * staffPhone is a separate stored value, and editablePhone is what the text box shows and writes.
 * While securePhone is set the phone counts as not editable; assigning editablePhone clears it and
 * copies the new value into staffPhone.
 */
namespace SpecialOrders_Calnetec.ViewModels
{
    public class StaffViewModel : ViewModelBase
    {
        int? _staffID;
        bool _isActive;
        string _staffName;
        string _securePhone;
        string _editablePhone;
        string _staffPhone;

        bool _hasStaffPhone;
        string _referralCode;
        string _staffLogin;
        public int? staffID
        {
            get => _staffID;
            set
            {
                if (_staffID != value)
                {
                    _staffID = value;
                    RaisePropertyChanged("staffID");
                }
            }
        }

        public bool isActive
        {
            get => _isActive;
            set
            {
                if (_isActive != value)
                {
                    _isActive = value;
                    RaisePropertyChanged("isActive");
                }
            }
        }

        public string staffName
        {
            get => _staffName;
            set
            {
                if (_staffName != value)
                {
                    _staffName = value;
                    RaisePropertyChanged("staffName");
                }
            }
        }

        public string securePhone
        {
            get => _securePhone;
            set
            {
                if (_securePhone != value)
                {
                    _securePhone = value;
                    RaisePropertyChanged("securePhone");
                }
            }
        }

        public string editablePhone
        {
            get
            {
                // Example: a securePhone of "678" displays as "**** *** 678"; with no securePhone,
                // the last value assigned here is shown.
                if (string.IsNullOrEmpty(securePhone))
                {
                    return _editablePhone;
                }
                return "**** *** " + securePhone;
            }
            set
            {
                // Always raises, even for an unchanged value; clearing securePhone here is what
                // switches isPhoneEditable to true.
                staffPhone = value;
                securePhone = "";
                _editablePhone = value;
                RaisePropertyChanged("editablePhone");
                RaisePropertyChanged("staffPhone");
                RaisePropertyChanged("isPhoneEditable");
            }
        }

        public bool isPhoneEditable
        {
            get {
                if (string.IsNullOrEmpty(securePhone))
                {return true; }
                else { return false; }

            }
        }
        public string staffPhone
        {
            get => _staffPhone;
            set
            {
                // Setting staffPhone directly leaves _editablePhone untouched, so editablePhone
                // keeps showing its own last value rather than this one.
                if (_staffPhone != value)
                {
                    _staffPhone = value;
                    RaisePropertyChanged("staffPhone");
                    RaisePropertyChanged("editablePhone");
                    RaisePropertyChanged("isPhoneEditable");
                }
            }
        }

        public bool hasStaffPhone
        {
            get => _hasStaffPhone;
            set
            {
                if (_hasStaffPhone != value)
                {
                    _hasStaffPhone = value;
                    RaisePropertyChanged("hasStaffPhone");
                }
            }
        }

        public string referralCode
        {
            get => _referralCode;
            set
            {
                if (_referralCode != value)
                {
                    _referralCode = value;
                    RaisePropertyChanged("referralCode");
                }
            }
        }
        public string staffLogin
        {
            get => _staffLogin;
            set
            {
                if (_staffLogin != value)
                {
                    _staffLogin = value;
                    RaisePropertyChanged("staffLogin");
                }
            }
        }

        public string referralCurrentText
        {
            get
            {
                // Depends on hasStaffPhone and referralCode, but neither of their setters raises
                // this property's name.
                if (hasStaffPhone) { return referralCode; }
                else
                {
                    return "Add Phone Number";
                }
            }
        }
    }
}
