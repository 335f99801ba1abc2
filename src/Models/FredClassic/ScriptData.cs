/*
 * Holds a script record whose dates arrive as raw strings; DateDispensed and DatePrescribed trim
 * and parse those strings on every read.
 */
using System;
using PH.Common.Extensions;

namespace SpecialOrders_Calnetec.Models.FredClassic
{
    public class ScriptData
    {
        public string ScriptID { get; set; }
        public string PersonID { get; set; }
        public string LastName { get; set; }

        public string tradename { get; set; }
        public string PhoneNumber { get; set; }
        public string FirstName { get; set; }
         public string srxno { get; set; }
        public string sdispdate { get; set; }
        /// <summary>
        /// A null sdispdate throws NullReferenceException at Trim, so the string must be set before
        /// this date is read.
        /// </summary>
        public DateTime DateDispensed => sdispdate.Trim().FredClassicToDateTime();
        public string srxdate { get; set; }
        public DateTime DatePrescribed => srxdate.Trim().FredClassicToDateTime();
    }
}
