/*
 * Pairs a staff ID with a login name for checking.
 */
namespace SpecialOrders_Calnetec.Models {
	public class StaffCheck {

		public int staffID { get; set; }
		public string staffLogin { get; set; }
	}
}
