using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Typed calls to the back end. Each call goes through Utility.callCalnetecAPI, so headers,
    /// token refresh and error handling are the same as for every other call. The body is sent
    /// as JSON and the reply is read as a CalnetecResponse; an insert or update counts as done only
    /// when that reply's status is Success.
    /// </summary>
    public static class CalnetecApi
    {
        /// <summary>
        /// Returns the reply's data read as T, or default (null) when the call fails or the reply
        /// carries no data.
        /// </summary>
        public static T Select<T>(Method method, string endpoint, string apiParameter = "", object body = null, string deviceID = "", string testPassword = "")
        {
            // The data is read whatever the status: a refusal can carry its reason in the data
            // (e.g. TerminalResponse.Success and Comment).
            CalnetecResponse response = call(method, endpoint, apiParameter, body, deviceID, testPassword);
            if (response?.data == null)
            {
                return default;
            }

            try
            {
                return JsonConvert.DeserializeObject<T>(response.Data);
            }
            catch (JsonException)
            {
                return default;
            }
        }

        /// <summary>
        /// Posts body to endpoint; true when the server reports success.
        /// </summary>
        public static bool Update<T>(string endpoint, T body)
        {
            return call(Method.Post, endpoint, "", body)?.status == ResponseStatusEnum.Success;
        }

        /// <summary>
        /// Posts body to endpoint; on success id holds the new row's id (NewID) when the server
        /// sends one.
        /// </summary>
        public static (bool pass, int? id) Insert<T>(string endpoint, T body)
        {
            CalnetecResponse response = call(Method.Post, endpoint, "", body);
            return (response?.status == ResponseStatusEnum.Success, response?.NewID);
        }

        /// <summary>
        /// The reply, or null when callCalnetecAPI failed (it answers "false") or the reply is not
        /// JSON.
        /// </summary>
        private static CalnetecResponse call(Method method, string endpoint, string apiParameter, object body, string deviceID = "", string testPassword = "")
        {
            string reqBody = body == null ? "" : JsonConvert.SerializeObject(body);
            string content = Utility.callCalnetecAPI(method, endpoint, apiParameter, reqBody, deviceID, testPassword: testPassword);
            if (string.IsNullOrEmpty(content) || content == "false")
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<CalnetecResponse>(content);
            }
            catch (JsonException)
            {
                return null;
            }
        }
    }
}
