using Newtonsoft.Json;
using RestSharp;
using RestSharp.Authenticators;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Minfos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Reads patients and scripts from the Minfos integration web service (SOAP) on the dispense
    /// server, signing in with the dispense login. Each SOAP reply is turned into JSON and read
    /// into MinfosResponse.
    /// </summary>
    public static class minfosAPI
    {
        // Where the service listens on the dispense server, and its SOAP namespace and contract.
        private const string servicePath = ":8090/MinfosIntegrationService";
        private const string serviceNamespace = "http://tempuri.org/";
        private const string serviceContract = "IMinfosIntegrationService";
        private const string arraysNamespace = "http://schemas.microsoft.com/2003/10/Serialization/Arrays";

        /// <summary>
        /// How many days back a scanned script is looked for.
        /// </summary>
        private const int scriptSearchDays = 7;

        public static bool testMinfos()
        {
            try
            {
                return callMinfos("SearchForCustomersByName", "<firstName>TEST</firstName><lastName>TEST</lastName>") != null;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// lastName arrives with its apostrophes already written as &amp;apos; for the request.
        /// </summary>
        public static List<Customer> searchPatientMinfos(string firstName, string lastName)
        {
            var found = callMinfos("SearchForCustomersByName", "<firstName>" + firstName + "</firstName><lastName>" + lastName + "</lastName>")
                .SearchForCustomersByNameResponse.SearchForCustomersByNameResult?.ACustomerIdentifier;
            if (found == null || found.Count == 0)
            {
                return new List<Customer>();
            }

            var customers = callMinfos("GetCustomers", codeList(found.Select(c => c.ACode)))
                .GetCustomersResponse.GetCustomersResult.ACustomer;
            return customers.Select(c => new Customer
            {
                firstName = c.FirstName.ToTitleCase(),
                lastName = c.LastName.ToTitleCase(),
                address = c.AAddress?.AStreet.ToTitleCase(),
                suburb = c.AAddress?.ATown.ToTitleCase(),
                phone = c.custPhone
            }).ToList();
        }

        /// <summary>
        /// Minfos finds scripts by dispense date only, so the scripts dispensed in the last
        /// scriptSearchDays days are read and the one with this number is taken. Returns null when
        /// it is not found or the lookup fails.
        /// </summary>
        public static Script getOrderFromScript(string scriptNumber)
        {
            try
            {
                scriptDates dates = new scriptDates
                {
                    dateFrom = DateTime.Today.AddDays(-scriptSearchDays).ToString("yyyy-MM-dd"),
                    dateTo = DateTime.Today.ToString("yyyy-MM-dd")
                };
                var dispensed = callMinfos("SearchForScriptsByDispenseDate", "<dateFrom>" + dates.dateFrom + "</dateFrom><dateTo>" + dates.dateTo + "</dateTo>")
                    .SearchForScriptsByDispenseDateResponse.SearchForScriptsByDispenseDateResult?.AScriptIdentifier;
                if (dispensed == null || dispensed.Count == 0)
                {
                    return null;
                }

                AScript script = callMinfos("GetScripts", codeList(dispensed.Select(s => s.ACode)))
                    .GetScriptsResponse.GetScriptsResult.AScript
                    .FirstOrDefault(s => s.AScriptNumber?.TrimStart('0') == scriptNumber);
                if (script == null)
                {
                    return null;
                }

                ACustomer customer = callMinfos("GetCustomers", codeList(new long[] { script.ACustomerCode }))
                    .GetCustomersResponse.GetCustomersResult.ACustomer.First();
                return new Script
                {
                    scriptID = script.ACode.ToString(),
                    customerID = script.ACustomerCode.ToString(),
                    firstName = customer.FirstName.ToTitleCase(),
                    lastName = customer.LastName.ToTitleCase(),
                    itemName = script.ADescription.ToTitleCase(),
                    phone = customer.custPhone,
                    scriptNumber = script.AScriptNumber,
                    DatePrescribed = script.AScriptDate,
                    DateDispensed = script.ADispensedDate
                };
            }
            catch (Exception e)
            {
                Utility.LogFile(e.Message, "Threw to Catch in getOrderFromScript", "getOrderFromScript", e.LineNumber(), "minfosAPI", false, false);
                return null;
            }
        }

        private static string codeList(IEnumerable<long> codes)
        {
            return "<codes xmlns:b=\"" + arraysNamespace + "\">" + string.Concat(codes.Select(c => "<b:long>" + c + "</b:long>")) + "</codes>";
        }

        /// <summary>
        /// Posts one SOAP operation and returns the reply's body, or null when the service does
        /// not answer 200. The list elements are marked as arrays so that a single item still
        /// reads as a list.
        /// </summary>
        private static SBody callMinfos(string operation, string parameters)
        {
            var options = new RestClientOptions("http://" + CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress + servicePath)
            {
                MaxTimeout = 10000
            };
            using (var client = new RestClient(options))
            {
                client.Authenticator = new HttpBasicAuthenticator(CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser, CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass);
                var request = new RestRequest("", Method.Post);
                request.AddHeader("SOAPAction", "\"" + serviceNamespace + serviceContract + "/" + operation + "\"");
                string envelope = "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body><" + operation + " xmlns=\"" + serviceNamespace + "\">" + parameters + "</" + operation + "></s:Body></s:Envelope>";
                request.AddStringBody(envelope, "text/xml");
                RestResponse response = client.ExecuteAsync(request).Result;
                if (response.StatusCode != System.Net.HttpStatusCode.OK)
                {
                    return null;
                }

                XmlDocument reply = new XmlDocument();
                reply.LoadXml(response.Content);
                foreach (XmlElement item in reply.SelectNodes("//*[local-name()='Customer' or local-name()='CustomerIdentifier' or local-name()='Script' or local-name()='ScriptIdentifier']"))
                {
                    item.SetAttribute("Array", "http://james.newtonking.com/projects/json", "true");
                }

                var settings = new JsonSerializerSettings { Converters = { AMobilePhoneConverter.Singleton } };
                return JsonConvert.DeserializeObject<MinfosResponse>(JsonConvert.SerializeXmlNode(reply), settings).SEnvelope.SBody;
            }
        }
    }
}
