/*
 * Describes a computer: its name, MAC address, app version, and screen width and height.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class TerminalDetails
    {
		


		public string compName { get; set; }
		public string MAC { get; set; }
		public string calnetecVersion { get; set; }
		//Device info
		public double ScreenWidth { get; set; }
		public double ScreenHeight { get; set; }
	}
}
