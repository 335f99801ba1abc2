/*
 * Describes one received SMS reply. It carries the sender's name, script number, item, message
 * type and the order or order batch it belongs to; isSelected starts as false.
 */
using System;

namespace SpecialOrders_Calnetec.Models
{
    public class SMSResponse
    {
		public string messageText { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string scriptNumber { get; set; }
		public int chemOrderID { get; set; }
		public int orderID { get; set; }
		public int responseID { get; set; }
		public DateTime responseDateTime { get; set; }
		public int orderBatchID { get; set; }
		public string itemName { get; set; }
		public bool isSelected { get; set; } = false;
		public bool isOrderBatch { get; set; }
		public string messageType { get; set; }

		

	}
}
