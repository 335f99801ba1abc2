/*
 * Holds a plan's id, billing interval, status and integer amount.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class StripePlan
    {
		
		

		public string id { get; set; }
		public string interval { get; set; }
		public string status { get; set; }
		public int amount { get; set; }
	}
}
