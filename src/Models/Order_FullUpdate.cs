/*
 * Request body that rewrites every editable field of an existing order, identified by orderID, in
 * one call. It covers patient, item, supplier, payment, arrival and location details. It carries
 * no status or acting user.
 */
namespace SpecialOrders_Calnetec.Models {
	public class Order_FullUpdate {


		public int orderID { get; set; }
		public string firstName { get; set; }
		public string lastName { get; set; }
		public string phone { get; set; }
		public int prefContact { get; set; }
		public string itemName { get; set; }
		public int itemQuantity { get; set; }
		public string plu { get; set; }
		public string modelNumber { get; set; }
		public string colour { get; set; }
		public string itemDetails { get; set; }
		public string itemSize { get; set; }
		public string supplier { get; set; }
		public string supplierRef { get; set; }
		public string orderComments { get; set; }
		public decimal amountPaid { get; set; }
		public bool isFullyPaid { get; set; }
		public string etaMaxDateString { get; set; }
		public bool isBackorder { get; set; }
		public int locationID { get; set; }
		public bool reorder { get; set; }
        public int categoryID { get; set; }
		public string CollectNotes { get; set; }



	}
}
