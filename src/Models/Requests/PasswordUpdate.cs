/*
 * Pairs an email address with a token string.
 */
namespace SpecialOrders_Calnetec.Models.Requests
{
    public class PasswordUpdate
    {
        public string email { get; set; }
        public string token { get; set; }
    }
}
