// Stand-in for the PH.Dispense.FredNext library: the FRED Next cloud dispense service, asked over HTTP at a base address held in its site settings.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using PH.Common;
using PH.Common.Integration.Dispense;

namespace PH.Dispense.FredNext
{
    /// <summary>
    /// The pharmacy's FRED Next settings: complete once the store key is known. BaseAddress is where the
    /// service is asked: the program's app setting "FredNextBaseAddress", unless the site settings JSON
    /// holds one.
    /// </summary>
    public class FredNextSiteSettings : IDispenseSiteSettings
    {
        public FredNextSiteSettings(string storeKey)
        {
            StoreKey = storeKey;
            BaseAddress = System.Configuration.ConfigurationManager.AppSettings["FredNextBaseAddress"];
        }

        public string StoreKey { get; }
        public bool IsTestMode { get; set; }
        public bool IsTileListenerEnabled { get; set; }
        public string BaseAddress { get; set; }

        [JsonIgnore]
        public bool IsComplete => !string.IsNullOrWhiteSpace(StoreKey);
    }

    /// <summary>
    /// The client credentials this app holds for the FRED Next service.
    /// </summary>
    public class FredNextServiceSettings
    {
        public FredNextServiceSettings(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
        }

        internal string ClientId { get; }
        internal string ClientSecret { get; }
    }

    /// <summary>
    /// Asks the FRED Next service with GET requests relative to the site settings' BaseAddress, sending the
    /// store key in a "StoreKey" header and the client credentials as basic authentication:
    /// "customers?firstName=..&amp;lastName=.." answers a JSON array of customers (firstName, lastName, address,
    /// suburb, phone); "orders/{scriptNumber}" answers one JSON order (customerFirstName, customerLastName,
    /// customerPhone, description); the base address itself answers 2xx when the service is up.
    /// Every problem gives a failed IntegrationResult; on success every text is non-null.
    /// </summary>
    public class FredNextDispenseProvider : DispenseProviderBase
    {
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);
        private static readonly TimeSpan ProbeTimeout = TimeSpan.FromSeconds(3);

        private readonly FredNextServiceSettings _serviceSettings;

        public FredNextDispenseProvider(ILogger logger, IDispenseSettingsSerializer dispenseSettingsSerializer, FredNextSiteSettings siteSettings, FredNextServiceSettings serviceSettings)
            : base(logger, DispenseProviderIDs.FredNext, null)
        {
            SiteSettings = siteSettings ?? new FredNextSiteSettings(null);
            _serviceSettings = serviceSettings;
        }

        public FredNextDispenseProvider(ILogger logger, string siteSettingsJson, string serviceSettingsJson)
            : base(logger, DispenseProviderIDs.FredNext, siteSettingsJson)
        {
            _serviceSettings = FromJson<FredNextServiceSettings>(serviceSettingsJson);
        }

        private FredNextSiteSettings Site => SiteSettings as FredNextSiteSettings ?? new FredNextSiteSettings(null);

        public override bool IsConnected
        {
            get
            {
                if (SettingsProblem() != null) return false;
                try
                {
                    using (HttpRequestMessage request = NewRequest(""))
                    {
                        return HttpExchange.Send(request, ProbeTimeout).IsSuccessStatusCode;
                    }
                }
                catch (Exception ex)
                {
                    Logger.Log($"FRED Next is not reachable: {ex.Message}");
                    return false;
                }
            }
        }

        public override IDispenseSiteSettings BuildInitialSiteSettings(DispenseProviderIDs dispenseProviderID, string serverName, string ipAddress, string dbUser, string dbPass, string storeKey)
        {
            return new FredNextSiteSettings(storeKey);
        }

        public override IntegrationResult<ICollection<IOriginCustomer>> SearchCustomersByName(string firstName, string lastName)
        {
            string query = "customers?firstName=" + Uri.EscapeDataString(firstName ?? "") + "&lastName=" + Uri.EscapeDataString(lastName ?? "");
            return Get<ICollection<IOriginCustomer>>(query, body =>
                (JToken.Parse(body) as JArray)?.OfType<JObject>()
                    .Select(c => (IOriginCustomer)new OriginCustomer(Text(c, "firstName"), Text(c, "lastName"), Text(c, "address"), Text(c, "suburb"), Text(c, "phone")))
                    .ToList());
        }

