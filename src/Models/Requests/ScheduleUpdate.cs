/*
 * Carries the editable fields of an existing schedule, identified by scheduleID. Unlike
 * ScheduleInsert it has a next schedule date and no scheduledBy, scheduledDateString or
 * OrderLimit.
 */
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.Models.Requests
{
    public class ScheduleUpdate
    {

        public int scheduleID { get; set; }
        public int? originalChemOrderID { get; set; }
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public int prefContact { get; set; }
        public string itemName { get; set; }
        public int itemQuantity { get; set; }
        public string plu { get; set; }
        public string modelNumber { get; set; }
        public string colour { get; set; }
        public string itemDetails { get; set; }
        public string itemSize { get; set; }
        public string supplier { get; set; }
        public int categoryID { get; set; }
        public string startDateString { get; set; }
        /// <summary>
        /// Held as a string, so the caller formats the date; nothing here parses or checks it.
        /// </summary>
        public string nextScheduleDateString { get; set; }
        public string scheduleComments { get; set; }
        public int Frequency { get; set; }
        public ScheduleTypes ScheduleType { get; set; }
    }
}
