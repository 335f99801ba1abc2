using static SpecialOrders_Calnetec.Models.PHAPI;
using SpecialOrders_Calnetec.Properties;
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Linq;
using System.Security.Policy;
using System.Windows.Shapes;
using Path = System.IO.Path;

namespace SpecialOrders_Calnetec.Models
{
    /// <summary>
    /// Local settings to specialorders/specialorders being the registry levels and settings from MYSQL db.
    /// Registry settings are per computer and stored in registry as in computer register.
    /// </summary>
    public static class CalnetecLocalSettings
    {
        /// <summary>
        /// If is connected to a dispense software or not
        /// </summary>
        public static bool dispenseConnected;

        /// <summary>
        /// Global warning settings for dispense connected sites
        /// </summary>
        public static string globalWarning;

        /// <summary>
        /// is subscription active before testing calls
        /// </summary>
        public static bool subActive;

        /// <summary>
        /// Database connection string
        /// </summary>
        public static string dbConString;

        /// <summary>
        /// Token for access to zDispense
        /// </summary>
        public static string curZToken;

        /// <summary>
        /// List of URLS needed for server connections
        /// </summary>
        public static List<appURL> appURLs;

        /// <summary>
        /// App level settings, Current user
        /// </summary>
        public static class ApplicationLevel
        {
            /// <summary>
            /// A token used to validate the sales agent application to specialorders Api
            /// </summary>
            public static string validationToken {
                get 
                {
                    return Settings.Default.validationToken;
                }
                set 
                {
                    // Saved at once, so the value persists across runs.
                    Settings.Default.validationToken = value;
                    Settings.Default.Save();
                    
                }
            }

            /// <summary>
            /// Logs the app into main screen if username/password has been logged into dispense. i.e, logged into dispense, will sign into specialorders and head straight to main screen.
            /// Can be changed in setting menu
            /// </summary>
            public static bool autoLogin { 
                get { return Settings.Default.autoLogin; } 
                set { Settings.Default.autoLogin = value;
                    Settings.Default.Save();
                }
            }
        }

        /// <summary>
        /// Registry levels, applies to current computer registry settings.
        /// </summary>
        public static class RegistryLevel
        {
            /// <summary>
            /// Version of specialorders app
            /// </summary>
            public static string Version { get { return config.getRegistry("Version"); } }

            /// <summary>
            /// If the announcement notification has been closed and saved as hide
            /// </summary>
            public static bool HideAnnounce { get { return bool.TryParse(config.getRegistry("HideAnnounce"), out _) ? Convert.ToBoolean(config.getRegistry("HideAnnounce")) : false; } }

            /// <summary>
            /// Token assigned to provide access
            /// </summary>
            public static string TAC
            {
                get { return config.getRegistry("TAC"); }
                set
                {
                    // A null value is stored as an empty string, because the registry write needs
                    // a string.
                    if (value == null) config.setRegistry("TAC", "");
                    else config.setRegistry("TAC", value.ToString());
                }
            }

            /// <summary>
            /// Currently not used. Used a pref for testing earlier, no longer used.
            /// </summary>
            public static bool zTest { get { return bool.TryParse(config.getRegistry("zTest"), out _) ? Convert.ToBoolean(config.getRegistry("zTest")) : false; } }

            /// <summary>
            /// If sandbox api Calls should be use otherwise live calls.
            /// </summary>
            public static bool isSandbox { get { return bool.TryParse(config.getRegistry("isSandbox"), out _) ? Convert.ToBoolean(config.getRegistry("isSandbox")) : false; } }
            /// <summary>
            /// Allow demo reset, only available in sandbox mode. Used until create patient supported
            /// </summary>
            public static bool AllowDemoReset { get { return bool.TryParse(config.getRegistry("AllowDemoReset"), out _) ? Convert.ToBoolean(config.getRegistry("AllowDemoReset")) : false; } }
            /// <summary>
            /// A missing value is written back as false, so later reads find a stored value.
            /// </summary>
            public static bool showChangeLog
            {
                get 
                {
                    string changeLogSetting = config.getRegistry("showChangeLog") ;
                    if (string.IsNullOrEmpty(changeLogSetting))
                    {
                        showChangeLog = false;
                        return false;
                    }
                    else
                    {
                        bool logExists = false;
                        // Text that does not parse reads as false and is not rewritten.
                        bool.TryParse(changeLogSetting, out logExists);
                        return logExists;
                    }
                    
                }
                set { config.setRegistry("showChangeLog", value.ToString()); }
            }
            /// <summary>
            /// Printer for pickup and label printing
            /// </summary>
            public static string A4Printer 
            {
                get
                {
                    string a4Printer = config.getRegistry("A4Printer");
                    // When no printer is stored, the system default printer is saved and returned.
                    if (string.IsNullOrEmpty(a4Printer))
                    {
                        PrintDocument pd = new PrintDocument();
                        string printerName = pd.PrinterSettings.PrinterName;
                        A4Printer = printerName;
                        return printerName;
                    }
                    else
                    {
                        return a4Printer;
                    }
                }
                set { config.setRegistry("A4Printer", value); }
            }

