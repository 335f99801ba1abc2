/*
 * Wraps one Stripe plan for binding: its ID, billing interval, status and price in cents, with
 * dollar values derived from them. displayAmount uses calculatedAmount when it is nonzero and the
 * default price otherwise, and planName formats it with a dollar sign and two decimals. For
 * example, amount 50000 with no calculated amount gives "$500.00". Setting amount or
 * calculatedAmount raises only its own name, so the derived properties refresh only when a caller
 * raises them.
 */
namespace SpecialOrders_Calnetec.ViewModels
{
    public class StripePlanViewModel : ViewModelBase
    {
        private string _id;
        private string _interval;
        private string _status;
        private int _amount;
        private decimal _calculatedAmount;

        public string id
        {
            get => _id;
            set
            {
                _id = value;
                RaisePropertyChanged("id");
            }
        }
        public string interval
        {
            get => _interval;
            set
            {
                _interval = value;
                RaisePropertyChanged("interval");

            }
        }
        public string status
        {
            get => _status;
            set
            {
                _status = value;
                RaisePropertyChanged("status");

            }
        }
        public int amount
        {
            get => _amount;
            set
            {
                _amount = value;
                RaisePropertyChanged("amount");

            }
        }

        public string planID { get { return this.id; } }
        /// <summary>
        /// Casting before dividing keeps the cents: 1999 becomes 19.99.
        /// </summary>
        public decimal planDefaultValue { get { return (decimal)this.amount / 100; } }
        public string planName { get { return "$" + this.displayAmount.ToString("0.00"); } }

        public decimal displayAmount
        {
            get
            {
                // Zero means no discounted amount has been set.
                if (this.calculatedAmount == 0)
                {
                    return planDefaultValue;
                }
                else
                {
                    return calculatedAmount;
                }
            }
        }

        public decimal calculatedAmount
        {
            get { return _calculatedAmount; }
            set
            {
                // A zero is replaced by the default price at the moment of setting; a later change
                // to amount does not update the stored value.
                if (value == 0)
                {
                    _calculatedAmount = planDefaultValue;
                }
                else
                {
                    _calculatedAmount = value;
                }
                RaisePropertyChanged("calculatedAmount");

            }
        }
    }
}
