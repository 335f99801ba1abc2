/*
 * Editable staff fields, identified by staffID. It omits securePhone and hasStaffPhone.
 */
namespace SpecialOrders_Calnetec.Models {
	public class StaffUpdate {

		public int staffID { get; set; }
		public string staffName { get; set; }
		public bool isActive { get; set; }
		public string staffPhone { get; set; }
		public string staffLogin { get; set; }
		public string referralCode { get; set; }
	}
}
