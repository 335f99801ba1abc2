/*
 * Request bodies for waiting lists. The update form names its batch by orderBatchID and can change
 * the active flag; the insert form has neither field.
 */
namespace SpecialOrders_Calnetec.Models {
	public class WaitingList_Update {

		public string itemName { get; set; }
		public string comments { get; set; }
        public bool active { get; set; }
		public bool trackCollections { get; set; }
		public int orderBatchID { get; set; }

	}

	public class WaitingList_Insert {
		
		public string itemName { get; set; }
		public string comments { get; set; }
		public bool trackCollections { get; set; }

	}
}
