/*
 * Holds a global warning text and the link for its button.
 */
namespace SpecialOrders_Calnetec.Models {
	public class GlobalWarningInfo {
		
		
		public string globalWarning { get; set; }
		public string globalWarningButtonLink { get; set; }
        
	
	}
}
