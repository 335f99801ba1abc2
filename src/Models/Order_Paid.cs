/*
 * Request body recording payment of an order. The paid date string starts as null.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models {
	public class Order_Paid {
		public int paidBy { get; set; }
		public string paidDateString { get; set; } = null;
		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }


	}
}
