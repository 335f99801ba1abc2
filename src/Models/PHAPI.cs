/*
 * Groups the types returned by a PHAPI call as nested classes, so outside code refers to them as
 * PHAPI.PHAPIResponse and PHAPI.appURL. The response bundles a result flag with optional Stripe,
 * staff and token data.
 */
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.Models
{
    public class PHAPI
    {
        public class PHAPIResponse
        {
            public bool Result { get; set; }
            public string validationToken { get; set; }
            public string TAC { get; set; }
            public StripeInfo stripeInfo { get; set; }
            public List<appURL> appURLS { get; set; }
            public StripeCoupon StripeCoupon { get; set; }
            public Staff staff { get; set; }
            public TokenHeaders tokenHeaders { get; set; }

        }

        public class appURL
        {
            public string name { get; set; }
            public string URL { get; set; }
        }

        
    }
}
