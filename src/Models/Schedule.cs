using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Linq;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Essentially a wrapper to the db model Schedule. The patient's item that is on a Scheduled order.
    /// </summary>
    public class Schedule
    {
		/// <summary>
		/// Key of the schedule. The other fields are copied into each order the schedule creates.
		/// </summary>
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
		/// <summary>
		/// User's name that created the order
		/// Not in db
		/// </summary>
		public string scheduledByName { get; set; }
		/// <summary>
		/// User Id who created the order
		/// </summary>
		public int? scheduledBy { get; set; }
		/// <summary>
		/// Date the order schedule was created
		/// </summary>
		public DateTime? scheduledDate { get; set; }
		/// <summary>
		/// Date the order schedule was created as a mysql friendly string
		/// Not in db
		/// </summary>
		public string scheduledDateString { get { return scheduledDate.ToMySQLString(); } }
		public int categoryID { get; set; }
		/// <summary>
		/// Is Schedule still tracking for orders.
		/// </summary>
		public bool IsActive { get; set; }
		/// <summary>
		/// Next date to create an order for the scheduled item
		/// </summary>
		public DateTime? nextScheduleDate { get; set; }
		/// <summary>
		/// Date in which the schedule was deactivated
		/// </summary>
		public DateTime? deactivatedDate { get; set; }
		/// <summary>
		/// Date the schedule will create a new order. The original order comes from this date and forward.
		/// </summary>
		public DateTime? startDate { get; set; }
		/// <summary>
		/// <see cref="deactivatedDate"/>
		/// Not in db
		/// </summary>
		public string deactivatedDateString { get { return deactivatedDate.ToMySQLString(); } }
		/// <summary>
		/// <see cref="startDate"/>
		/// Not in db
		/// </summary>
		public string startDateString { get { return startDate.ToMySQLString(); } }
		/// <summary>
		/// <see cref="nextScheduleDate"/>
		/// Not in db
		/// </summary>
		public string nextScheduleDateString { get { return nextScheduleDate.ToMySQLString(); } }
		/// <summary>
		/// User id of the user that deactivated the schedule
		/// </summary>
		public int? deactivatedBy { get; set; }
		/// <summary>
		/// Username of the user that deactivated the schedule
		/// Not in db
		/// </summary>
		public string deactivatedByName { get; set; }
		/// <summary>
		/// The schedule comments
		/// </summary>
		public string scheduleComments { get; set; }
		/// <summary>
		/// Frequency of the scheduled orders. What the ScheduleType is counted in.
		/// Examples: ScheduleTypes = WEEK, ScheduleType = 2. This is every 2 weeks. ScheduleType = 6. This is every 6 weeks.
		/// </summary>
		public int Frequency { get; set; }
		/// <summary>
		/// Determines what the <see cref="Frequency"/> is counted by.
		/// </summary>
		public ScheduleTypes ScheduleType { get; set; }
		/// <summary>
		/// The maximum amount of times the Schedule will create a new order.
		/// </summary>
		public int OrderLimit { get; set; }
		/// <summary>
		/// How many orders that have been created for this schedule -1.
		/// </summary>
		public int? OrderCount { get; set; }
	}

	/// <summary>
	/// Enum values are also used in database to determine how orders are scheduled. 0 = Weekly, 1 = Monthly, 2 = Yearly
	/// are the older types; the app now offers 3 = Once off, 4 = Every X days, 5 = On day X of the month and
	/// 6 = Every X weeks on the start date's weekday.
	/// </summary>
	public enum ScheduleTypes
	{
		WEEK = 0,
		MONTH,
		YEAR,
		OnceOff,
		EveryXDays,
		OnDayX,
		OnDayTypeX
	}
}
