/*
 * Holds the pharmacy's profile details and subscription state as bindable properties. Each setter
 * stores the value and raises a change notification under its own name on every set, even when the
 * value is unchanged. The Unmapped region turns the subscription status and next payment date into
 * display text, a font weight and a colour for the view. Those derived values are computed on each
 * read, and the stripeSubStatus and stripeNextPayment setters raise change only for their own
 * names, not for the derived properties.
 */
using System;

namespace SpecialOrders_Calnetec.ViewModels.Settings
{
    using System.Windows.Media;
    using System.Windows;
    using SpecialOrders_Calnetec.Models;
    using SpecialOrders_Calnetec.ViewModels.Common;

    public class ChemistProfileViewModel : ViewModelBase
    {
        #region Properties

        private string _chemistName;
        private string _userName;
        private string _address;
        private string _suburb;
        private string _postcode;
        private string _state;
        /// <summary>
        /// _email starts as an empty string while the other text fields start null, so email reads
        /// as "" until it is assigned.
        /// </summary>
        private string _email = "";
        private string _phone;
        private string _chemSMSName;
        private bool _authRequired;
        private StripeSubStatus _stripeSubStatus;
        /// <summary>
        /// Left unset, this holds DateTime.MinValue, which StripeNextDate would then format as the
        /// billing date.
        /// </summary>
        private DateTime _stripeNextPayment;
        private bool phoneAccept;

        public string chemistName
        {
            get
            {
                return this._chemistName;
            }
            set
            {
                this._chemistName = value;
                RaisePropertyChanged("chemistName");
            }
        }

        public string userName
        {
            get
            {
                return this._userName;
            }
            set
            {
                this._userName = value;
                RaisePropertyChanged("userName");
            }
        }

        public string address
        {
            get
            {
                return this._address;
            }
            set
            {
                this._address = value;
                RaisePropertyChanged("address");
            }
        }

        public string suburb
        {
            get
            {
                return this._suburb;
            }
            set
            {
                this._suburb = value;
                RaisePropertyChanged("suburb");
            }
        }

        public string postcode
        {
            get
            {
                return this._postcode;
            }
            set
            {
                this._postcode = value;
                RaisePropertyChanged("postcode");
            }
        }

        public string state
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
                RaisePropertyChanged("state");
            }
        }

        public string email
        {
            get
            {
                return this._email;
            }
            set
            {
                this._email = value;
                RaisePropertyChanged("email");
            }
        }

        public string phone
        {
            get
            {
                return this._phone;
            }
            set
            {
                this._phone = value;
                RaisePropertyChanged("phone");
            }
        }

        public string chemSMSName
        {
            get
            {
                return this._chemSMSName;
            }
            set
            {
                this._chemSMSName = value;
                RaisePropertyChanged("chemSMSName");
            }
        }

        public bool authRequired
        {
            get
            {
                return this._authRequired;
            }
            set
            {
                this._authRequired = value;
                RaisePropertyChanged("authRequired");
            }
        }

        public StripeSubStatus stripeSubStatus
        {
            get
            {
                return this._stripeSubStatus;
            }
            set
            {
                this._stripeSubStatus = value;
                RaisePropertyChanged("stripeSubStatus");
            }
        }

        public DateTime stripeNextPayment
        {
            get
            {
                return this._stripeNextPayment;
            }
            set
            {
                this._stripeNextPayment = value;
                RaisePropertyChanged("stripeNextPayment");
            }
        }
        #endregion

        #region Unmapped
        public string stripeStatus
        {
            get
            {
                // Uses the enum member's name passed through ToTitleCase; for example,
                // StripeSubStatus.active starts from the text "active".
                return stripeSubStatus.ToString().ToTitleCase();
            }
        }
        public string StripeNextDate
        {
            get
            {
                // ToShortDateString uses the current culture, so the day and month order follows
                // the machine's regional settings.
                return "Next Billing Cycle: " + stripeNextPayment.ToShortDateString();
            }
        }

        public FontWeight StatusWeight
        {
            get
            {
                // Only the active status gets normal weight; every other status is shown bold.
                if (stripeSubStatus == StripeSubStatus.active)
                {
                    return FontWeights.Normal;
                }
                else
                {
                    return FontWeights.Bold;
                }
            }
        }
        public Brush StatusColour
        {
            get
            {
                // Uses the same test as StatusWeight, so red status text is always bold and green
                // text never is.
                if (stripeSubStatus == StripeSubStatus.active)
                {
                    return Brushes.Green;
                }
                else
                {
                    return Brushes.Red;
                }
            }
        }
        #endregion
    }
}
