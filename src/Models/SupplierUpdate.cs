/*
 * All editable supplier fields, identified by supplierID, including the active flag.
 */
namespace SpecialOrders_Calnetec.Models {
	public class SupplierUpdate {

		public int supplierID { get; set; }
		public string supplierName { get; set; }
		public int? supplierOrder { get; set; }
		public string warningMessage { get; set; }
		public bool isActive { get; set; }

	}
}