        public override IntegrationResult<IOriginOrder> GetOrder(string scriptNumber)
        {
            return Get<IOriginOrder>("orders/" + Uri.EscapeDataString(scriptNumber ?? ""), body =>
                JToken.Parse(body) is JObject o
                    ? new OriginOrder(Text(o, "customerFirstName"), Text(o, "customerLastName"), Text(o, "customerPhone"), Text(o, "description"))
                    : null);
        }

        private protected override IDispenseSiteSettings ReadSiteSettings(string siteSettingsJson)
        {
            return FromJson<FredNextSiteSettings>(siteSettingsJson) ?? new FredNextSiteSettings(null);
        }

        private IntegrationResult<T> Get<T>(string relativeUrl, Func<string, T> read) where T : class
        {
            string problem = SettingsProblem();
            if (problem != null) return IntegrationResult<T>.Failure(problem);
            try
            {
                HttpReply reply;
                using (HttpRequestMessage request = NewRequest(relativeUrl))
                {
                    reply = HttpExchange.Send(request, RequestTimeout);
                }
                if (!reply.IsSuccessStatusCode)
                {
                    return IntegrationResult<T>.Failure($"FRED Next answered {reply.StatusCode} {reply.ReasonPhrase}");
                }
                T data = read(reply.Body);
                return data == null
                    ? IntegrationResult<T>.Failure("FRED Next sent no data")
                    : IntegrationResult<T>.Success(data);
            }
            catch (OperationCanceledException)
            {
                return IntegrationResult<T>.Failure($"FRED Next did not answer within {RequestTimeout.TotalSeconds} seconds");
            }
            catch (Exception ex)
            {
                Logger.Log(ex);
                return IntegrationResult<T>.Failure("FRED Next: " + ex.Message);
            }
        }

        private string SettingsProblem()
        {
            if (!Site.IsComplete) return "FRED Next: the store key is not set";
            if (string.IsNullOrWhiteSpace(Site.BaseAddress)) return "FRED Next: the site settings hold no base address";
            return null;
        }

        private HttpRequestMessage NewRequest(string relativeUrl)
        {
            FredNextSiteSettings site = Site;
            string baseAddress = site.BaseAddress.Trim();
            if (!baseAddress.EndsWith("/")) baseAddress += "/";

            var request = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(baseAddress), relativeUrl));
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Add("StoreKey", site.StoreKey);
            if (!string.IsNullOrEmpty(_serviceSettings?.ClientId) && !string.IsNullOrEmpty(_serviceSettings.ClientSecret))
            {
                string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes(_serviceSettings.ClientId + ":" + _serviceSettings.ClientSecret));
                request.Headers.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            }
            return request;
        }

        private static string Text(JObject item, string name)
        {
            return item.GetValue(name, StringComparison.OrdinalIgnoreCase)?.ToString() ?? "";
        }
    }

    internal sealed class OriginCustomer : IOriginCustomer
    {
        public OriginCustomer(string firstName, string lastName, string address, string suburb, string phone)
        {
            FirstName = firstName;
            LastName = lastName;
            Address = address;
            Suburb = suburb;
            Phone = phone;
        }

        public string FirstName { get; }
        public string LastName { get; }
        public string Address { get; }
        public string Suburb { get; }
        public string Phone { get; }
    }

    internal sealed class OriginOrder : IOriginOrder
    {
        public OriginOrder(string customerFirstName, string customerLastName, string customerPhone, string description)
        {
            CustomerFirstName = customerFirstName;
            CustomerLastName = customerLastName;
            CustomerPhone = customerPhone;
            Description = description;
        }

        public string CustomerFirstName { get; }
        public string CustomerLastName { get; }
        public string CustomerPhone { get; }
        public string Description { get; }
    }
}
