using static SpecialOrders_Calnetec.Models.PHAPI;
using SpecialOrders_Calnetec.Properties;
using System.Linq;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Holds all the keys and app names that the app requires to call the service servers. Not all keys are used for all servers.
    /// </summary>
    public static class APIServerDetails
    {
        /// <summary>
        /// Specialorders key to give access too.
        /// Not Used
        /// </summary>
        public static string calnetecAPIKey;

        /// <summary>
        /// Ref token supplied by the auth service
        /// </summary>
        public static string calnetecREFKey;

        /// <summary>
        /// Server name for the SpecialOrder server
        /// </summary>
        private static string _appServerName;

        /// <summary>
        /// Test server name for specialorders api, not sandbox.
        /// Not Used
        /// </summary>
        public static string calnetecServerName_Test;

        /// <summary>
        /// Prod server name for specialorders api
        /// Not Used
        /// </summary>
        public static string calnetecServerName_Prod;
        /// <summary>
        /// When nothing has been set, the URL is looked up by currentAppName. The sandbox suffix
        /// therefore picks the sandbox entry.
        /// </summary>
        public static string appServerName
        {
            get
            {
                if (_appServerName == null)
                {
                    // Throws if appURLs is null or holds no entry with this name.
                    return CalnetecLocalSettings.appURLs.Where(ph => ph.name.Equals(currentAppName)).FirstOrDefault().URL;
                }
                else
                {
                    return _appServerName;
                }
            }
            set
            {
                _appServerName = value;
            }
        }

        /// <summary>
        /// Default key assigned for access.
        /// </summary>
        public static string defaultAPIKey { get { return Settings.Default.defaultAPIKey; } }

        /// <summary>
        /// The name of the app that is linked to server. Sandbox apps have added Sandbox to current name.
        /// </summary>
        public static string currentAppName { get { return CalnetecLocalSettings.RegistryLevel.isSandbox ? Settings.Default.currentAppName + "Sandbox" : Settings.Default.currentAppName; } }

        /// <summary>
        /// The default server that the app uses for anything related to authentication.
        /// </summary>
        public static string authServerName { get { return CalnetecLocalSettings.RegistryLevel.isSandbox ? Settings.Default.cylaNexAuthServer.Replace("api.", "sandbox.") : Settings.Default.cylaNexAuthServer; } }
    }
}
