/*
 * Pairs a user name with a TAC value for login.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class LoginDetails
    {
		


		public string userName { get; set; }

		public string TAC { get; set; }


	}
}
