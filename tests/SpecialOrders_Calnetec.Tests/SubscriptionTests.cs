using Newtonsoft.Json;
using SpecialOrders_Calnetec.Models;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    public class SubscriptionTests
    {
        [Theory]
        [InlineData("past_due", StripeSubStatus.past_due)]
        [InlineData("unpaid", StripeSubStatus.canceled)]
        public void ProfileReadsStripeStatusStringWithUnknownAsCanceled(string status, StripeSubStatus expected)
        {
            var profile = JsonConvert.DeserializeObject<ChemistProfile>("{\"stripeSubStatus\":\"" + status + "\"}");

            Assert.Equal(expected, profile.stripeSubStatus);
        }
    }
}
