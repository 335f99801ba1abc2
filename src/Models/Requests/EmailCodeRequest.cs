/*
 * Carries a single email address as its only property.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class EmailCodeRequest
    {
        public string email { get; set; }
    }
}
