/*
 * Groups the data returned for the dashboard: SMS provider settings, button counts, global warning
 * text, chemist profile details and waiting lists. DashboardButtonValues holds a count for each
 * order state and the raw schedule list. ScheduleAlerts is worked out from that list on every
 * read, so only ScheduleList needs filling.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SpecialOrders_Calnetec.Models
{
    public class DashboardValues
    {
		public SMSProviderDetails SMSSettings { get; set; }
		public DashboardButtonValues dashboardButtonValues { get; set; }
		public GlobalWarningInfo globalWarningInfo { get; set; }
		public ChemistProfileDashboardDetails chemistProfileDashboardDetails  { get; set; }
		public List<WaitingList> waitingLists { get; set; }
	}


	public class DashboardButtonValues
	{
		/// <summary>
		/// Starts empty so ScheduleAlerts can be read before any schedules are assigned. For
		/// example, if today is the 10th, schedules dated the 9th, 10th and 11th give
		/// ScheduleAlerts 2.
		/// </summary>
		public List<Schedule> ScheduleList { get; set; } = new List<Schedule>();
		public int ToOrder { get; set; }
		public int Overdue { get; set; }
		public int ToReceive { get; set; }
		public int ToCollect { get; set; }
		public int SMSResponses { get; set; }
		public int AwaitingPayment { get; set; }
		public int OnHold { get; set; }
		/// <summary>
		/// Counts schedules due today or earlier; a schedule with no nextScheduleDate is not
		/// counted.
		/// </summary>
		public int ScheduleAlerts { get { return ScheduleList.Count > 0 ? ScheduleList.Where(x => x.nextScheduleDate?.Date <= DateTime.Today).Count() : 0; } }
        /// <summary>
        /// Scheduled Message Count
        /// </summary>
        public int SMSSchedule { get; set; }
    }
}
