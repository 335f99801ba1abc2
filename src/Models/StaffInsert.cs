/*
 * Fields for adding a staff member, with no ID or active flag.
 */
namespace SpecialOrders_Calnetec.Models {
	public class StaffInsert {
		
		
		public string staffName { get; set; }
		public string staffPhone { get; set; }
		public string staffLogin { get; set; }
	}
}
