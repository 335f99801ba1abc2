using Microsoft.Win32;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// The per-computer settings, kept as string values under HKEY_CURRENT_USER\Software\Calnetec.
    /// </summary>
    public static class config
    {
        private const string registryPath = @"Software\Calnetec";

        /// <summary>
        /// The stored value, or null when the key is not there or cannot be read.
        /// </summary>
        public static string getRegistry(string key)
        {
            try
            {
                using (RegistryKey settings = Registry.CurrentUser.OpenSubKey(registryPath))
                {
                    return settings?.GetValue(key)?.ToString();
                }
            }
            catch
            {
                return null;
            }
        }

        public static void setRegistry(string key, string value)
        {
            using (RegistryKey settings = Registry.CurrentUser.CreateSubKey(registryPath))
            {
                settings.SetValue(key, value ?? "");
            }
        }

        /// <summary>
        /// Clears the saved login (validation token and auto login). With deregister, the
        /// terminal activation code (TAC) is cleared too, so the next start begins unregistered.
        /// </summary>
        public static void wipeLoginConfig(bool deregister = false)
        {
            CalnetecLocalSettings.ApplicationLevel.validationToken = "";
            CalnetecLocalSettings.ApplicationLevel.autoLogin = false;
            if (deregister)
            {
                CalnetecLocalSettings.RegistryLevel.TAC = "";
            }
        }
    }
}
