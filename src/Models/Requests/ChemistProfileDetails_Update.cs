namespace SpecialOrders_Calnetec.Models.Requests
{
    /// <summary>
    /// The profile fields the pharmacy can edit; the subscription fields are left to the server.
    /// </summary>
    public class ChemistProfileDetails_Update
    {
        public string chemistName { get; set; }
        public string userName { get; set; }
        public string address { get; set; }
        public string suburb { get; set; }
        public string postcode { get; set; }
        public string state { get; set; }
        public string email { get; set; }
        public string phone { get; set; }
        public string chemSMSName { get; set; }
        public bool authRequired { get; set; }
    }
}
