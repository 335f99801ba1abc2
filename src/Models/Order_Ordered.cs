/*
 * Request body marking an order as placed with a supplier. It records who ordered it, when, the
 * expected arrival date and the backorder flag.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models {
	public class Order_Ordered {
		public int orderedBy { get; set; }
		public string orderedDateString { get; set; }
		public string etaMaxDateString { get; set; }
		public bool isBackorder { get; set; }
		public string supplier { get; set; }
		public string supplierRef { get; set; }
		public string orderComments { get; set; }
		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }


	}
}
