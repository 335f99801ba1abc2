/*
 * Describes one staff member with an active flag, phone numbers, login and referral code.
 * hasStaffPhone is a separate flag from staffPhone.
 */
namespace SpecialOrders_Calnetec.Models {
	public class Staff {

		public int staffID { get; set; }
		public string staffName { get; set; }
		public bool isActive { get; set; }
		public string staffPhone { get; set; }
		public string securePhone { get; set; }
		public string referralCode { get; set; }
		public string staffLogin { get; set; }
		public bool hasStaffPhone { get; set; }

	}
}
