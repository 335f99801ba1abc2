/*
 * Builds a contact log entry for insertion. Setting messageTypeEnum also writes its name into
 * messageType, and contactLogType exposes logOrigin as an int. Callers therefore set the enums,
 * and the string and integer forms follow.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class contactLogInsert
    {
		private ContactLogMessageType _messageTypeEnum;
		public string messageType { get; set; }
        public ContactLogMessageType messageTypeEnum
        {
            get { return _messageTypeEnum; }
            set 
			{
				// Only a changed value rewrites messageType, so assigning the enum's default value
				// to a new object leaves messageType null.
				if(_messageTypeEnum != value)
				{
					_messageTypeEnum = value;
					messageType = value.ToString();
				}

			}
        }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public long orderID { get; set; }
		/// <summary>
		/// Defaults to 0 rather than null, and scriptNumber defaults to an empty string.
		/// </summary>
		public long? chemOrderID { get; set; } = 0;
		public string scriptNumber { get; set; } = "";
		public long waitingListOrderID { get; set; }
		public string logMessageText { get; set; }
		public string logMessageID { get; set; }
		public bool contacted { get; set; }
		public string contactLogComments { get; set; }
		public int contactLogType { get { return (int)this.logOrigin; } }
		public ContactLogOriginEnum logOrigin { get; set; }
		public int contactType { get; set; }
		/// <summary>
		/// Defaults to one minute before the object is created. For example, an object created at
		/// 10:00 gets 09:59.
		/// </summary>
		public DateTime contactDateTime { get; set; } = System.DateTime.Now.AddMinutes(-1);
		public string contactDateTimeString { get { return contactDateTime.ToMySQLString(); } }
		

	}
}
