/*
 * Holds one scheduled SMS with its message, linked order, list and chem order IDs, contact-log
 * details, status, send and creation times, completion flag and recipient.
 */
using System;
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models.Lists
{
    public class SMSSchedule
    {
        public int SMSScheduleId { get; set; }
        public string? MessageText { get; set; }
        public string? MessageType { get; set; }
        public int orderID { get; set; }
        public int listID { get; set; }
        public int chemOrderID { get; set; }
        public string contacted { get; set; }
        public string contactLogComments { get; set; }
        public int contactType { get; set; }
        public SMSScheduleStatus Status { get; set; }
        public DateTime SMSscheduleDateTime { get; set; }
        public string scriptNumber { get; set; }
        public string? firstName { get; set; }
        public string? lastName { get; set; }
        public bool SMSscheduleCompleted { get; set; }
        public DateTime SMSscheduleCreatedDateTime { get; set; }
        public string? phone { get; set; }
        /// <summary>
        /// Derived from logOrigin on each read, so it always matches that enum and changes only
        /// when logOrigin is set.
        /// </summary>
        public int contactLogType => (int)logOrigin;
        public ContactLogOriginEnum logOrigin { get; set; }
    }
}
