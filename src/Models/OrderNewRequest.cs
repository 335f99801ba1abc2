/*
 * Request body for creating a new order. It flattens patient contact details, item details,
 * deposit, requester, category and hold state into one object.
 */
using SpecialOrders_Calnetec.Models.Enums;
using System;

namespace SpecialOrders_Calnetec.Models {
	/// <summary>
	/// Contains all orders related functions
	/// </summary>
	public class OrderNewRequest {

		// Standard
		public OrderStatus newOrderStatus { get; set; }
        // Patient
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        /// <summary>
        /// Contact preference is carried as a plain integer code.
        /// </summary>
        public int prefContact { get; set; }
        // -------------
        // Item
        public string itemName { get; set; }
		public int itemQuantity { get; set; }
		public string itemDetails { get; set; }
		public string itemSize { get; set; }
		public string plu { get; set; }
		public string modelNumber { get; set; }
		public string colour { get; set; }
		// Deposit
		public decimal amountPaid { get; set; } = 0;
		public bool isFullyPaid { get; set; }
		public int requestedBy { get; set; }
		/// <summary>
		/// The requested date travels as text, not DateTime, so the caller must format it before
		/// sending.
		/// </summary>
		public String requestedDateString { get; set; }
		public bool reorder { get; set; }
		// Standard
		public bool payBeforeNotify { get; set; }
        public int categoryID { get; set; }
        /// <summary>
        /// Sent together with payBeforeNotify and categoryID under the standard group; both
        /// booleans default to false when not set.
        /// </summary>
        public bool onHold { get; set; }
		// Legacy
		public int? scheduleID { get; set; }

	}
}
