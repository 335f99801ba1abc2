/*
 * Holds one account profile as bindable properties: name, user name, address parts, contact
 * details and several billing-related strings. Every setter stores the value and raises
 * PropertyChanged under its own name on each assignment, with no equality check, so even assigning
 * an unchanged value notifies listeners.
 */
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels
{
    /// <summary>
    /// No value here is parsed or checked, so every field is kept as text exactly as it was
    /// assigned.
    /// </summary>
    public class ChemistViewModel : ViewModelBase
    {
        /// <summary>
        /// The non-nullable string fields have no initialiser, so they hold null until first set.
        /// </summary>
        private string _chemistName;

        public string chemistName
        {
            get { return _chemistName; }
            set { _chemistName = value; RaisePropertyChanged("chemistName"); }
        }

        private string _userName;

        public string userName
        {
            get { return _userName; }
            set { _userName = value; RaisePropertyChanged("userName"); }
        }

        private string _address;

        public string address
        {
            get { return _address; }
            set { _address = value; RaisePropertyChanged("address"); }
        }

        private string _suburb;

        public string suburb
        {
            get { return _suburb; }
            set { _suburb = value; RaisePropertyChanged("suburb"); }
        }

        private string _postcode;

        public string postcode
        {
            get { return _postcode; }
            set { _postcode = value; RaisePropertyChanged("postcode"); }
        }

        private string _state;

        public string state
        {
            get { return _state; }
            set { _state = value; RaisePropertyChanged("state"); }
        }

        private string _email;

        public string email
        {
            get { return _email; }
            set { _email = value; RaisePropertyChanged("email"); }
        }

        private string _phone;

        public string phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged("phone"); }
        }

        private string _stripeNextPayment;

        public string stripeNextPayment
        {
            get { return _stripeNextPayment; }
            // Kept as a plain string, so any date or amount it carries is read from it elsewhere.
            set { _stripeNextPayment = value; RaisePropertyChanged("stripeNextPayment"); }
        }

        private string _chemistPass;

        public string chemistPass
        {
            get { return _chemistPass; }
            set { _chemistPass = value; RaisePropertyChanged("chemistPass"); }
        }

        private string _stripeCusID;

        public string stripeCusID
        {
            get { return _stripeCusID; }
            set { _stripeCusID = value; RaisePropertyChanged("stripeCusID"); }
        }

        private string _stripeSubStatus;

        public string stripeSubStatus
        {
            get { return _stripeSubStatus; }
            set { _stripeSubStatus = value; RaisePropertyChanged("stripeSubStatus"); }
        }

        private string _chemSMSName;

        public string chemSMSName
        {
            get { return _chemSMSName; }
            set { _chemSMSName = value; RaisePropertyChanged("chemSMSName"); }
        }

        /// <summary>
        /// Only these last three strings are declared nullable, marking null as an expected value
        /// for them under nullable annotations.
        /// </summary>
        private string? _stripeSubID;

        public string? stripeSubID
        {
            get { return _stripeSubID; }
            set { _stripeSubID = value; RaisePropertyChanged("stripeSubID"); }
        }

        private string? _referralCode;

        public string? referralCode
        {
            get { return _referralCode; }
            set { _referralCode = value; RaisePropertyChanged("referralCode"); }
        }

        private string? _stripeCoupon;

        public string? stripeCoupon
        {
            get { return _stripeCoupon; }
            set { _stripeCoupon = value; RaisePropertyChanged("stripeCoupon"); }
        }

    }

}
