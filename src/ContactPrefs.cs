/*
 * Pairs a numeric contact preference ID with its contact type text.
 */
namespace SpecialOrders_Calnetec
{
    public class ContactPrefs
    {
        public int contactPrefID { get; set; }
        public string ContactType { get; set; }
    }
}
