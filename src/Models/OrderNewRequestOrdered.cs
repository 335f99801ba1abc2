/*
 * Request body for creating an order that has already been placed with a supplier. Besides the
 * fields of a plain new order, it carries who ordered it and when, the latest expected arrival
 * date, a backorder flag, supplier and supplier reference, and order comments.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models {
	/// <summary>
	/// Contains all orders related functions, when when order is already ordered from a supplier.
	/// </summary>
	public class OrderNewRequestOrdered {
		// Standard
		public OrderStatus newOrderStatus { get; set; }
        // Patient
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public int prefContact { get; set; }
        // ------------
        // Item
        public string itemName { get; set; }
		public int itemQuantity { get; set; }
		public string itemDetails { get; set; }
		public string itemSize { get; set; }
		public string plu { get; set; }
		public string modelNumber { get; set; }
		public string colour { get; set; }
		// Deposit
		public decimal amountPaid { get; set; }
		public bool isFullyPaid { get; set; }
		// User 
		public int requestedBy { get; set; }
		public int orderedBy { get; set; }
		/// <summary>
		/// All three dates travel as strings, so they are sent in whatever format the caller writes
		/// into them.
		/// </summary>
		public String requestedDateString { get; set; }
		public String orderedDateString { get; set; }
		public String etaMaxDateString { get; set; }
		/// <summary>
		/// Defaults to false when the caller does not set it.
		/// </summary>
		public bool isBackorder { get; set; } = false;
		public bool reorder { get; set; } = false;
		// Standard
		public bool payBeforeNotify { get; set; } = false;
		public int categoryID { get; set; }
		public bool onHold { get; set; }
		public string supplier { get; set; }
		public string supplierRef { get; set; }
		public string orderComments { get; set; }
		// legacy
		public int? scheduleID { get; set; }
	}
}
