/*
 * Talks to the ZDispense REST server over HTTP on port 8800 and maps its client and script JSON
 * onto the app's Script and Customer models. callZAPI is the gateway for every request. It
 * attaches a bearer token cached in CalnetecLocalSettings.curZToken, logs in through getNewToken
 * when the cache is empty or "false", and clears the cache on a 401 so the next call logs in
 * again. Every non-200 outcome and every exception comes back as the string "false" rather than an
 * exception.
 */
using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.ZDispense;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    public static class zDispenseAPI
    {
        #region appCore

        /// <summary>
        /// The login password is a SHA-256 hash of the current UTC date (formatted ddMMyyyy)
        /// followed by the store key, with the URL-encoded dispense password appended. The test
        /// password replaces the real one when the zTest registry flag is set.
        /// </summary>
        public static string getNewToken()
        {
            string testPass;
            if (CalnetecLocalSettings.RegistryLevel.zTest)
            {
                testPass = CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbTestPass;
            }
            else
            {
                testPass = CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass;
            }


            var encodedPass = System.Web.HttpUtility.UrlEncode(testPass);

            var securePassword = EncodeStringSha256Hash(System.DateTime.UtcNow.ToString("ddMMyyyy") + CalnetecMasterSettings.dispenseConnectionInfo.storeKey) + encodedPass;



            // Passing getToken as true makes callZAPI skip the Authorization header, so a login
            // never tries to fetch a token itself.
            var result = callZAPI(Method.Post, "Login/user?Username=" + CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser + "&Password=" + securePassword, "", true);
            if (result == @"false")
            {
                CalnetecLocalSettings.dispenseConnected = false;
                return "false";
            }
            tokenResponse dispenseToken = JsonConvert.DeserializeObject<tokenResponse>(result);
            Console.WriteLine(dispenseToken.token);
            return dispenseToken.token;
        }
        /// <summary>
        /// BitConverter writes two uppercase hex digits per byte, separated by dashes; stripping
        /// the dashes leaves 64 uppercase hex characters.
        /// </summary>
        private static string EncodeStringSha256Hash(string text)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // ComputeHash - returns byte array  
                byte[] bytes = sha.ComputeHash(Encoding.UTF8.GetBytes(text));

                // Convert byte array to a string   
                return BitConverter.ToString(bytes).Replace("-", string.Empty);
            }
        }

        /// <summary>
        /// endpoint and APIparameter are appended unencoded to the base URL, so callers build the
        /// query string themselves. The request blocks on ExecuteAsync().Result for up to ten
        /// seconds.
        /// </summary>
        public static string callZAPI(Method apiMethod, string endpoint, string APIparameter = "", bool getToken = false)
        {
            try
            {
                var options = new RestClientOptions("http://" + CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress + ":8800/Api/")
                {
                    MaxTimeout = 10000
                };
                var client = new RestClient(options);
                RestRequest request = new RestRequest(endpoint + APIparameter, Method.Get);
                request.Method = apiMethod;
                if (!getToken)
                {
                    // A cached "false" from a failed login counts as having no token, so each
                    // later call retries the login until one succeeds.
                    if (string.IsNullOrEmpty(CalnetecLocalSettings.curZToken) || CalnetecLocalSettings.curZToken == "false")
                    {
                        CalnetecLocalSettings.curZToken = getNewToken();
                    }
                    request.AddHeader("Authorization", "Bearer " + CalnetecLocalSettings.curZToken);
                }
                RestResponse response = client.ExecuteAsync(request).Result;

                // Status 0 means no HTTP response was received, so the user is warned in a message
                // box over the best available window.
                if (response.StatusCode == 0)
                {
                    msgBox.Show(Utility.getBestWindow(), "ZDispense connection failed. " + response.ResponseStatus.ToString(), MessageBoxButton.OK);
                    return "false";
                }

                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    return response.Content;
                }

                // Clearing the token on a 401 makes the next call log in again; the current call
                // still returns "false".
                if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                {
                    CalnetecLocalSettings.curZToken = null;
                }

                Utility.LogFile("API Fail", response.StatusCode.ToString() + ":" + response.Content, apiMethod.ToString() + " " + endpoint, 0, "zDispenseServer: " + APIparameter, false, true);
                return "false";

            }
            catch (Exception ex)
            {
                Utility.LogFile(ex.Message, "Critial Error: Cannot contact ZDispense Server", "Api Utility", 0, "RestAPI", false, true);
                return "false";
            }
        }

        #endregion

        /// <summary>
        /// Forces a fresh login and caches the token on success so later callZAPI calls reuse it;
        /// the null check covers a login that yielded no token.
        /// </summary>
        public static bool testZDispense()
        {
            string newToken = getNewToken();
            if (newToken == null || newToken == "false")
            {
                return false;
            }
            else
            {
                CalnetecLocalSettings.curZToken = newToken;
                return true;
            }

        }

        public static zDispensePatientData getCustomerData(string ZdispenseID)
        {
            // The ID goes into the ids query parameter; the server answers with a list, and its
            // first entry is returned.
            var apiResult = callZAPI(Method.Get, "Client?ids=" + ZdispenseID);
            Console.WriteLine(apiResult);

            var customerRoot = JsonConvert.DeserializeObject<List<zDispensePatientData>>(apiResult);
            return customerRoot[0];

        }

        public static zDispenseScriptData getScriptInfo(string scriptNumber)
        {
            var apiResult = callZAPI(Method.Get, "Script/Query?ScriptNo=" + scriptNumber);

            // Any exception during deserialization gives null, as does an empty result list.
            try
            {
                var orderResponse = JsonConvert.DeserializeObject<List<zDispenseScriptData>>(apiResult);

                if (orderResponse.Count() == 0)
                {
                    return null;
                }
                else
                {
                    return orderResponse[0];
                }
            }
            catch
            {
                return null;
            }

        }

        public static Script getOrderFromScript(string scriptNumber)
        {

            // Any failure, whether no script, a failed client lookup or a mapping error, gives
            // null without logging.
            Script newOrder = new Script();
            try
            {
                var orderData = getScriptInfo(scriptNumber);
                if (orderData == null)
                {
                    return null;
                }

                var patientData = getCustomerData(orderData.patientID);

                newOrder.firstName = patientData.firstName.ToTitleCase();
                newOrder.lastName = patientData.surname.ToTitleCase();
                newOrder.itemName = orderData.drugDispensedName.ToTitleCase();
                newOrder.phone = patientData.custPhone;
                newOrder.DateDispensed = orderData.dispensedDate;
                newOrder.DatePrescribed = orderData.prescriptionDate;
                newOrder.scriptNumber = orderData.scriptNo;
                return newOrder;
            }
            catch
            {
                return null;
            }
        }


        public static List<Customer> searchPatientZ(string firstName, string lastName)
        {
            // Only the surname is sent as the keyword, and the first name is filtered locally. For
            // example, first name "jo" and surname "sm" send Keyword=sm and keep entries whose
            // surname starts with "sm" and whose first name starts with "jo", ignoring case.
            // Entries missing either name are dropped.
            string dispenseResult = callZAPI(Method.Get, "Client/Query?Keyword=" + lastName);
            if (dispenseResult == "false")
            {
                return new List<Customer>();
            }

            var customerRoot = JsonConvert.DeserializeObject<List<zDispensePatientData>>(dispenseResult);

            return ConvertZToCustomer(customerRoot.Where(x => x.surname != null && x.surname.ToLower().StartsWith(lastName.ToLower()) &&
                                                              (x.firstName != null && x.firstName.ToLower().StartsWith(firstName.ToLower()))).ToList());
        }

        /// <summary>
        /// Uses the same mapping as the POSWorks converter, reading ZDispense's surname,
        /// homeAddress and homeSuburb fields.
        /// </summary>
        private static List<Customer> ConvertZToCustomer(List<zDispensePatientData> dispenseData)
        {
            List<Customer> searchResults = new List<Customer>();
            foreach (var customerEntry in dispenseData)
            {
                searchResults.Add(new Customer()
                {
                    firstName = customerEntry.firstName.ToTitleCase(),
                    lastName = customerEntry.surname.ToTitleCase(),
                    address = customerEntry.homeAddress.ToTitleCase(),
                    suburb = customerEntry.homeSuburb.ToTitleCase(),
                    phone = customerEntry.custPhone
                });
            }
            return searchResults;
        }
    }
}
