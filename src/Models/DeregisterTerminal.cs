/*
 * Carries the MAC address of the terminal to deregister.
 */
namespace SpecialOrders_Calnetec.Models {
	public class DeregisterTerminal {
		


		public string MAC { get; set; }

	}
}
