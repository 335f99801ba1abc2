/*
 * Carries a TAC value for validation.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class ValidateDetails
    {
		


		public string TAC { get; set; }
	}
}
