/*
 * Holds one dispensed script. scriptNo and scriptNumber are read-only aliases that both return
 * ScriptId, so the same value can be read under the names other script types use.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Posworks
{
    public class posworksScriptData
    {
        public string ScriptId { get; set; }
        public string scriptNo => ScriptId;
        public DateTime DispensedDate { get; set; }
        public DateTime PrescribedDate { get; set; }
        public string PatientId { get; set; }
        public string patientFirstName { get; set; }
        public string patientSurname { get; set; }
        public string LastName { get; set; }
        public string DrugDescriptionDispensed { get; set; }
        public string FirstName { get; set; }
        public string scriptNumber => scriptNo;
    }
}
