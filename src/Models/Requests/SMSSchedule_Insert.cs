/*
 * Describes a new SMS schedule entry and exposes its dates both as DateTime values and as computed
 * strings, so the formatted forms always follow the dates set.
 */
using System;
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models.Requests
{
    public class SMSSchedule_Insert
    {
        public string? MessageText { get; set; }
        public string? MessageType { get; set; }
        public string contactLogComments { get; set; }
        public int contactType { get; set; }
        public int contactLogType => (int)logOrigin;
        public ContactLogOriginEnum logOrigin { get; set; }
        public string scriptNumber { get; set; }
        public string? firstName { get; set; }
        public string? lastName { get; set; }
        public string? phone { get; set; }
        public DateTime SMSscheduleDateTime { get; set; }
        /// <summary>
        /// Converts to UTC first, so this string differs from SMSscheduleDateTimeStringLocal by the
        /// local offset; ToUniversalTime treats a DateTime of Unspecified kind as local time.
        /// </summary>
        public string SMSscheduleDateTimeString => SMSscheduleDateTime.ToUniversalTime().toUTCString();
        public string SMSscheduleDateTimeStringLocal => SMSscheduleDateTime.ToMySQLString();
        public DateTime SMSScheduleCreatedDateTime { get; set; }
        public string SMSScheduleCreatedDateString => SMSScheduleCreatedDateTime.ToMySQLString();
    }
}
