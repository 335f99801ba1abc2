/*
 * Drives a sign-up window that loads Stripe plans and a yearly coupon, lets the user choose
 * monthly or yearly billing, apply a coupon or a referral code, and then register. Coupon state is
 * spread over currentStripeCoupon, selectedReferralStaff, SelectedCouponName and enteredCoupon.
 * Choosing yearly fills in a coupon and validates it, while choosing monthly clears the coupon and
 * the referral. Each coupon or referral change recomputes the yearly plan's calculatedAmount
 * through updatePlanText, and the price strings read that value. Sign-up creates a Stripe
 * customer, then a subscription, then registers the pharmacy through the API and stores the
 * returned terminal activation code. Several getters need a yearly plan to exist.
 */
using CommunityToolkit.Mvvm.Input;
using static SpecialOrders_Calnetec.APICalls;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using static SpecialOrders_Calnetec.Models.PHAPI;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class SignupViewModel : ViewModelBase
    {
        /// <summary>
        /// Stripe coupon looked up for the default yearly discount. It is also typed in
        /// automatically when yearly is chosen and no referral staff is set.
        /// </summary>
        private static string YearlySubscriptionCouponName = "YearlySub";
        /// <summary>
        /// Coupon typed in automatically on yearly when referral staff is set; validateCoupon
        /// accepts it only while referral staff is set.
        /// </summary>
        private static string ReferralCouponName = "OMGCalnetecIsAmazing";
        /// <summary>
        /// Fallback coupon that discountedValue uses when no coupon is active. It is loaded once in
        /// the constructor and is null if Stripe has no such coupon.
        /// </summary>
        private StripeCoupon yearlyDiscountCoupon;
        private StripeCoupon _currentStripeCoupon;
        private StripeSubscriptionTypeEnum _RadioFilter;
        /// <summary>
        /// Last value RadioFilter held, used to tell a real toggle from choosing the same option
        /// again.
        /// </summary>
        private StripeSubscriptionTypeEnum selectedRadioDot;
        private string _enteredCoupon;
        private string _enteredReferralCode;
        private string _SelectedCouponName;
        private Staff _selectedReferralStaff;
        private List<StripePlanViewModel> _plans = new List<StripePlanViewModel>();
        private ChemistViewModel _chemist = new ChemistViewModel();
        private Window currentWindow;
        public ICommand SignUpCommand { get; }


        /// <summary>
        /// Set from outside this class and checked first by checkRequiredFields; sign-up is refused
        /// while any of them is false.
        /// </summary>
        public bool phoneAccept;
        public bool emailAccept;
        public bool passAccept;
        public bool passSyntaxAccept;

        public ICommand CancelCommand { get; }
        /// <summary>
        /// Matches the enum member name ("month" or "year") against each plan's interval string,
        /// case-sensitively. It returns null if no plan has that interval.
        /// </summary>
        public StripePlanViewModel selectedPlan { get { return this.plans.Where(p => p.interval.Equals(RadioFilter.ToString())).FirstOrDefault(); } }
        public List<StripePlanViewModel> plans
        {
            get { return _plans; }
            set
            {
                _plans = value;
                RaisePropertyChanged("plans");
            }
        }


        public string CurrentDiscount
        {
            get
            {
                if (currentStripeCoupon == null)
                {
                    return "";
                }
                else
                {
                    return string.Format("{0}% Discount Applied", currentStripeCoupon.percent_off);
                }

            }
        }

        public System.Windows.Visibility discountTextVis
        {
            get
            {
                if (currentStripeCoupon == null)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        public System.Windows.Visibility couponSuccessVis
        {
            get
            {
                if (currentStripeCoupon == null)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        public System.Windows.Visibility referralSuccessVis
        {
            get
            {
                if (selectedReferralStaff == null)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                else
                {
                    return System.Windows.Visibility.Visible;
                }
            }
        }

        public string MonthlyPrice
        {
            get
            {
                // Throws NullReferenceException when no monthly plan exists. Only the yearly
                // plan's calculatedAmount is ever set, so this shows the monthly default price.
                return this.plans.Where(p => p.interval.Equals(StripeSubscriptionTypeEnum.month.ToString())).FirstOrDefault().planName;
            }
        }

        public string YearlyPrice
        {
            get
            {
                return this.plans.Where(p => p.interval.Equals(StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().planName;
            }
        }

        public string OriginalPrice
        {
            get
            {
                // Uses the undiscounted amount: 50000 cents gives "$500.00".
                return "$" + this.plans.Where(p => p.interval.Equals(StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().planDefaultValue.ToString("0.00");
            }
        }

        /// <summary>
        /// Yearly price in dollars after the active coupon, or after the yearly coupon when none is
        /// active. For example, amount 50000 cents with 20% off gives 500 × 0.8 = 400.00; a
        /// fixed-amount coupon takes its amount_off cents off instead, and with neither coupon the
        /// full price shows. Throws if no yearly plan exists.
        /// </summary>
        public decimal discountedValue
        {
            get
            {
                StripeCoupon x;
                if (currentStripeCoupon == null)
                {
                    x = yearlyDiscountCoupon;
                }
                else
                {
                    x = currentStripeCoupon;
                }
                // Both kinds of discount apply when a coupon has both. For example, 500 with 10%
                // off and amount_off 2000 gives 450 − 20 = 430. The decimal casts come before
                // dividing by 100, so cents are not lost to integer division.
                return ((decimal)this.plans.Where(p => p.interval.Equals(StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().amount / 100) * (1 - ((decimal)(x?.percent_off ?? 0) / 100)) - (decimal)(x?.amount_off ?? 0) / 100;
            }
        }

        public string monthlyButtonBackground
        {
            get
            {
                // Returns "red" while monthly is not selected and "White" while it is;
                // yearlyButtonBackground mirrors this.
                if (RadioFilter != StripeSubscriptionTypeEnum.month)
                {
                    return "red";
                }
                return "White";
            }
        }

        public string yearlyButtonBackground
        {
            get
            {
                if (RadioFilter != StripeSubscriptionTypeEnum.year)
                {
                    return "red";
                }
                return "White";
            }
        }

        public string CouponSuccessText
        {
            get
            {
                return string.Format("Coupon Applied: {0}", SelectedCouponName);
            }
        }

        public string ReferralSuccessText
        {
            get
            {
                return string.Format("Thanks to {0} you just got a discount!",SelectedReferralStaffName);
            }
        }

        public List<string> States
        {
            get
            {
                // The state list shown for selection comes from AustralianStates;
                // checkRequiredFields requires chemist.state to be filled.
                return AustralianStates.States;
            }
        }

        public StripeCoupon currentStripeCoupon
        {
            get
            {
                return _currentStripeCoupon;
            }
            // The computed properties have no setters, so every one that reads the coupon is
            // raised here. updatePlanText runs before YearlyPrice is raised, so the refreshed text
            // reads the new amount.
            set
            {
                _currentStripeCoupon = value;
                // Only a null coupon clears the name. Callers that apply a coupon set
                // SelectedCouponName themselves, before assigning it.
                if (value == null)
                {
                    SelectedCouponName = string.Empty;
                }
                RaisePropertyChanged("currentStripeCoupon");
                RaisePropertyChanged("CurrentDiscount");
                RaisePropertyChanged("discountTextVis");
                RaisePropertyChanged("SelectedCouponName");
                RaisePropertyChanged("CouponSuccessText");
                RaisePropertyChanged("ReferralSuccessText");
                RaisePropertyChanged("couponSuccessVis");
                RaisePropertyChanged("referralSuccessVis");
                updatePlanText();
                RaisePropertyChanged("YearlyPrice");
            }
        }

        public StripeSubscriptionTypeEnum RadioFilter
        {
            get { return _RadioFilter; }
            set
            {
                _RadioFilter = value;
                RaisePropertyChanged("RadioFilter");
                // Choosing the option already selected only raises RadioFilter and changes nothing
                // else.
                if (value != selectedRadioDot)
                {
                    //Toggle has changed
                    if (value == StripeSubscriptionTypeEnum.year)
                    {

                        // _RadioFilter is already year when validateCoupon runs, so its "switch to
                        // yearly" branch does not fire again and no recursion happens.
                        enteredCoupon = selectedReferralStaff == null? YearlySubscriptionCouponName : ReferralCouponName;
                        validateCoupon();
                    }
                    else
                    {
                        // Clearing all three means coupons and referrals only ever apply while
                        // yearly is chosen.
                        enteredCoupon = string.Empty;
                        currentStripeCoupon = null;
                        selectedReferralStaff = null;
                    }
                    updatePlanText();
                    RaisePropertyChanged("enteredCoupon");
                    RaisePropertyChanged("YearlyPrice");
                }
                selectedRadioDot = value;
            }
        }

        public ChemistViewModel chemist
        {
            get
            {
                return _chemist;
            }
            set
            {
                _chemist = value;
                RaisePropertyChanged("chemist");
            }
        }

        /// <summary>
        /// Set by the view and read only in createNewPharmacy, where it is converted to plain text
        /// for the registration call.
        /// </summary>
        public SecureString SecurePassword { private get; set; }
        public SecureString TestPassword { private get; set; }

        public string enteredCoupon
        {
            get
            {
                return _enteredCoupon;
            }
            set
            {
                _enteredCoupon = value;
                RaisePropertyChanged("enteredCoupon");
            }
        }

        public string enteredReferralCode
        {
            get
            {
                return _enteredReferralCode;
            }
            set
            {
                _enteredReferralCode = value;
                RaisePropertyChanged("enteredReferralCode");
            }
        }

        public string SelectedCouponName { get => _SelectedCouponName;
            set
            {
                _SelectedCouponName = value;
                RaisePropertyChanged("SelectedCouponName");
            }
        }

        public Staff selectedReferralStaff { get
            {
                return _selectedReferralStaff;
            }
            // Changes only the referral display and the yearly price; it does not change the
            // active coupon.
            set
            {
                _selectedReferralStaff = value;
                RaisePropertyChanged("SelectedReferralStaffName");
                RaisePropertyChanged("ReferralSuccessText");
                RaisePropertyChanged("referralSuccessVis");
                updatePlanText();
            }
        }

        public string SelectedReferralStaffName
        {
            get
            {
                if (selectedReferralStaff!=null)
                {
                    return selectedReferralStaff.staffName;
                }
                else
                {
                    return "";
                }                
            }
        }

        /// <summary>
        /// Becomes chemist.referralCode at registration; it is an empty string when no referral was
        /// accepted.
        /// </summary>
        private string SelectedReferralCode
        {
            get
            {
                if (selectedReferralStaff != null)
                {
                    return selectedReferralStaff.referralCode;
                }
                else
                {
                    return "";
                }
            }
        }


        /// <summary>
        /// plans and yearlyDiscountCoupon are loaded before RadioFilter is set, because that setter
        /// calls validateCoupon and updatePlanText, which read both. The toggle branch runs here
        /// only if year differs from the enum's default value held in selectedRadioDot.
        /// </summary>
        public SignupViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            plans = stripe.getStripePlans();
            yearlyDiscountCoupon = stripe.checkCouponExists(YearlySubscriptionCouponName);


            RadioFilter = StripeSubscriptionTypeEnum.year;

            CancelCommand = new RelayCommand(CloseWindow);
            SignUpCommand = new RelayCommand(signup);
            validateCouponCommand = new RelayCommand(validateCoupon);
            validateReferralCommand = new RelayCommand(validateReferralCode);
            SelectYearlyCommand = new RelayCommand(SelectYearly);
            SelectMonthlyCommand = new RelayCommand(SelectMonthly);
        }

        /// <summary>
        /// Sends the code in a GET call and returns the staff on the response; callers treat null
        /// as an unknown code.
        /// </summary>
        private Staff checkReferralCodeExists(string refCode)
        {
            PHAPIResponse currentResult = CylaNexAPI.callPHAPI(RestSharp.Method.Get, PHAPIStaff.CheckReferralCodeV215, refCode, null, "", "", false);
            return currentResult.staff;
        }

        private void SelectYearly()
        {
            RadioFilter = StripeSubscriptionTypeEnum.year;
        }
        private void SelectMonthly()
        {
            RadioFilter = StripeSubscriptionTypeEnum.month;
        }

        /// <summary>
        /// Each step needs the result of the one before: the customer ID feeds the subscription,
        /// and the subscription fields are copied onto chemist before it is mapped into the
        /// registration request. Any failure shows a warning and returns, leaving the window open.
        /// </summary>
        private void signup()
        {
            if (checkRequiredFields())
            {
                chemist.stripeCusID = stripe.createStripeCus(chemist);
                if (!string.IsNullOrEmpty(chemist.stripeCusID))
                {
                    string couponID = currentStripeCoupon == null ? string.Empty : currentStripeCoupon.id;
                    StripeSubscription sub = stripe.createStripeSubscription(selectedPlan, chemist.stripeCusID, couponID);
                    if (sub != null)
                    {
                        chemist.stripeSubID = sub.id;
                        chemist.stripeSubStatus = sub.status;
                        // Reads trial_end as a Unix timestamp for the next payment date; .Value
                        // throws InvalidOperationException if the subscription has no trial end.
                        chemist.stripeNextPayment = sub.trial_end.Value.UnixTimeStampToDateTime();
                        chemist.stripeCoupon = couponID;

                        var createResult = createNewPharmacy();
                        if (createResult.Item1)
                        {
                            // Stored at registry level and shown to the user again in the final
                            // message.
                            CalnetecLocalSettings.RegistryLevel.TAC = createResult.Item2;

                            // Fetched before the message boxes. If it comes back empty, a warning
                            // replaces opening the browser.
                            string cardURL = stripe.getStripeURL(chemist.stripeCusID);
                            msgBox.Show(currentWindow, "Account Created", MessageBoxButton.OK, false);

                            msgBox.Show(currentWindow, "Calnetec will open a secure browser to enter your credit card details. Please click the 'Add Payment Method' button on the webpage." + Environment.NewLine + Environment.NewLine + "You will not be charged until the end of the FREE trial.  You may cancel at any time.", MessageBoxButton.OK, false);
                            msgBox.Show(currentWindow, "Please close the web browser after entering card details to return to Calnetec.", MessageBoxButton.OK, false);
                            if (!string.IsNullOrEmpty(cardURL))
                            {
                                Utility.openURL(cardURL);
                            }
                            else
                            {
                                ServiceManager.ShowNotification("Error opening payment page, please continue to use Calnetec. Access to payments can be done from inside Calnetec in SETTINGS", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                            }
                        }
                        else
                        {
                            ServiceManager.ShowNotification("Failed to create Pharmacy Account", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                            return;
                        }
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to create Stripe subscription", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                        return;
                    }
                }
                else
                {
                    ServiceManager.ShowNotification("Failed to create Stripe account", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                    return;
                }

                // Reached only on full success, because every failure branch above returns.
                msgBox.Show(currentWindow, "You can now install Calnetec on more terminals", MessageBoxButton.OK, false);
                msgBox.Show(currentWindow, "Please use this Terminal Activation Code (TAC) to connect terminals to your account: " + CalnetecLocalSettings.RegistryLevel.TAC + " - write this down now!", MessageBoxButton.OK, false);
                CloseWindow();
            }
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        /// <summary>
        /// Copies the secure string into an unmanaged BSTR, reads it into a managed string, and
        /// zeroes and frees the BSTR in finally even if reading throws.
        /// </summary>
        private string SecureStringToPlainText(SecureString secureString)
        {
            IntPtr unmanagedString = IntPtr.Zero;
            try
            {
                unmanagedString = Marshal.SecureStringToBSTR(secureString);
                return Marshal.PtrToStringBSTR(unmanagedString);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(unmanagedString);
            }
        }

        private (bool, string) createNewPharmacy()
        {
            // Set before mapping so the referral code is carried into the NewChemist request.
            chemist.referralCode = SelectedReferralCode;

            var request = Automapper.Map<NewChemist>(chemist);
            // The password goes as its own plain-text argument, not as part of the mapped request.
            PHAPIResponse result = CylaNexAPI.callPHAPI2(RestSharp.Method.Post, APICalls.Register.InsertChemist, string.Empty, request, string.Empty, SecureStringToPlainText(SecurePassword));
            if (result.Result)
            {
                return (true, result.TAC);
            }
            return (false, "");
        }

        public ICommand validateCouponCommand { get; }
        public ICommand validateReferralCommand { get; }
        public ICommand SelectYearlyCommand { get; }
        public ICommand SelectMonthlyCommand { get; }

        /// <summary>
        /// On success the staff is set, the coupon name is set before the coupon, and then the
        /// referral coupon is fetched. If Stripe lacks that coupon, assigning null clears the name
        /// again.
        /// </summary>
        private void validateReferralCode()
        {
            if (string.IsNullOrEmpty(enteredReferralCode))
            {
                ServiceManager.ShowNotification("No referral code entered", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                return;
            }
            var rc = checkReferralCodeExists(enteredReferralCode);
            if (rc != null)
            {
                ServiceManager.ShowNotification("Referral Code Accepted - Applying Coupon to subscription", Notification.Wpf.NotificationType.Information, string.Empty, NotificationLayout.Default);
                enteredReferralCode = string.Empty;
                selectedReferralStaff = rc;
                SelectedCouponName = ReferralCouponName;
                var coupon = stripe.checkCouponExists(ReferralCouponName);
                currentStripeCoupon = coupon;

                if (RadioFilter == StripeSubscriptionTypeEnum.month)
                {
                    // With referral staff set, the RadioFilter setter types in the referral coupon
                    // and validates it again, so a second "Coupon Accepted" notification follows.
                    RadioFilter = StripeSubscriptionTypeEnum.year;
                    ServiceManager.ShowNotification("Plan changed to yearly", Notification.Wpf.NotificationType.Information, string.Empty, NotificationLayout.Default);
                }
            }
            else
            {
                ServiceManager.ShowNotification("Referral Code is incorrect.", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
            }
        }

        private void validateCoupon()
        {
            if (string.IsNullOrEmpty(enteredCoupon))
            {
                ServiceManager.ShowNotification("No coupon entered", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
                return;
            }
            var coupon = stripe.checkCouponExists(enteredCoupon);
            // && binds tighter than ||. Any existing coupon other than the referral one is
            // accepted, and the referral coupon is accepted only if it exists and while referral
            // staff is set.
            if (coupon!=null && enteredCoupon != ReferralCouponName || (coupon != null && enteredCoupon == ReferralCouponName && selectedReferralStaff != null ))
            {                
                if (enteredCoupon != ReferralCouponName)
                {
                    // A coupon other than the referral one drops any referral, so the two kinds
                    // never combine.
                    selectedReferralStaff = null;
                }
                SelectedCouponName = enteredCoupon;
                // Cleared only after the name is copied into SelectedCouponName.
                enteredCoupon = string.Empty;
                
                currentStripeCoupon = coupon;

                ServiceManager.ShowNotification("Coupon Accepted: " + coupon.name, Notification.Wpf.NotificationType.Information, string.Empty, NotificationLayout.Default);
                if (RadioFilter == StripeSubscriptionTypeEnum.month)
                {
                    // Goes through the RadioFilter setter, so its toggle branch runs as well.
                    RadioFilter = StripeSubscriptionTypeEnum.year;
                    ServiceManager.ShowNotification("Plan changed to yearly", Notification.Wpf.NotificationType.Information, string.Empty, NotificationLayout.Default);
                }
            }
            else
            {
                 ServiceManager.ShowNotification("Coupon incorrect, or is expired.", Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
            }
        }

        /// <summary>
        /// Writes the discount result into the yearly plan, where zero falls back to the default
        /// price. It throws NullReferenceException if no yearly plan exists.
        /// </summary>
        private void updatePlanText()
        {
            this.plans.Where(p => p.interval.Equals(StripeSubscriptionTypeEnum.year.ToString())).FirstOrDefault().calculatedAmount = discountedValue;
        }

        /// <summary>
        /// Checks run in a fixed order, and only the first failure is reported. IsNullOrEmpty lets
        /// a field of spaces through.
        /// </summary>
        private bool checkRequiredFields()
        {
            if (!phoneAccept)
            {
                ValidationRejection("Error with Phone Number.");
                return false;
            }
            if (!emailAccept)
            {
                ValidationRejection("Error with Email Address.");
                return false;
            }
            if (!passAccept || !passSyntaxAccept)
            {
                ValidationRejection("Your password is not secure enough, please check requirements next to password input box by hovering over the Icon");
                return false;
            }

            if (string.IsNullOrEmpty(chemist.userName))
            {
                ValidationRejection("Please create a username");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.chemistName))
            {
                ValidationRejection("Please input Pharmacy name");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.address))
            {
                ValidationRejection("Please input address.");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.suburb))
            {
                ValidationRejection("Please input Suburb.");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.postcode))
            {
                ValidationRejection("Please input Postcode.");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.email))
            {
                ValidationRejection("Please input email.");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.phone))
            {
                ValidationRejection("Please input Phone Number.");
                return false;
            }
            if (string.IsNullOrEmpty(chemist.state))
            {
                ValidationRejection("Please select your State.");
                return false;
            }
            return true;
        }

        private void ValidationRejection(string errorText)
        {
            ServiceManager.ShowNotification(errorText, Notification.Wpf.NotificationType.Warning, string.Empty, NotificationLayout.Default);
        }
    }
}
