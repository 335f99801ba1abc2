/*
 * Request body recording receipt of an order: who received it, when, the location ID, comments,
 * collection notes and new status.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models {
	public class Order_Received {
		public int receivedBy { get; set; }
		public string receivedDateString { get; set; }
		public int locationID { get; set; }
		public string orderComments { get; set; }
		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }
		public string CollectNotes { get; set; }
	}
}
