/*
 * Carries search criteria: a date range as strings, name, script, item, PLU and supplier text, and
 * a nullable category ID.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class AdvancedSearchRequest
    {

        public string DateFromString { get; set; }
        public string DateToString { get; set; }
        public string FirstName  { get; set; }
        public string LastName  { get; set; }
        public string ScriptNumber  { get; set; }
        public string ItemName  { get; set; }
        public string plu  { get; set; }
        public string Supplier  { get; set; }
        public int? CategoryID  { get; set; }
    }
}
