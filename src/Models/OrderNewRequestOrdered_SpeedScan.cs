using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Linq;

namespace SpecialOrders_Calnetec.Models {
	/// <summary>
	/// Contains all orders related functions, when when order is already ordered from a supplier using SpeedScan
	/// </summary>
	/// 
	public class OrderNewRequestOrdered_SpeedScan {
		// Standard
		public OrderStatus newOrderStatus { get; set; }
		// Patient
		public string firstName { get; set; }
		/// <summary>
		/// An ordered request for SpeedScan. It has supplier fields but no deposit amount.
		/// </summary>
		public string lastName { get; set; }
		public string phone { get; set; }
		public int prefContact { get; set; }
		// -------------
		// Item
		public string itemName { get; set; }
		public int itemQuantity { get; set; }
		// User 
		public int requestedBy { get; set; }
		public int orderedBy { get; set; }
		public String requestedDateString { get; set; }
		public String orderedDateString { get; set; }
		/// <summary>
		/// Date values are strings formatted by the caller.
		/// </summary>
		public String etaMaxDateString { get; set; }
		public bool isBackorder { get; set; } = false;
		// Standard
		public int categoryID { get; set; }
		public string supplier { get; set; }
		public string orderComments { get; set; }
		// Speedscan
		public string scriptNumber { get; set; }
		public bool isFullyPaid { get; set; }
	}
}
