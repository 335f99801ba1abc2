/*
 * Request body recording who deleted an order, when, and its new status.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models {
	public class Order_Delete {
		public int deletedBy { get; set; }
		public String deletedDateString { get; set; }
		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }


	}
}
