/*
 * Fields for adding a supplier, with no ID or active flag.
 */
namespace SpecialOrders_Calnetec.Models {
	public class SupplierInsert {
		
		
		public string supplierName { get; set; }
		public int? supplierOrder { get; set; }
		public string warningMessage { get; set; }


	}
}
