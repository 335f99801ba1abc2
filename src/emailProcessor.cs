/*
 * Sends one HTML email through the Mailgun messages API and reports the outcome in a message box
 * over the given window. It returns the provider's message ID together with a status string. The
 * call runs synchronously with a two-second timeout, so it blocks the calling thread.
 */
using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using SpecialOrders_Calnetec;
using SpecialOrders_Calnetec.Models;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    internal class emailProcessor
    {
        public static (string, string) SendSimpleMessage(string pxEmail, string emailBody, Window curForm)
        {
            string emailDomain = "mail.example";
            string mgKey = "YOUR_MAILGUN_API_KEY";

            RestClientOptions options = new RestClientOptions("https://api.mailgun.net/v3")
            {
                MaxTimeout = 2000,
            };
            var client = new RestClient(options);
            client.Authenticator = new HttpBasicAuthenticator("api", mgKey);
            var request = new RestRequest();
            request.AddParameter("domain", emailDomain, ParameterType.UrlSegment);
            request.Resource = "{domain}/messages";
            // The sender display name and the subject both come from the chemist profile in the
            // master settings, while the address part of the sender is fixed.
            request.AddParameter("from", CalnetecMasterSettings.chemistProfile.chemistName + " <noReply@mail.example>", true);
            request.AddParameter("to", pxEmail, true);
            request.AddParameter("subject", CalnetecMasterSettings.chemistProfile.chemistName + "- Order Information", true);
            request.AddParameter("html", emailBody, true);

            request.Method = Method.Post;

            RestResponse response = client.Execute(request);
            // A timeout or failed connection leaves no content, which reads as an empty result.
            var emailResult = JsonConvert.DeserializeObject<emailResponse>(response.Content ?? "") ?? new emailResponse();

            // mailID stays empty when the response carried no id, as happens after a timeout or a
            // rejected send.
            string mailID = "";
            if (!string.IsNullOrEmpty(emailResult.id))
            {
                mailID = emailResult.id;
            }
            string mailMessage = emailResult.message;
            string mailStatus = response.StatusCode.ToString();

            // There are three outcomes. A transport failure such as a timeout (ResponseStatus is
            // not Completed) gives "FAIL: " plus the provider message. A completed call whose
            // status is not 200 gives "FAIL" plus the message; for example, 401 renders through
            // ToString as "Unauthorized". Anything else gives "OK". A null provider message
            // concatenates as empty.
            if (response.ResponseStatus.ToString() != "Completed")
            {

                msgBox.Show(curForm, "Email Connection Error.  Error: " + mailMessage, MessageBoxButton.OK);
                mailMessage = "FAIL: " + mailMessage;
            }
            else
            if (mailStatus != "OK")
            {
                msgBox.Show(curForm, "Email Send Error.  Error: " + mailMessage, MessageBoxButton.OK);
                mailMessage = "FAIL" + mailMessage;
            }
            else
            {
                mailMessage = "OK";
                msgBox.Show(curForm, "Patient has been updated by Email.", MessageBoxButton.OK);
            }

            return (mailID, mailMessage);
        }

    }
}
