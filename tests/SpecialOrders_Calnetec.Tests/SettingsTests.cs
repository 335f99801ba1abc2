/*
 * Checks the SMS plumbing. The settings provider reads provider ids, the endpoint and the sender
 * name from the static profile and provider details taken from a deserialised boot response. The
 * dispatcher passes a request to the provider its Lazy supplies and returns that provider's reply.
 */
using System;
using Newtonsoft.Json;
using PH.Common.SMS;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Services.SMS;
using Xunit;

namespace SpecialOrders_Calnetec.Tests
{
    [Collection("CalnetecMasterSettings")]
    public class SettingsTests
    {
        /// <summary>
        /// Returns whatever Reply holds without looking at the request, or null when Reply is left
        /// unset.
        /// </summary>
        class FakeProvider : ISMSProvider
        {
            public PH.Common.SMS.SMSResponse Reply;
            public PH.Common.SMS.SMSResponse SendSMS(SMSRequest request) => Reply;
        }

        [Fact]
        public void SmsGatewaysGetProviderIdsEndpointAndSenderFromTheProfile()
        {
            // The JSON gives provider ids as numbers, and the assertions compare them with enum
            // casts. So 2 and 3 must be the values of those enum members.
            var boot = JsonConvert.DeserializeObject<calnetecResponse>(
                "{\"chemistProfile\":{\"chemSMSName\":\"MainStPharm\"}," +
                "\"smsProviderDetails\":{\"StandardSMSProvider\":2,\"ResponseSMSProvider\":3,\"cellcastEndpoint\":\"https://sms.example/send\"}}");
            CalnetecMasterSettings.chemistProfile = boot.chemistProfile;
            CalnetecMasterSettings.smsProviderDetails = boot.smsProviderDetails;

            // The class is internal; the program resolves it through its service locator.
            var settings = (ISMSSettingsProvider)Activator.CreateInstance(
                typeof(config).Assembly.GetType("SpecialOrders_Calnetec.Services.CalnetecSettingsProvider"), true);

            Assert.Equal((int)SMSProviderEnum.CellCast, settings.StandardSMSProviderId);
            Assert.Equal((int)SMSProviderEnum.Chatti, settings.ResponseSMSProviderId);
            Assert.Equal("https://sms.example/send", settings.SMSEndpointCellcast);
            Assert.Equal("MainStPharm", settings.PharmacySMSName);
        }

        [Fact]
        public void SmsSentThroughDispatcherReturnsTheProvidersResponse()
        {
            var reply = new PH.Common.SMS.SMSResponse { IsSuccessful = true, MessageId = "m1", MessageCount = 1, Response = "sent" };
            // The Lazy defers creating the provider until the dispatcher first needs it.
            ISMSDispatcher dispatcher = new SMSDispatcher(new Lazy<ISMSProvider>(() => new FakeProvider { Reply = reply }));

            // Assert.Same checks that the dispatcher hands back the provider's own response
            // object.
            Assert.Same(reply, dispatcher.SendSMS(new SMSRequest { PhoneNumber = "0412345678", Message = "Your order is ready" }));
        }

        [Fact]
        public void ProviderGivingNoResponseIsAnError()
        {
            ISMSDispatcher dispatcher = new SMSDispatcher(new Lazy<ISMSProvider>(() => new FakeProvider()));

            // A null reply from the provider is expected to make the dispatcher throw
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => dispatcher.SendSMS(new SMSRequest { PhoneNumber = "0412345678", Message = "hi" }));
        }
    }
}
