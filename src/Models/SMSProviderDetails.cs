/*
 * Holds credentials and endpoints for three SMS services. It also records which provider sends
 * standard messages and which handles responses.
 */
namespace SpecialOrders_Calnetec.Models
{
    public class SMSProviderDetails
    {
		
        //SMSBroadcast
        public string smsBroadcastUserName { get; set; }
        public string smsBroadcastPassword { get; set; }
        public string smsBroadcastEndpoint { get; set; }

  
        public SMSProviderEnum StandardSMSProvider;
        public SMSProviderEnum ResponseSMSProvider;

        //Cellcast
        public string cellcastAPIKey { get; set; }
        public string cellcastEndpoint { get; set; }

        //Chatti
        public string ChattiAPIKey { get; set; }
        public string ChattiAPISecret { get; set; }
        public string ChattiEndpoint { get; set; }
        public string ChattiDedicatedNumber { get; set; }

    }
}
