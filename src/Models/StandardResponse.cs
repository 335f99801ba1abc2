/*
 * Carries only a count of the results a call returned.
 */
namespace SpecialOrders_Calnetec.Models {
	public class StandardResponse {
		
		
		
		
		public int countResults { get; set; } 

	
	}
}
