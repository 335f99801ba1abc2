// Stand-in for the PH.Common.Integration.Dispense contracts and the PH.Dispense.* providers of the dispense programs installed at the pharmacy (Corum, FRED Classic, Minfos, Posworks, Z Dispense).
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using PH.Common;
using PH.Common.Integration.Dispense;

namespace PH.Common.Integration.Dispense
{
    public enum DispenseProviderIDs : int
    {
        None = 0,
        Posworks = 1,
        Minfos = 2,
        ZDispense = 3,
        Corum = 4,
        PosworksIP = 5,
        FredClassic = 6,
        FredNext = 7
    }

    public interface IDispenseSiteSettings
    {
        bool IsComplete { get; }
    }

    public interface IDispenseProvider
    {
        DispenseProviderIDs DispenseProviderID { get; }
        IDispenseSiteSettings SiteSettings { get; }
        bool IsConnected { get; }
        void UpdateSiteSettings(string siteSettingsJson);
        IDispenseSiteSettings BuildInitialSiteSettings(DispenseProviderIDs dispenseProviderID, string serverName, string ipAddress, string dbUser, string dbPass, string storeKey);
        IntegrationResult<ICollection<IOriginCustomer>> SearchCustomersByName(string firstName, string lastName);
        IntegrationResult<IOriginOrder> GetOrder(string scriptNumber);
    }

    public interface IDispenseSettingsSerializer
    {
        string SerializeSIteSettings<T>(T siteSettings);
    }

    /// <summary>
    /// Writes site settings as JSON by their runtime type, so every field of the provider's own settings
    /// class is kept.
    /// </summary>
    public class DispenseSettingsSerializer : IDispenseSettingsSerializer
    {
        public string SerializeSIteSettings<T>(T siteSettings)
        {
            return JsonConvert.SerializeObject(siteSettings);
        }
    }

    /// <summary>
    /// The outcome of one call to a dispense system: Data is set only when IsSuccessful; Message says why
    /// a call failed.
    /// </summary>
    public class IntegrationResult<T>
    {
        private IntegrationResult(bool isSuccessful, T data, string message)
        {
            IsSuccessful = isSuccessful;
            Data = data;
            Message = message;
        }

        public bool IsSuccessful { get; }
        public T Data { get; }
        internal string Message { get; }

        internal static IntegrationResult<T> Success(T data) => new IntegrationResult<T>(true, data, null);

        internal static IntegrationResult<T> Failure(string message) => new IntegrationResult<T>(false, default(T), message);
    }

    public interface IOriginCustomer
    {
        string FirstName { get; }
        string LastName { get; }
        string Address { get; }
        string Suburb { get; }
        string Phone { get; }
    }

    public interface IOriginOrder
    {
        string CustomerFirstName { get; }
        string CustomerLastName { get; }
        string CustomerPhone { get; }
        string Description { get; }
    }
}

namespace PH.Dispense
{
    /// <summary>
    /// What every dispense provider shares: its id, its site settings (read from JSON, replaced by
    /// UpdateSiteSettings) and, by default, the behaviour of a dispense program installed at the pharmacy,
    /// which this library does not reach: never connected, and no data. Only this assembly can derive from it.
    /// </summary>
    public abstract class DispenseProviderBase : IDispenseProvider
    {
        private protected DispenseProviderBase(ILogger logger, DispenseProviderIDs dispenseProviderID, string siteSettingsJson)
        {
            Logger = logger ?? new TraceLogger();
            DispenseProviderID = dispenseProviderID;
            SiteSettings = ReadSiteSettings(siteSettingsJson);
        }

        private protected ILogger Logger { get; }

        public DispenseProviderIDs DispenseProviderID { get; }

        public IDispenseSiteSettings SiteSettings { get; private protected set; }

        public virtual bool IsConnected => false;

        public void UpdateSiteSettings(string siteSettingsJson)
        {
            SiteSettings = ReadSiteSettings(siteSettingsJson);
        }

        public virtual IDispenseSiteSettings BuildInitialSiteSettings(DispenseProviderIDs dispenseProviderID, string serverName, string ipAddress, string dbUser, string dbPass, string storeKey)
        {
            return new HostSiteSettings
            {
                ServerName = serverName,
                IPAddress = ipAddress,
                DatabaseUser = dbUser,
                DatabasePassword = dbPass
            };
        }

        public virtual IntegrationResult<ICollection<IOriginCustomer>> SearchCustomersByName(string firstName, string lastName)
        {
            return IntegrationResult<ICollection<IOriginCustomer>>.Failure(NoDataMessage);
        }

        public virtual IntegrationResult<IOriginOrder> GetOrder(string scriptNumber)
        {
            return IntegrationResult<IOriginOrder>.Failure(NoDataMessage);
        }

        /// <summary>
        /// The site settings in the JSON, or empty settings when there is no JSON or it cannot be read.
        /// </summary>
        private protected virtual IDispenseSiteSettings ReadSiteSettings(string siteSettingsJson)
        {
            return FromJson<HostSiteSettings>(siteSettingsJson) ?? new HostSiteSettings();
        }

        /// <summary>
        /// The JSON read as T; null (and a log line) when it is empty or cannot be read.
        /// </summary>
        private protected T FromJson<T>(string json) where T : class
        {
            if (string.IsNullOrWhiteSpace(json)) return null;
            try
            {
                return JsonConvert.DeserializeObject<T>(json);
            }
            catch (Exception ex)
            {
                Logger.Log($"{DispenseProviderID}: settings could not be read: {ex.Message}");
                return null;
            }
        }

        private string NoDataMessage => $"{DispenseProviderID}: this library does not reach the dispense program and holds no data.";
    }

    /// <summary>
    /// Site settings of a dispense program on the pharmacy's network: complete once the server name or
    /// its IP address is known.
    /// </summary>
    internal sealed class HostSiteSettings : IDispenseSiteSettings
    {
        public string ServerName { get; set; }
        public string IPAddress { get; set; }
        public string DatabaseUser { get; set; }
        public string DatabasePassword { get; set; }

        [JsonIgnore]
        public bool IsComplete => !string.IsNullOrWhiteSpace(ServerName) || !string.IsNullOrWhiteSpace(IPAddress);
    }
}

namespace PH.Dispense.Corum
{
    public class CorumDispenseProvider : DispenseProviderBase
    {
        public CorumDispenseProvider(ILogger logger, string siteSettingsJson) : base(logger, DispenseProviderIDs.Corum, siteSettingsJson) { }
    }
}

namespace PH.Dispense.FredClassic
{
    public class FredDispenseProvider : DispenseProviderBase
    {
        public FredDispenseProvider(ILogger logger, string siteSettingsJson) : base(logger, DispenseProviderIDs.FredClassic, siteSettingsJson) { }
    }
}

namespace PH.Dispense.MinfoLegacy
{
    public class MinfoDispenseProvider : DispenseProviderBase
    {
        public MinfoDispenseProvider(ILogger logger, string siteSettingsJson) : base(logger, DispenseProviderIDs.Minfos, siteSettingsJson) { }
    }
}

namespace PH.Dispense.Posworks
{
    public class PosworksDispenseProvider : DispenseProviderBase
    {
        public PosworksDispenseProvider(ILogger logger, string siteSettingsJson) : base(logger, DispenseProviderIDs.Posworks, siteSettingsJson) { }
    }
}

namespace PH.Dispense.ZDispense
{
    public class ZDispenseProvider : DispenseProviderBase
    {
        public ZDispenseProvider(ILogger logger, string siteSettingsJson) : base(logger, DispenseProviderIDs.ZDispense, siteSettingsJson) { }
    }
}
