/*
 * Reports the outcome of a dispense settings update. The private constructor forces creation
 * through Success or Failure, and the private setters keep the result fixed once built.
 */
namespace SpecialOrders_Calnetec.Models.Dispense
{
    public class UpdateDispenseSettingsResponse
    {
        public bool IsSuccessful { get; private set; }
        public string Response { get; private set; }

        private UpdateDispenseSettingsResponse() { }

        public static UpdateDispenseSettingsResponse Success()
        {
            // Response stays null on success; only Failure sets it.
            return new UpdateDispenseSettingsResponse
            {
                IsSuccessful = true
            };
        }

        public static UpdateDispenseSettingsResponse Failure(string response)
        {
            return new UpdateDispenseSettingsResponse
            {
                IsSuccessful = false,
                Response = response
            };
        }
    }
}
