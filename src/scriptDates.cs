/*
 * Carries a date range as two strings, with no parsing or checks.
 */
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec
{
    public class scriptDates
    {
        public string dateFrom { get; set; }
        public string dateTo { get; set; }
    }
}
