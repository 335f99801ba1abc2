/*
 * Backs a subscription sign-up window: it loads the Stripe plans and a yearly discount coupon
 * through `stripe`, tracks the chosen billing interval, validates coupon codes and creates the
 * subscription. Choosing an interval goes through the RadioFilter setter, which re-applies the
 * yearly coupon on a switch to yearly and clears the coupon on a switch to monthly. Setting
 * currentStripeCoupon then recomputes the yearly plan's calculatedAmount and raises change notices
 * for the price and discount bindings. The payment method is checked when the window opens and
 * again at sign-up, and the payment portal opens in a browser whenever none exists.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Models = SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class NewSubViewModel : ViewModelBase
    {
        /// <summary>
        /// The coupon applied on every change to yearly billing; it is also looked up once at
        /// construction into yearlyDiscountCoupon.
        /// </summary>
        private static string YearlySubscriptionCouponName = "YearlySub";
        /// <summary>
        /// validateCoupon refuses this exact name even when Stripe reports that it exists.
        /// </summary>
        private static string ReferralCouponName = "OMGCalnetecIsAmazing";
        private List<StripePlanViewModel> _plans = new List<StripePlanViewModel>();
        /// <summary>
        /// The fallback that discountedValue uses when no coupon is current; it is null if the
        /// lookup found none.
        /// </summary>
        private Models.StripeCoupon yearlyDiscountCoupon;
        private Models.StripeCoupon _currentStripeCoupon;
        private Models.StripeSubscriptionTypeEnum _RadioFilter;
        /// <summary>
        /// Holds the previous interval so the RadioFilter setter reruns its coupon logic only on a
        /// real change.
        /// </summary>
        private Models.StripeSubscriptionTypeEnum selectedRadioDot;
        private string _enteredCoupon;
        private string _SelectedCouponName;
        private Window currentWindow;

        public NewSubViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            // Plans must be loaded before RadioFilter is assigned below, because that setter
            // reaches updatePlanText, which searches plans.
            plans = stripe.getStripePlans();

            yearlyDiscountCoupon = stripe.checkCouponExists(YearlySubscriptionCouponName);

            // If year differs from selectedRadioDot's default value, this fills enteredCoupon with
            // the yearly coupon name and validates it. The dialog therefore opens with the yearly
            // discount applied, or with a warning notification if that coupon is not found.
            RadioFilter = Models.StripeSubscriptionTypeEnum.year;

            CancelCommand = new RelayCommand(CloseWindow);
            SignUpCommand = new RelayCommand(signup);
            SelectYearlyCommand = new RelayCommand(SelectYearly);
            SelectMonthlyCommand = new RelayCommand(SelectMonthly);
            validateCouponCommand = new RelayCommand(validateCoupon);

            // Runs inside the constructor, so the payment-method prompt and browser launch can
            // happen before the window is shown.
            initialise();
        }

        public ICommand SignUpCommand { get; }
        public ICommand CancelCommand { get; }

        private void SelectYearly()
        {
            RadioFilter = Models.StripeSubscriptionTypeEnum.year;
        }

        private void SelectMonthly()
        {
            RadioFilter = Models.StripeSubscriptionTypeEnum.month;
        }

        // Close NewSubWindow
        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void initialise()
        {
            CheckPayMethodExists();
        }

        private void CheckPayMethodExists()
        {
            // check for credit card - either ask them to update it, or they need to verify their card...
            if (!stripe.checkPaymentMethod())
            {
                // direct them to the stripe payment link
                msgBox.Show(currentWindow, "Before activating your subscription, you'll need to add a payment method. Click 'OK' to access our payment portal in a web browser, where you can securely add your payment details. After you've added a payment method, please return to Calnetec to select your preferred subscription plan (i.e., monthly or annual).",
                    MessageBoxButton.OK);

                Process.Start(stripe.getInitialStripeURL());
            }
        }

        private void signup()
        {
            // An empty code means no coupon when the subscription is created.
            string couponCode = currentStripeCoupon == null ? string.Empty : currentStripeCoupon.id;

            // Checked again here because the user may have added a payment method in the browser
            // after the window opened.
            if (stripe.checkPaymentMethod())
            {
                // selectedPlan is the plan whose interval matches the current RadioFilter.
                if (stripe.createStripeSubInCalnetec(selectedPlan.id, couponCode))
                {
                    msgBox.Show(currentWindow, "Subscription created.  Please restart Calnetec for the account to be activated", MessageBoxButton.OK);
                }
                else
                {
                    msgBox.Show(currentWindow, "There was an error creating a subscription.  Please contact support and we will assist.", MessageBoxButton.OK);
                }

                // The window closes after both success and failure; in the branch without a
                // payment method it stays open so the user can return and sign up.
                CloseWindow();
            }
            else
            {
                msgBox.Show(currentWindow, "We have no registered default payment method for your account.  A webpage will open now to add a payment method.", MessageBoxButton.OK);
                msgBox.Show(currentWindow, "If you believe this is an error please contact us and we will rectify this immediately.", MessageBoxButton.OK);
                Process.Start(stripe.getInitialStripeURL());
            }
        }

        public ICommand SelectYearlyCommand { get; }
        public ICommand SelectMonthlyCommand { get; }
        public ICommand validateCouponCommand { get; }

        private void validateCoupon()
        {
            // A null or empty entry only shows a warning and changes no state.
            if (string.IsNullOrEmpty(enteredCoupon))
            {
                ServiceManager.ShowNotification("No coupon entered", Notification.Wpf.NotificationType.Warning);
                return;
            }

            var tmpCoupon = stripe.checkCouponExists(enteredCoupon);

            // The referral name is compared with case-sensitive ordinal equality, so only that
            // exact spelling is refused.
            if (tmpCoupon != null && enteredCoupon != ReferralCouponName)
            {
                SelectedCouponName = enteredCoupon;
                // The box is cleared while SelectedCouponName keeps the accepted name for
                // CouponSuccessText.
                enteredCoupon = string.Empty;
                currentStripeCoupon = tmpCoupon;

                ServiceManager.ShowNotification($"Coupon Accepted: {tmpCoupon.name}", Notification.Wpf.NotificationType.Information);

                // Any accepted coupon moves the plan to yearly. The RadioFilter setter then
                // re-validates the yearly coupon name, so the yearly coupon ends up current
                // whenever that lookup succeeds.
                if (RadioFilter == Models.StripeSubscriptionTypeEnum.month)
                {
                    RadioFilter = Models.StripeSubscriptionTypeEnum.year;
                    ServiceManager.ShowNotification("Plan changed to yearly", Notification.Wpf.NotificationType.Information);
                }
            }
            else
            {
                ServiceManager.ShowNotification("Coupon incorrect, or is expired.", Notification.Wpf.NotificationType.Warning);
            }
        }

        private void updatePlanText()
        {

            // Only the yearly plan's calculatedAmount is rewritten; the monthly plan keeps
            // whatever it was loaded with.
            StripePlanViewModel yearly = plans.Where(p => p.interval.Equals(Models.StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault();
            yearly.calculatedAmount = discountedValue;
        }

        #region Properties

        public StripePlanViewModel selectedPlan
        {
            get
            {
                // Enum names are compared with the plans' interval strings, so year matches a plan
                // whose interval is "year". The first match wins.
                return plans.Where(p => p.interval.Equals(RadioFilter.ToString())).FirstOrDefault();
            }
        }

        public List<StripePlanViewModel> plans
        {
            get { return _plans; }
            set
            {
                _plans = value;
                RaisePropertyChanged("plans");
            }
        }

        /// <summary>
        /// With a 20% coupon this reads "20% Discount Applied"; without a coupon it is empty.
        /// </summary>
        public string CurrentDiscount
        {
            get
            {
                if (currentStripeCoupon == null)
                {
                    return "";
                }

                return $@"{currentStripeCoupon.percent_off}% Discount Applied";
            }
        }
        public Visibility discountTextVis
        {
            get
            {
                if (currentStripeCoupon != null)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }
        public Visibility couponSuccessVis
        {
            get
            {
                if (currentStripeCoupon != null)
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        public string MonthlyPrice
        {
            get
            {
                // Returns the plan's name text for display, not a computed amount.
                return plans.Where(p => p.interval.Equals(Models.StripeSubscriptionTypeEnum.month.ToString())).FirstOrDefault().planName;
            }
        }
        public string YearlyPrice
        {
            get
            {
                return plans.Where(p => p.interval.Equals(Models.StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().planName;
            }
        }

        public string OriginalPrice
        {
            get
            {
                // Formats the yearly plan's default value to two decimals, so 960 becomes
                // "$960.00".
                return $"${plans.Where(p => p.interval.Equals(Models.StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().planDefaultValue.ToString("0.00")}";
            }
        }

        /// <summary>
        /// The percentage is applied first and the fixed amount is subtracted afterwards. For
        /// example, 120000 cents with 10% and 500 cents off gives 1200 * 0.9 - 5 = 1075.
        /// </summary>
        public decimal discountedValue
        {
            get
            {
                // When no coupon is applied, the discount falls back to the yearly coupon; with
                // neither, the full price shows.
                var tmpCoupon = currentStripeCoupon == null ? yearlyDiscountCoupon : currentStripeCoupon;

                // The amount is in cents, so for example 120000 cents with 20% off gives 1200 *
                // 0.8 = 960.00; a fixed-amount coupon takes its amount_off cents off instead.
                return (((decimal)plans.Where(p => p.interval.Equals(Models.StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().amount / 100) * (1 - ((decimal)(tmpCoupon?.percent_off ?? 0) / 100)) - (decimal)(tmpCoupon?.amount_off ?? 0) / 100);
            }
        }

        public string monthlyButtonBackground
        {
            get
            {
                return RadioFilter == Models.StripeSubscriptionTypeEnum.month ? "red" : "White";

            }
        }

        public string yearlyButtonBackground
        {
            get
            {
                // Any interval other than month highlights the yearly button.
                return RadioFilter == Models.StripeSubscriptionTypeEnum.month ? "White" : "red";
            }
        }

        public string CouponSuccessText
        {
            get { return "Coupon Applied: " + SelectedCouponName; }
        }

        public List<string> States
        {
            get { return Models.AustralianStates.States; }
        }

        public Models.StripeCoupon currentStripeCoupon
        {
            get { return _currentStripeCoupon; }
            set
            {
                _currentStripeCoupon = value;
                // Clearing the coupon also blanks the shown coupon name.
                if (value == null) { SelectedCouponName = string.Empty; }
                RaisePropertyChanged("currentStripeCoupon");
                RaisePropertyChanged("CurrentDiscount");
                RaisePropertyChanged("discountTextVis");
                RaisePropertyChanged("couponSuccessVis");
                // The yearly amount is recomputed before YearlyPrice is announced, so bindings
                // re-read updated plan data.
                updatePlanText();
                RaisePropertyChanged("YearlyPrice");
            }
        }

        public Models.StripeSubscriptionTypeEnum RadioFilter
        {
            get { return _RadioFilter; }
            set
            {
                _RadioFilter = value;
                RaisePropertyChanged("RadioFilter");
                // Only a change from the last recorded interval triggers coupon work, so
                // reassigning the same value does nothing beyond the notice.
                if (value != selectedRadioDot)
                {
                    if (value == Models.StripeSubscriptionTypeEnum.year)
                    {
                        enteredCoupon = YearlySubscriptionCouponName;
                        // _RadioFilter is already year at this point, so validateCoupon's
                        // switch-to-yearly branch does not fire and recursion stops. When
                        // validateCoupon itself started this setter, the nested pass runs once and
                        // returns.
                        validateCoupon();
                    }
                    else
                    {
                        enteredCoupon = string.Empty;
                        // Monthly billing drops any current coupon, including a hand-entered one.
                        currentStripeCoupon = null;
                    }
                    updatePlanText();
                    RaisePropertyChanged("enteredCoupon");
                    RaisePropertyChanged("YearlyPrice");
                }
                // Recorded only after the branch, so a nested call made from inside it still sees
                // the old interval.
                selectedRadioDot = value;
            }
        }

        public string enteredCoupon
        {
            get { return _enteredCoupon; }
            set
            {
                _enteredCoupon = value;
                RaisePropertyChanged("enteredCoupon");
            }
        }

        public string SelectedCouponName
        {
            get { return _SelectedCouponName; }
            set
            {
                _SelectedCouponName = value;
                RaisePropertyChanged("SelectedCouponName");
            }
        }

        #endregion Properties
    }
}
