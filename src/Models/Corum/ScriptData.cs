/*
 * Carries one script record: patient names and phone, a trade name, script and person identifiers,
 * and prescribed and dispensed dates as plain settable properties.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Corum
{
    public class ScriptData
    {
        public string ScriptID { get; set; }
        public string PersonID { get; set; }
        public string LastName { get; set; }
        public string tradename { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
        public string ScriptNumber { get; set; }
        public DateTime DatePrescribed { get; set; }
        public DateTime DateDispensed { get; set; }
    }
}
