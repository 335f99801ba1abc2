/*
 * Describes one supplier: name, optional supplierOrder number, warning message and active flag.
 */
namespace SpecialOrders_Calnetec.Models {
	public class Supplier {


        public int supplierID { get; set; }
        public string supplierName { get; set; }
        public int? supplierOrder { get; set; }
        public string warningMessage { get; set; }
        public bool isActive { get; set; }
	}
}
