/*
 * Holds Stripe customer, coupon and subscription data as plain settable properties. The lower-case
 * and snake_case names on StripeCoupon and StripeSubscription match Stripe's own JSON field names.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public class StripeInfo
    {
        public string stripeCusID { get; set; }
        public string url { get; set; }
        public List<StripePlan> plans { get; set; }
        public StripeSubscription StripeSubscription { get; set; }
        public string plan { get; set; }
        public bool hasPayMethod { get; set; }
        public string id { get; set; }
        public string coupon { get; set; }
    }

    public class StripeCoupon
    {
        public string id { get; set; }
        public string name { get; set; }
        /// <summary>
        /// Nullable because a Stripe coupon sets only one of percent_off and amount_off, and leaves
        /// the other empty.
        /// </summary>
        public int? percent_off { get; set; }
        public int? amount_off { get; set; }
        public bool valid { get; set; }
        public string ErrorMessage { get; set; }
    }

    public class StripeURLRequest
    {
        public string stripeCusID { get; set; }
    }

    public class StripeSubscription
    {
        public string id { get; set; }
        public string status { get; set; }
        /// <summary>
        /// A Unix timestamp in seconds, as Stripe sends it. It is null when the subscription has no
        /// trial.
        /// </summary>
        public long? trial_end { get; set; }
    }


}
