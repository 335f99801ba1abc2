/*
 * Pairs a ref token with a validation token.
 */
namespace SpecialOrders_Calnetec.Models {
	public class TokenHeaders {
		


		

		public string RefToken { get; set; }
		public string ValidationToken { get; set; }


	}
}