            /// <summary>
            /// Colour theme
            /// </summary>
            public static ThemeEnum Theme { 
                get
                {
                    // A missing value is stored as None. Text that is not a member name makes
                    // Enum.Parse throw.
                    if(string.IsNullOrEmpty(config.getRegistry("Theme")))
                    {
                        Theme = ThemeEnum.None;
                        return ThemeEnum.None;
                    }
                    else
                    {
                        return (ThemeEnum)Enum.Parse(typeof(ThemeEnum), config.getRegistry("Theme"));
                    }
                }
                set { config.setRegistry("Theme", value.ToString()); }
            }
            public static bool isDebug { get { return bool.TryParse(config.getRegistry("isDebug"), out _) ? Convert.ToBoolean(config.getRegistry("isDebug")) : false; } }

            /// <summary>
            /// Play calling out name when patient arrives
            /// </summary>
            public static bool playAudio 
            { 
                get 
                {
                    bool audioIsActive;
                    // A missing or unparsable value is saved as true and read as true.
                    if (!bool.TryParse(config.getRegistry("playAudio"), out audioIsActive)) playAudio = audioIsActive = true;
                    return audioIsActive;
                }
                set 
                {
                    config.setRegistry("playAudio", value.ToString()); 
                } 
            }

            /// <summary>
            /// Speedscan in order processing is active or not.
            /// </summary>
            public static bool speedScanOrder 
            { 
                get 
                {
                    bool speedScanOrderActive;
                    // Same as playAudio: a missing value is saved and read as true.
                    if (!bool.TryParse(config.getRegistry("speedScan"), out speedScanOrderActive)) speedScanOrder = speedScanOrderActive = true;
                    return speedScanOrderActive;
                }
                set { config.setRegistry("speedScan", value.ToString()); } 
            }

            /// <summary>
            /// Speedscan in SMs replies is active or not.
            /// </summary>
            public static bool speedScanSMS 
            { 
                get 
                {
                    bool speedScanActive;
                    // Same as playAudio: a missing value is saved and read as true.
                    if (!bool.TryParse(config.getRegistry("speedScanSMS"), out speedScanActive)) speedScanSMS = speedScanActive = true;
                    return speedScanActive;
                }
                set { config.setRegistry("speedScanSMS", value.ToString()); }
            }

            /// <summary>
            /// Initial config has been done before for previous update. Previous update process needed initial config before using specialorders. if true chemist will be prompted with config menu after version update.
            /// </summary>
            public static bool initConfig { 
                get 
                {
                    // Anything that does not parse counts as false.
                    return bool.TryParse(config.getRegistry("initConfig"), out _) ? Convert.ToBoolean(config.getRegistry("initConfig")) : false;
                } 
                set { 
                    config.setRegistry("initConfig", value.ToString());
                } 
            }

            /// <summary>
            /// Determines if 1024x768 low resolution styles should be applied
            /// </summary>
            public static bool isLowRes {
                get {
                    // Anything that does not parse counts as false, so normal styles are used.
                    return bool.TryParse(config.getRegistry("isLowRes"), out _) ? Convert.ToBoolean(config.getRegistry("isLowRes")) : false;
                }
                set {
                    config.setRegistry("isLowRes", value.ToString());
                }
            }

        }
    }
}
