/*
 * Saves a chemist's dispense integration settings. It serializes the provider ID and settings JSON
 * as camel-case JSON, posts the request to the API, and maps the returned Result to success or
 * failure.
 */
using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Models.Dispense;
using SpecialOrders_Calnetec.Services.Settings;

namespace SpecialOrders_Calnetec.Services.Settings
{
    class LegacyDispenseSettingsService : IDispenseSettingsService
    {
        UpdateDispenseSettingsResponse IDispenseSettingsService.UpdateChemistSiteSettings(PH.Common.Integration.Dispense.DispenseProviderIDs dispenseProviderID, string siteSettingsJson)
        {
            // DispenseType carries the provider enum's integer value, and the settings JSON is
            // sent as a string property inside the request, not merged into it.
            var request = JsonConvert.SerializeObject(new UpdateDispenseSettingsRequest
            {
                DispenseType = (int)dispenseProviderID,
                DispenseSiteSettingsJson = siteSettingsJson
            }, Formatting.Indented, new JsonSerializerSettings
            {
                ContractResolver = new Newtonsoft.Json.Serialization.CamelCasePropertyNamesContractResolver(),
            });
            try
            {
                var response = Newtonsoft.Json.JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Post, APICalls.AlneVan.UpdateChemistDispenseSiteSettings, "", request, ""));
                if (!response.Result)
                {
                    return UpdateDispenseSettingsResponse.Failure("Integration info failed to save.");
                }

                return UpdateDispenseSettingsResponse.Success();
            }
            catch
            {
                // Any exception, whether from the call or from reading the response, becomes a
                // generic server-error failure instead of propagating.
                return UpdateDispenseSettingsResponse.Failure("Failed to save changes due to a server error.");
            }
        }
    }
}
