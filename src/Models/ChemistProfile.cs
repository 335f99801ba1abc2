/*
 * Defines the pharmacy profile that is read from JSON, plus a smaller dashboard type. Properties
 * without attributes bind by their own names under Newtonsoft's default matching, so renaming one
 * changes which JSON key it reads. Only stripeSubStatus has a custom conversion.
 */
using System;
using Newtonsoft.Json;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Pharmacy account profile and settings; read with Newtonsoft.Json, stripeSubStatus from
    /// Stripe's status strings.
    /// </summary>
    public class ChemistProfile
    {
        public string chemistName { get; set; }
        public string userName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Not nullable, so a profile with no payment date holds DateTime.MinValue rather than
        /// null.
        /// </summary>
        public DateTime stripeNextPayment { get; set; }
        /// <summary>
        /// The mapping from incoming strings to enum values lives in StripeSubStatusConverter, so
        /// any new status string has to be handled there.
        /// </summary>
        [JsonConverter(typeof(StripeSubStatusConverter))]
        public StripeSubStatus stripeSubStatus { get; set; }
        public bool freeUser { get; set; }

        public bool emailValidated { get; set; }
        public string chemSMSName { get; set; }
        public bool SMSRequest { get; set; }
        public bool SMSOrder { get; set; }
        public bool SMSAccept { get; set; }
        public bool SMSFinalise { get; set; }
        public bool SMSSpeedScanOrder { get; set; }
        public bool SMSOrderListNew { get; set; }
        public bool SMSOrderListArrived { get; set; }
        public bool printSpeedScanNote { get; set; }
        public int contactPrefDefault { get; set; }
        public int locationDefault { get; set; }
        public string supplierDefault { get; set; }
        public int etaDefaultDays { get; set; }
        public int categoryDefault { get; set; }
        public bool finaliseSpeedScan { get; set; }
        public bool trackWaitingListCollections { get; set; }
        public bool ListSortByOrderNumber { get; set; }
        public bool PrintDuplicateSpeedScanNote { get; set; }
        public bool allowSMSResponse { get; set; }
        public int speedScanDefault { get; set; }
        public bool depositRequired { get; set; }
        public int depositPercent { get; set; }
        public bool requestReceipt { get; set; }
        public string localWarning { get; set; }
        public int waitingListWindow { get; set; }
        public int waitingListReminderWindow { get; set; }
        public bool isSMSNameApproved { get; set; }
        public SMSProviderEnum SMSProviderOverride { get; set; }
        
        public string SMSDedicatedNumber {  get; set; }
        /// <summary>
        /// Nullable, so an absent or null value means no template is chosen, which is different
        /// from template 0.
        /// </summary>
        public int? defaultSMSTemplate { get; set; }
        public bool authRequired { get; set; }
        public ThemeEnum theme { get; set; }
        public bool useFredBacklog { get; set; }
    }

    /// <summary>
    /// Carries four of the profile's fields under the same names and types as ChemistProfile, so
    /// the same JSON keys fill either type.
    /// </summary>
    public class ChemistProfileDashboardDetails
    {
        public SMSProviderEnum SMSProviderOverride { get; set; }
        public bool allowSMSResponse { get; set; }
        public ThemeEnum theme { get; set; }
        public string localWarning { get; set; }
    }
}
