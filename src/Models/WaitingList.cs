/*
 * Describes one waiting-list order batch. It holds the item, supplier, comments, active and
 * tracking flags, and counts of orders, quantity and remaining orders. It also holds custom SMS
 * texts for added, reminder and arrived messages; its dates arrive as strings.
 */
namespace SpecialOrders_Calnetec.Models {
	public class WaitingList {
		
		
		public int orderBatchID { get; set; }
		public string itemName { get; set; }
		public string supplier { get; set; }
		public string comments { get; set; }
        public bool active { get; set; }
		public string expectedETA { get; set; }
		public string dateCreated { get; set; }
		public int currentOrders { get; set; }
		public int totalQuantity { get; set; }
		public bool trackCollections { get; set; }
		public int ordersRemaining { get; set; }
		public string customAddedSMS { get; set; }
		public string customReminderSMS { get; set; }
		public string customArrivedSMS { get; set; }
	}
}
