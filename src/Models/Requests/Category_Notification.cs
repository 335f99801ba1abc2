namespace SpecialOrders_Calnetec.Models.Requests
{
    /// <summary>
    /// Body of the category e-mail sent when a new request enters a category that has an e-mail
    /// address.
    /// </summary>
    public class Category_Notification
    {
        public string categoryName { get; set; }
        public string chemistName { get; set; }
        public string chemOrderID { get; set; }
        public string fullName { get; set; }
        public string phone { get; set; }
        public string email { get; set; }
    }
}
