/*
 * Request body recording who finalised an order, when, its new status and collection notes.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models {
	public class Order_Finalised {

		public int finalisedBy { get; set; }
		public string finalisedDateString { get; set; }
		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }
		public string CollectNotes { get; set; }


	}

}
