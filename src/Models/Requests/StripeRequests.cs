/*
 * Groups four chemist-profile request shapes: a new Stripe customer, a Stripe subscription with
 * plan and coupon, a billing session for a Stripe customer ID, and a password reset by email.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class ChemistProfile_NewStripeCustomer
    {
        public string chemistName{ get; set; }
        public string email{ get; set; }
        public string userName{ get; set; }
    }

    public class ChemistProfile_NewStripeSubscription
    {
        public string stripeCusID{ get; set; }
        public string plan{ get; set; }
        public string coupon{ get; set; }
    }

    public class ChemistProfile_NewStripeBillingSession
    {
        public string stripeCusID{ get; set; }
    }

    public class ChemistProfile_PasswordReset
    {
        public string email{ get; set; }
    }
}
