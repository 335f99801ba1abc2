/*
 * Holds one script log entry with computed display values: "check" when ordered, the added time
 * formatted by ToMySQLString, and the entry's age.
 */
using System;

namespace SpecialOrders_Calnetec.Models.Dispense_Models
{
    public class FredNXTScriptLog
    {
        public int qScriptID { get; set; }
        public string fredScriptID { get; set;}
        public string comment { get; set;}
        public int staffID { get; set;}
        public bool isOrdered { get; set;}
        public string isOrderedTick => isOrdered ? "check" : "";
        public DateTime dateTimeAdded { get; set; }
        public string staffAddedName { get; set;}
        public string dateTimeAddedString => DateTimeExtensions.ToMySQLString(dateTimeAdded);
        /// <summary>
        /// Recomputed from the current clock on each read and rounded to one decimal, so an entry
        /// added 90 seconds ago reads 1.5.
        /// </summary>
        public double scriptAge => Math.Round((DateTime.Now - dateTimeAdded).TotalMinutes,1);
    }
}
