/*
 * Holds report filters; the two date strings start empty rather than null, while the other fields
 * keep their defaults.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models.Requests
{
    public class ReportRequest
    {
        public string dateStartString { get; set; } = "";
        public string dateEndString { get; set; } = "";
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string itemName { get; set; }
        public int minQty { get; set; }
    }

}
