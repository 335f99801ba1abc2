/*
 * Holds a script record's identifiers, patient names, mobile phone and description as plain
 * strings, with no parsing or checks.
 */
namespace SpecialOrders_Calnetec.Models.FredPlus
{
    public class FredNXTScriptData
    {
        public string ScriptID { get; set; }
        public string PersonID { get; set; }
        public string LastName { get; set; }
        public string Description { get; set; }
        public string MobilePhone { get; set; }
        public string FirstName { get; set; }
        public string ScriptNumber { get; set; }
    }
}
