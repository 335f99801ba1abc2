/*
 * Request body for an overdue order: who handled it, when, and its new status.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models {
	public class Order_OverdueFixed {

		public int orderID { get; set; }
		public OrderStatus newOrderStatus { get; set; }
		public String overdueDateString { get; set; }
		public int overdueBy { get; set; }


	}
}
