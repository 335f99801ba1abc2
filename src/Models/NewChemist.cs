/*
 * Carries the fields for signing up a new pharmacy account. Unlike ChemistProfile, every value
 * here is a plain string, including stripeNextPayment and stripeSubStatus. This type therefore
 * does no date or enum conversion of its own.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class NewChemist
    {
        public string chemistName { get; set; }
        public string userName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string stripeNextPayment { get; set; }
        public string chemistPass { get; set; }
        public string stripeCusID { get; set; }
        public string stripeSubStatus { get; set; }
        public string chemSMSName { get; set; }
        public string stripeSubID { get; set; }
        public string referralCode { get; set; }
        public string stripeCoupon { get; set; }
        public string stripeCouponID { get; set; }
        
    }
}
