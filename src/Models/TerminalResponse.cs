/*
 * Result of a terminal call: a comment, whether the computer was added, and two outcome flags.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class TerminalResponse
    {
		


		public string Comment { get; set; }
		public bool compAdded { get; set; }
		public bool Success { get; set; }
		public bool Result { get; set; }
	
	}
}
