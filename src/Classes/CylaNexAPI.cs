/*
 * Sends REST calls to the server at APIServerDetails.authServerName through RestSharp and turns
 * each reply into either a parsed PHAPIResponse or null. Both methods follow the same path. They
 * build the request with the default PH-Token header plus an optional device ID, JSON body and
 * extra header. They then block until the response arrives and branch on the HTTP status. A 200
 * reply can replace the shared static calnetecAPIKey and hands refresh tokens back to the caller
 * through tokenHeaders, while 204 and 406 clear the stored login and end the process. callPHAPI2
 * differs in how it joins the URL, in a test-mode flag that keeps the stored login, and in also
 * returning a validation token.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Models;
using static SpecialOrders_Calnetec.Models.PHAPI;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Linq;
using RestSharp;
using System.Net.Http;
using System.Net;
using System.Security.Cryptography;
using SpecialOrders_Calnetec.Models.Lists;
using SpecialOrders_Calnetec.Models.Reports;
using Microsoft.Win32;
using System.Net.Http.Headers;
using System.Windows;

namespace SpecialOrders_Calnetec.Classes
{
    public class CylaNexAPI
    {
        /// <summary>
        /// Callers must null-check the result, because a missing connection, a 429, any status
        /// other than 200/204/406, and any exception all give null, while 204 and 406 end the
        /// process. The path is endpoint + "/" + APIparameter, so ("orders", "") requests "orders/"
        /// and ("orders", "12") requests "orders/12".
        /// </summary>
        public static PHAPIResponse callPHAPI(Method apiMethod, string endpoint, string APIparameter = "", object reqBody = null, string deviceID = "", string ValidationToken = "", bool Invoke = false)
        {
            string name = "PH-Token";
            // Every request carries the default key in PH-Token, not the refreshed calnetecAPIKey.
            string value = APIServerDetails.defaultAPIKey;
            try
            {

                // MaxTimeout is in milliseconds, so a request gives up after 6 seconds.
                var options = new RestClientOptions(SpecialOrders_Calnetec.Models.APIServerDetails.authServerName)
                {
                    MaxTimeout = 6000
                };
                using (var client = new RestClient(options))
                {
                    // The next line overwrites the verb passed here, so apiMethod alone decides
                    // the HTTP method.
                    var request = new RestRequest(endpoint + "/" + APIparameter, Method.Get);
                    request.Method = apiMethod;
                    request.AddHeader(name, value);

                    if (!string.IsNullOrEmpty(deviceID))
                        request.AddHeader("deviceID", deviceID);

                    // Newtonsoft serializes the body to indented JSON and it is sent raw; a null
                    // reqBody sends neither a body nor a Content-Type header.
                    if (reqBody != null)
                    {
                        var jsonBody = JsonConvert.SerializeObject(reqBody, Formatting.Indented);
                        request.AddHeader("Content-Type", "application/json");
                        request.AddParameter("application/json", jsonBody, ParameterType.RequestBody);
                    }

                    if (!string.IsNullOrEmpty(ValidationToken))
                        request.AddHeader("ValidationToken", ValidationToken);

                   // Blocks the calling thread until the request completes or times out.
                   var response = client.ExecuteAsync(request).Result;

                    // RestSharp reports status 0 when no HTTP response came back, for example on a
                    // timeout or connection failure; the stored login is wiped before returning
                    // null.
                    if (response.StatusCode == 0)
                    {
                        config.wipeLoginConfig();
                        Utility.LogFile("Api server not online", "Critial Error: Cannot contact CylaNex Server", "Api Utility", 1, "RestAPI", true);
                        return null;
                    }
                
                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            PHAPIResponse PHResponse = JsonConvert.DeserializeObject<PHAPIResponse>(response.Content);

                            // A header that is absent yields null through ?., which leaves the
                            // existing key and tokenHeaders untouched.
                            string Token = response.Headers.FirstOrDefault(h => h.Name == "NewToken")?.Value.ToString();
                            string RefToken = response.Headers.FirstOrDefault(h => h.Name == "NewRefToken")?.Value.ToString();

                            // The new token goes into the static calnetecAPIKey, seen by every
                            // later caller, while the refresh token reaches only this caller
                            // through tokenHeaders.
                            if (!string.IsNullOrEmpty(Token))
                                SpecialOrders_Calnetec.Models.APIServerDetails.calnetecAPIKey = Token;

                            if (!string.IsNullOrEmpty(RefToken))
                                PHResponse.tokenHeaders = new TokenHeaders() { RefToken = RefToken };

                            return PHResponse;

                        // 204 is treated as a lost session: the user is told, the saved login is
                        // cleared, and Environment.Exit ends the process, so the return that
                        // follows is not reached.
                        case HttpStatusCode.NoContent:
                            msgBox.Show(Utility.getBestWindow(), "Please log in again");
                            config.wipeLoginConfig();
                            Environment.Exit(0);
                            return null;
                      
                        // 429 keeps the login, and the caller simply gets null and may retry
                        // later.
                        case ((HttpStatusCode)429):
                            msgBox.Show(Utility.getBestWindow(), "The server is busy, please wait and try again.");
                            return null;

                        // 406 clears the login and exits like 204, but shows a WPF MessageBox with
                        // no owner window.
                        case HttpStatusCode.NotAcceptable:
                            config.wipeLoginConfig();
                            MessageBox.Show("Login Expired, please open Calnetec and log in again");
                            Environment.Exit(0);
                            return null;

                        // Any other status shows the message but keeps the saved login and does
                        // not exit.
                        default:
                            msgBox.Show(Utility.getBestWindow(), "Please log in again");
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {
               
                // Exceptions are logged with the line that Utility.LineNumber finds and then
                // become null; these include timeouts surfacing through .Result and failures while
                // reading the body.
                Utility.LogFile(ex.Message + " - " + ex.GetType().Name, "Critial Error: Cannot contact Calnetec Server", "Api Utility", Utility.LineNumber(ex), "RestAPI",true);
                return null;
            }
    }

    /// <summary>
    /// Works like callPHAPI, but endpoint and APIparameter are joined with no separator, so the
    /// caller supplies any "/": ("orders/", "12") gives "orders/12". A non-empty testPassword is
    /// sent as the TestPassword header.
    /// </summary>
    public static PHAPIResponse callPHAPI2(Method apiMethod, string endpoint, string APIparameter = "", object reqBody = null, string deviceID = "", string testPassword = "")
        {
            string name = "PH-Token";
            string value = APIServerDetails.defaultAPIKey;

            try
            {

                var options = new RestClientOptions(SpecialOrders_Calnetec.Models.APIServerDetails.authServerName)
                {
                    MaxTimeout = 6000
                };
                using (var client = new RestClient(options))
                {
                    var request = new RestRequest(endpoint + APIparameter, Method.Get);
                    request.Method = apiMethod;
                    request.AddHeader(name, value);

                    if (!string.IsNullOrEmpty(deviceID))
                        request.AddHeader("deviceID", deviceID);

                    if (reqBody != null)
                    {
                        var jsonBody = JsonConvert.SerializeObject(reqBody, Formatting.Indented);
                        request.AddHeader("Content-Type", "application/json");
                        request.AddParameter("application/json", jsonBody, ParameterType.RequestBody);
                    }

                    if (!string.IsNullOrEmpty(testPassword))
                        request.AddHeader("TestPassword", testPassword);

                    var response = client.ExecuteAsync(request).Result;

                    if (response.StatusCode == 0)
                    {
                        // When the registry-level zTest flag is set, the stored login survives the
                        // unreachable-server, 204 and 406 cases.
                        if(!SpecialOrders_Calnetec.Models.CalnetecLocalSettings.RegistryLevel.zTest)
                            config.wipeLoginConfig();
                        Utility.LogFile("Api server not online", "Critial Error: Cannot contact CylaNex Server", "Api utility", 1, "RestAPI",true);
                        return null;
                    }

                    switch (response.StatusCode)
                    {
                        case HttpStatusCode.OK:
                            PHAPIResponse PHResponse = JsonConvert.DeserializeObject<PHAPIResponse>(response.Content);

                            string Token = response.Headers.FirstOrDefault(h => h.Name == "NewToken")?.Value.ToString();
                            string RefToken = response.Headers.FirstOrDefault(h => h.Name == "NewRefToken")?.Value.ToString();
                            // NewValidationToken reaches the caller only when NewRefToken is also
                            // present, because tokenHeaders is created only in that branch.
                            string ValidationToken = response.Headers.FirstOrDefault(h => h.Name == "NewValidationToken")?.Value.ToString();

                            if (!string.IsNullOrEmpty(Token))
                                SpecialOrders_Calnetec.Models.APIServerDetails.calnetecAPIKey = Token;

                            if (!string.IsNullOrEmpty(RefToken))
                            {
                                PHResponse.tokenHeaders = new TokenHeaders() { RefToken = RefToken };
                                if (!string.IsNullOrEmpty(ValidationToken))
                                    PHResponse.tokenHeaders.ValidationToken = ValidationToken;
                            }

                            return PHResponse;

                        case HttpStatusCode.NoContent:
                            msgBox.Show(Utility.getBestWindow(), "Please log in again");
                            if (!SpecialOrders_Calnetec.Models.CalnetecLocalSettings.RegistryLevel.zTest)
                                config.wipeLoginConfig();
                            // The process exits even in test mode; zTest only skips the wipe.
                            Environment.Exit(0);
                            return null;

                        case ((HttpStatusCode)429):
                            msgBox.Show(Utility.getBestWindow(), "The server is busy, please wait and try again.");
                            return null;

                        case HttpStatusCode.NotAcceptable:
                            if (!SpecialOrders_Calnetec.Models.CalnetecLocalSettings.RegistryLevel.zTest)
                                config.wipeLoginConfig();
                            MessageBox.Show("Login Expired, please open Calnetec and log in again");
                            Environment.Exit(0);
                            return null;

                        default:
                            msgBox.Show(Utility.getBestWindow(), "Please log in again");
                            return null;
                    }
                }
            }
            catch (Exception ex)
            {

                Utility.LogFile(ex.Message + " - " + ex.GetType().Name, "Critial Error: Cannot contact CylaNex Server", "Api utility", Utility.LineNumber(ex), "RestAPI",true);
                return null;
            }
        }
    }
}
