/*
 * Describes one contact log entry as read back. It records the person and the related order,
 * chemist order or waiting-list order, the message and its type, whether contact was made, and
 * when.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class contactLogData
    {
		public string messageType { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public long orderID { get; set; }
		/// <summary>
		/// Nullable, unlike orderID and waitingListOrderID, so an entry can have no chemist order.
		/// </summary>
		public long? chemOrderID { get; set; }
		public long waitingListOrderID { get; set; }
		public string logMessageText { get; set; }
		public string logMessageID { get; set; }
		public bool contacted { get; set; }
		public string contactLog { get; set; }
		public int contactType { get; set; }
		public string scriptNumber { get; set; }
		public DateTime contactDateTime { get; set; }
		/// <summary>
		/// Formats contactDateTime with ToMySQLString each time it is read; nothing is stored
		/// separately.
		/// </summary>
		public string contactDateTimeString { get { return contactDateTime.ToMySQLString(); } }
		public ContactLogMessageType contactLogType { get; set; }
	}
}
