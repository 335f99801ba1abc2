/*
 * Request body for creating a new order through SpeedScan. It drops item specifics, deposit amount
 * and hold state, and adds a script number and order comments.
 */
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec.Models {
	/// <summary>
	/// Contains all orders related functions, when using SpeedScan.
	/// </summary>
	public class OrderNewRequest_SpeedScan {
		// Standard
		public OrderStatus newOrderStatus { get; set; }
        // Patient
        public string firstName { get; set; }
        public string lastName { get; set; }
        public string phone { get; set; }
        public int prefContact { get; set; }
        // -------------
        // Item
        public string itemName { get; set; }
		public int itemQuantity { get; set; }
		// Deposit
		public bool isFullyPaid { get; set; }
		public int requestedBy { get; set; }
		public string requestedDateString { get; set; }
		// Standard
		public int categoryID { get; set; }
        // SpeedScan
        public string scriptNumber { get; set; }
		public string orderComments { get; set; }
	}
}
