/*
 * Static helpers shared by the WPF client: input checks, calls to the Calnetec REST server,
 * lookups in the configured dispense system, SMS text building, error logging and PDF printing.
 * Most helpers read or overwrite shared static state in CalnetecMasterSettings and
 * CalnetecLocalSettings, so call order matters. GetAllProfileSettings fills the profile, lists and
 * dispense type through getUserBootSettings, then loads the dispense login details with
 * getDispenseConfigs, and the dispense lookups switch on that stored type and read those details.
 * callCalnetecAPI is the raw server path; it returns the body, returns the string "false" on
 * handled failures, or ends the process, and several callers test for "false" before
 * deserializing. Errors go through LogFile, whose longest overload by default shows a message box
 * and exits.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Media;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Security;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DeviceId;
using DeviceId.Encoders;
using Microsoft.Reporting.WinForms;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common;
using PH.Common.Integration.Dispense;
using PH.Dispense.FredNext;
using PH.IOC.Autofac;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Dispense;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Services.Settings;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using Spire.Pdf;
using Application = System.Windows.Application;
namespace SpecialOrders_Calnetec
{
    public static class Utility
    {
        /// <summary>
        /// Each pattern matches a run of characters outside its allowed set, and IsTextAllowed
        /// treats any match as a rejection; for example "12a" fails the numbers check because "a"
        /// matches.
        /// </summary>
        public static readonly Regex _regexNumber = new("[^0-9]+"); //regex that matches disallowed text
        /// <summary>
        /// Only the character set is checked, so "1.2.3" or a lone "." also passes as decimal.
        /// </summary>
        public static readonly Regex _regexDecimal = new("[^0-9.]+");
        public static readonly Regex _regexLettersAndNumbers = new("[^0-9a-zA-Z]+");
        public static readonly Regex _regexLetters = new("[^a-zA-Z]+");
        /// <summary>
        /// Filled lazily by the NotificationManager getter; a value assigned through the setter is
        /// kept and used instead of the container's.
        /// </summary>
        private static INotificationManager _notificationManager = null;

        public static INotificationManager NotificationManager
        {
            get
            {
                // Resolved from the Autofac container only while the field is null, so setting
                // null makes the next read resolve again.
                _notificationManager ??= AutofacServiceLocator.Instance.Resolve<INotificationManager>();
                return _notificationManager;
            }
            set => _notificationManager = value;
        }

        /// <summary>
        /// The keys are matched exactly and case-sensitively; an unknown key such as "Numbers"
        /// leaves outcome false, so the text is rejected. An empty string has nothing to match, so
        /// it is allowed for every known key.
        /// </summary>
        public static bool IsTextAllowed(string text, string regType)
        {
            var outcome = false;
            switch (regType)
            {
                case "decimal":
                    outcome = !_regexDecimal.IsMatch(text);
                    break;
                case "lettersAndNumbers":
                    outcome = !_regexLettersAndNumbers.IsMatch(text);
                    break;
                case "numbers":
                    outcome = !_regexNumber.IsMatch(text);
                    break;
                case "letters":
                    outcome = !_regexLetters.IsMatch(text);
                    break;
            }

            return outcome;
        }

        /// <summary>
        /// All four checks must pass: an ASCII digit, an upper-case and a lower-case ASCII letter,
        /// and at least 7 characters. For example "Abcdef1" passes, while "abcdef1" fails for lack
        /// of an upper-case letter.
        /// </summary>
        public static bool IsValidPasswordRequirements(string password)
        {
            var input = password;
            var hasNumber = new Regex("[0-9]+");
            var hasUpperChar = new Regex("[A-Z]+");
            var hasLowerChar = new Regex("[a-z]+");
            var hasMinimum7Chars = new Regex(".{7,}");

            if (!hasNumber.IsMatch(input) || !hasUpperChar.IsMatch(input) || !hasMinimum7Chars.IsMatch(input) ||
                !hasLowerChar.IsMatch(input))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Works in two steps: the domain is first rewritten to its ASCII form, then the whole
        /// address is given a loose shape check. Null, empty or whitespace input returns false
        /// before any regex runs.
        /// </summary>
        public static bool IsValidEmail(string? email = "")
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return false;
            }

            // The pattern matches from the first "@" to the end; group 2 is the domain, which
            // IdnMapping.GetAscii turns into its ASCII (punycode) form, throwing ArgumentException
            // when a label is not valid. The timeout bounds the regex run time.
            try
            {
                // Normalize the domain
                email = Regex.Replace(email,
                    @"(@)(.+)$",
                    DomainMapper,
                    RegexOptions.None,
                    TimeSpan.FromMilliseconds(200));

                // Examines the domain part of the email and normalizes it.
                static string DomainMapper(Match match)
                {
                    // Use IdnMapping class to convert Unicode domain names.
                    var idn = new IdnMapping();

                    // Pull out and process domain name (throws ArgumentException on invalid)
                    var domainName = idn.GetAscii(match.Groups[2].Value);

                    // Rebuilds the match as "@" plus the converted domain, so the local part is
                    // left as typed.
                    return match.Groups[1].Value + domainName;
                }
            }
            #region Handle Normalizing Error

            catch (RegexMatchTimeoutException)
            {
                // A normalizing timeout counts as an invalid address rather than being passed on.
                return false;
            }
            catch (ArgumentException)
            {
                // Raised by GetAscii for a domain it cannot convert; the address is reported
                // invalid.
                return false;
            }

            #endregion Handle Normalizing Error

            try
            {
                return Regex.IsMatch(email,
                    @"^[^@\s]+@[^@\s]+\.[^@\s]+$",
                    RegexOptions.IgnoreCase,
                    TimeSpan.FromMilliseconds(250));
            }
            #region Handle Validating Error

            catch (RegexMatchTimeoutException)
            {
                return false;
            }

            #endregion Handle Validating Error
        }

        /// <summary>
        /// Returns true without any dialog when the profile does not require authentication, so
        /// chemistProfile must already be loaded. Otherwise the modal password dialog, owned by
        /// window, decides through its view model's passwordValidated flag after it closes.
        /// </summary>
        public static bool ValidatePassword(Window window)
        {
            if (!CalnetecMasterSettings.chemistProfile.authRequired)
            {
                return true;
            }

            var enterPassword = new frmPasswordValidation
            {
                Owner = window
            };
            enterPassword.ShowDialog();
            // Read only after ShowDialog returns, so closing the dialog without validating leaves
            // the flag false and the check fails.
            if (!((PasswordValidationViewModel)enterPassword.DataContext).passwordValidated)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Sends one ping with the default timeout. Only a PingException shows the message; any
        /// other non-success status returns false silently, and exiting is left to the caller.
        /// </summary>
        public static bool IsInternetConnected()
        {
            try
            {
                Ping myPing = new Ping();
                PingReply reply;

                reply = myPing.Send("www.google.com");
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch (PingException)
            {
                MessageBox.Show("Calnetec cannot detect an internet connection. Shutting down.");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Same pattern as IsInternetConnected, but the message is shown over the application's
        /// main window through msgBox.
        /// </summary>
        public static bool isCylaNexWebsiteOnline()
        {
            try
            {
                Ping myPing = new Ping();
                PingReply reply;

                reply = myPing.Send("www.service-status.example");
                if (reply.Status == IPStatus.Success)
                {
                    return true;
                }
            }
            catch (PingException)
            {
                msgBox.Show(Application.Current.MainWindow, "There is an issue with the CylaNex Servers. Shutting down.", System.Windows.MessageBoxButton.OK, false, "");
                return false;
            }

            return false;
        }

        /// <summary>
        /// Registers this terminal with the licence server using its machine name, MAC address,
        /// version and primary screen size. Returns true when the server accepts it, whether or not
        /// it was newly added, and false after telling the user the subscription is full.
        /// </summary>
        public static bool checkUpdateCompName(Window? curForm)
        {
            var MACAddressDetail = "";

            try
            {
                // When no interface is up, GetMacAddress returns null and ToString throws, which
                // also lands in the catch below.
                MACAddressDetail = GetMacAddress().ToString();
            }
            catch (Exception e)
            {
                // This LogFile overload defaults to showing the error box and exiting, so the code
                // below runs only after a MAC address was read.
                LogFile(e.Message, "failed to get MAC address", "Login Utility", e.LineNumber(), "startup");
            }

            var compName = Environment.MachineName;

            var terminalDetails = new TerminalDetails
            { compName = compName,
                MAC = MACAddressDetail,
                calnetecVersion = CalnetecLocalSettings.RegistryLevel.Version,
                ScreenHeight = SystemParameters.PrimaryScreenHeight,
                ScreenWidth = SystemParameters.PrimaryScreenWidth
            };
            // On rejection the reply's Comment is put into the message as the number of terminals
            // left on the subscription.
            TerminalResponse compResponse = CalnetecApi.Select<TerminalResponse>(Method.Post, APICalls.License.UpdateComp, "", terminalDetails);
            if (compResponse.Success)
            {
                if (compResponse.compAdded)
                {
                    ServiceManager.ShowNotification(text: "New terminal registered to your subscription");
                }
                return true;
            }
            else
            {
                msgBox.Show(curForm, "You have " + compResponse.Comment + " terminals left on your subscription, please remove a terminal (in settings on that installation) or contact Calnetec Support to increase your allowance", System.Windows.MessageBoxButton.OK, false, "");
                return false;
            }
        }


        /// <summary>
        /// Copies the secure string into an unmanaged BSTR, builds a managed string from it, and
        /// the finally block zeroes and frees the BSTR even if that conversion throws. The returned
        /// string is an ordinary managed string.
        /// </summary>
        public static string SecureStringToPlainText(SecureString secureString)
        {
            var valuePtr = Marshal.SecureStringToBSTR(secureString);
            try
            {
                return Marshal.PtrToStringBSTR(valuePtr);
            }
            finally
            {
                Marshal.ZeroFreeBSTR(valuePtr);
            }
        }

        /// <summary>
        /// Reads curStaff from the modal login window after it closes; a null result shows a
        /// warning and returns null to the caller.
        /// </summary>
        public static Staff? getStaffLogin()
        {
            var staffValidation = new frmUserValidation();
            staffValidation.ShowDialog();
            var outStaff = staffValidation.curStaff;
            if (outStaff != null)
            {
                return outStaff;
            }

            ServiceManager.ShowNotification(text: "Please enter Staff Login", type: NotificationType.Warning);
            return null;
        }

        /// <summary>
        /// Looks in the cached staff list first and only on a miss reloads the whole list from the
        /// server and tries once more. An unknown login yields (0, "") plus a warning, so callers
        /// should treat staffID 0 as not found.
        /// </summary>
        public static (int staffID, string staffName) checkStaff(string staffLogin)
        {
            int sID;
            string sName;
            // Equals here is an ordinal, case-sensitive comparison, so "ab1" does not match "AB1";
            // when two entries share a login, FirstOrDefault takes the first.
            var findStaff = CalnetecMasterSettings.staffData.Where(s => s.staffLogin.Equals(staffLogin)).FirstOrDefault();
            if (findStaff == null)
            {
                // The reload replaces the shared staffData list for every other caller too.
                CalnetecMasterSettings.staffData = CalnetecApi.Select<List<Staff>>(Method.Get, APICalls.CalnetecStaff.GetList, "True");
                findStaff = CalnetecMasterSettings.staffData.Where(s => s.staffLogin.Equals(staffLogin)).FirstOrDefault();
                if (findStaff == null)
                {
                    sID = 0;
                    sName = "";
                    // Uses a new notification manager of its own rather than the shared
                    // NotificationManager property or ServiceManager.
                    var staffNotificationManager = new global::Notification.Wpf.NotificationManager();
                    staffNotificationManager.Show("", "This staff ID does not exist", NotificationType.Warning);
                }
                else
                {
                    sID = findStaff.staffID;
                    sName = findStaff.staffName;
                }
            }
            else
            {
                sID = findStaff.staffID;
                sName = findStaff.staffName;
            }

            return (sID, sName);
        }

        /// <summary>
        /// Uses the same cache-then-refresh lookup as checkStaff but returns the Staff object, or
        /// null plus a warning. The refresh replaces CalnetecMasterSettings.staffData for every caller.
        /// </summary>
        public static Staff? ValidateStaffCode(string staffLogin)
        {
            // See if staff code is in memory first
            var findStaff = CalnetecMasterSettings.staffData.Where(s => s.staffLogin.Equals(staffLogin)).FirstOrDefault();
            Staff? staff;
            if (findStaff == null)
            {
                // try to refresh in case it was just added and check again, if not return null
                CalnetecMasterSettings.staffData = CalnetecApi.Select<List<Staff>>(Method.Get, APICalls.CalnetecStaff.GetList, "True");
                // Same ordinal, case-sensitive match as in checkStaff, against the freshly loaded
                // list.
                staff = CalnetecMasterSettings.staffData.Where(s => s.staffLogin.Equals(staffLogin)).FirstOrDefault();
                if (staff == null)
                {
                    staff = null;
                    ServiceManager.ShowNotification(text: "Invalid Staff Code", type: NotificationType.Warning);
                }
            }
            else
            {
                staff = findStaff;
            }

            return staff;
        }

        /// <summary>
        /// Get DispenseConfig and store in the ConnectionInfo variable for use later to connect to dispense software
        /// </summary>
        /// <param name="dispenseID">id of dispense for switch to sort for</param>
        public static void getDispenseConfigs(DispenseProviderIDs dispenseID)
        {
            // None skips the server call entirely, so the stored login details stay as they were.
            if (dispenseID == DispenseProviderIDs.None)
            {
                return;
            }

            // The provider's integer enum value is appended as the last path segment of the
            // request.
            string result = callCalnetecAPI(Method.Get, APICalls.AlneVan.GetDispenseSystemSecurity, ((int)dispenseID).ToString());
            // When the call fails (the helper answers "false", e.g. on a 429) or the server
            // reports no result, the stored login details are left unchanged.
            if (result == "false")
            {
                return;
            }
            calnetecResponse response = JsonConvert.DeserializeObject<calnetecResponse>(result);
            // Overwrites the user, password, test password and service settings JSON of the shared
            // dispenseConnectionInfo in place; checkCon, the Fred Next lookups and
            // saveDispenseSiteSettings read these values later.
            if (response.Result)
            {
                var details = response.DispenseDetails;
                CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser = details.dbUser;
                CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass = details.dbPass;
                CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbTestPass =
                    details.dbTestPass;
                // Fred Next only
                CalnetecMasterSettings.dispenseConnectionInfo.dispenseServiceSettingsJson =
                    details.serviceSettingsJson;
            }
        }

        /// <summary>
        /// Takes the first interface with status Up in the order GetAllNetworkInterfaces reports
        /// them, with no filter on interface type, and returns null when none is up.
        /// </summary>
        public static PhysicalAddress GetMacAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus == OperationalStatus.Up)
                {
                    return nic.GetPhysicalAddress();
                }
            }

            return null;
        }

        /// <summary>
        /// An id for this computer and Windows user, sent as the deviceID header. It is built from
        /// the machine name, the user name and the wired network cards' MAC addresses, so it stays
        /// the same from one start to the next.
        /// </summary>
        public static string getDeviceInfo()
        {
            // The value changes when the machine is renamed, a different Windows user runs the
            // app, or a wired network card is added or replaced.
            return new DeviceIdBuilder()
                .AddMachineName()
                .AddUserName()
                .AddMacAddress(excludeWireless: true)
                .ToString();
        }


        /// <summary>
        /// Sends one request and blocks until it finishes, with a 10 second limit. Status 200 and
        /// 404 return the body; 429, other error codes and exceptions return the string "false";
        /// 204 and 406 wipe the login settings and end the process. crashApp and showErrorMessage
        /// are passed to LogFile and decide whether a logged failure also shows a box or exits.
        /// </summary>
        public static string? callCalnetecAPI(Method apiMethod, string endpoint, string APIparameter = "", string? reqBody = "", string? deviceID = "", bool crashApp = true, bool showErrorMessage = true, string? testPassword = "")
        {
            string apiKey = APIServerDetails.calnetecAPIKey;
            string header = "Auth-Token";

            try
            {
                // MaxTimeout is in milliseconds, so 10000 is 10 seconds.
                var options = new RestClientOptions(APIServerDetails.appServerName) { MaxTimeout = 10000 };
                var client = new RestClient(options);
                // The URL is endpoint + "/" + APIparameter, so an empty parameter leaves a
                // trailing slash; the Get given here is replaced by apiMethod on the next line.
                var request = new RestRequest(endpoint + "/" + APIparameter, Method.Get);
                request.Method = apiMethod;
                request.AddHeader(header, apiKey);
                // Sends an empty ref-token header when no ref key is stored, rather than leaving
                // the header out.
                request.AddHeader("ref-token", APIServerDetails.calnetecREFKey ?? "");
                // Only the exact empty string skips the body; any other value, null included, is
                // sent as the JSON request body.
                if (reqBody != "")
                {
                    request.AddHeader("Content-Type", "application/json");
                    request.AddParameter("application/json", reqBody, ParameterType.RequestBody);
                }

                if (!String.IsNullOrEmpty(testPassword))
                {
                    request.AddHeader("TestPassword", testPassword);
                }

                // Result blocks the calling thread until the response or the timeout, so a call
                // from the UI thread freezes the window for up to 10 seconds.
                var result = client.ExecuteAsync(request).Result;
                var content = result.Content;

                // 204 is treated as an ended session: the user is told, the saved login is wiped
                // and the process exits with code 0.
                if (result.StatusCode == System.Net.HttpStatusCode.NoContent)
                {
                    MessageBox.Show("Please log in again");
                    config.wipeLoginConfig(false);
                    Environment.Exit(0);
                }

                // Rate limitting, api has hit server too much, prevent infinite loop 
                if (result.StatusCode == (System.Net.HttpStatusCode)429)
                {
                    msgBox.Show(Application.Current.MainWindow, "The server is busy, please wait and try again.", System.Windows.MessageBoxButton.OK, false, "");
                    // Callers compare against this exact string to tell a failed call from a real
                    // body.
                    return "false";
                }

                // RestSharp reports status 0 when no HTTP response arrived. With crashApp left
                // true LogFile exits here; with crashApp false the run carries on into the final
                // else below, which wipes the login again, logs a second entry and returns
                // "false".
                if (result.StatusCode == 0)
                {
                    config.wipeLoginConfig(false);
                    LogFile("Api server not online", "Critial Error: Cannot contact Calnetec Server", "Api Utility", 1, "RestAPI", crashApp, showErrorMessage);
                }

                // 404 is passed back like 200, so callers receive and deserialize the server's
                // not-found body. A NewToken header replaces the shared API key, and every later
                // call sends the new token.
                if (result.StatusCode == System.Net.HttpStatusCode.OK || result.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    string? refreshedToken = result.Headers.FirstOrDefault(h => h.Name == "NewToken")?.Value.ToString();
                    if (!String.IsNullOrEmpty(refreshedToken))
                    {
                        // update api key if it has been refreshed by server
                        APIServerDetails.calnetecAPIKey = refreshedToken;
                    }
                    return content;
                }
                else
                {
                    // 406 means the login has expired; the login settings are wiped before the
                    // process exits.
                    if (result.StatusCode == System.Net.HttpStatusCode.NotAcceptable)
                    {
                        config.wipeLoginConfig(false);
                        MessageBox.Show("Login Expired, please open Calnetec and log in again");
                        Environment.Exit(0);
                        return "false";
                    }
                    else
                    {
                        // Any other status, such as 500, also wipes the saved login and then logs
                        // the status and body; the process ends unless crashApp is false.
                        config.wipeLoginConfig(false);
                        LogFile("API Fail", result.StatusCode.ToString() + ":" + result.Content, apiMethod.ToString() + " " + endpoint, 1, "callCalnetecAPI: " + APIparameter + reqBody, crashApp, showErrorMessage);
                        return "false";
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the status paths, a thrown exception logs the message and exception type
                // without wiping the saved login.
                LogFile(ex.Message + " - " + ex.GetType().Name, "Critial Error: Cannot contact Calnetec Server", "Api Utility", ex.LineNumber(), "RestAPI", crashApp, showErrorMessage);
                return "false";
            }
        }

        /// <summary>
        /// A failed insert only shows a warning; the id returned by the insert is discarded.
        /// </summary>
        public static void InsertContactLog(contactLogInsert contactData)
        {
            (bool Success, int? _) response = CalnetecApi.Insert(APICalls.ContactLog.Insert, contactData);
            if (!response.Success)
            {
                ServiceManager.ShowNotification(text: "Failed to update Contact Log", type: NotificationType.Warning);
            }
        }

        /// <summary>
        /// The order matters: getUserBootSettings stores the dispense type first, and
        /// getDispenseConfigs then loads the credentials for that type.
        /// </summary>
        public static void GetAllProfileSettings()
        {
            string result = callCalnetecAPI(Method.Get, APICalls.AlneVan.ProfileSettings);
            // A failed call (the helper answers "false", e.g. on a 429) keeps the cached settings.
            if (result == "false")
            {
                return;
            }
            calnetecResponse response = JsonConvert.DeserializeObject<calnetecResponse>(result);
            getUserBootSettings(response);
            // Load API packages based on DispenseConnectionInfo Response
            getDispenseConfigs(response.dispenseConnectionInfo.dispenseType);
        }

        /// <summary>
        /// In .NET formats "/" is the culture's date separator, so some cultures show dots or
        /// dashes instead of slashes.
        /// </summary>
        public static string convertDateToShortDate(DateTime mySQLDateIn)
        {
            return mySQLDateIn.ToString("dd/MM/yyyy");
        }

        /// <summary>
        /// HH gives a 24-hour clock with a leading zero, so the result is always five characters.
        /// </summary>
        public static string convertDateToTime(DateTime mySQLDateIn)
        {
            return mySQLDateIn.ToString("HH:mm");
        }

        /// <summary>
        /// Overwrites the shared profile, SMS texts, lookup lists, staff cache and warning info
        /// with the server's reply. dispenseConnectionInfo is updated field by field rather than
        /// replaced, so login details loaded by getDispenseConfigs stay in place.
        /// </summary>
        public static void getUserBootSettings(calnetecResponse responseData)
        {
            CalnetecMasterSettings.chemistProfile = responseData.chemistProfile;
            CalnetecMasterSettings.PharmacyCustomSMS = responseData.customSMS;
            CalnetecMasterSettings.dispenseConnectionInfo.ServerName = responseData.dispenseConnectionInfo.ServerName;
            CalnetecMasterSettings.dispenseConnectionInfo.dispenseType =
                responseData.dispenseConnectionInfo.dispenseType;
            CalnetecMasterSettings.dispenseConnectionInfo.storeKey = responseData.dispenseConnectionInfo.storeKey;
            CalnetecMasterSettings.dispenseConnectionInfo.dispenseSiteSettings = responseData.dispenseConnectionInfo.dispenseSiteSettings;
            CalnetecMasterSettings.contactPrefs = responseData.comboData.contactPrefList;
            CalnetecMasterSettings.categories = responseData.comboData.categoryList;
            CalnetecMasterSettings.locations = responseData.comboData.locationList;
            CalnetecMasterSettings.suppliers = responseData.comboData.supplierList;
            CalnetecMasterSettings.staffData = responseData.comboData.StaffList;
            CalnetecMasterSettings.smsProviderDetails = responseData.smsProviderDetails;
            CalnetecMasterSettings.globalWarningInfo = responseData.globalWarningInfo;
            // Update themes and restart
            if(CalnetecLocalSettings.RegistryLevel.Theme != responseData.chemistProfile.theme)
            {
                ServiceManager.ShowNotification(text: "New style detected.  Restart Calnetec to load.");
                CalnetecLocalSettings.RegistryLevel.Theme = responseData.chemistProfile.theme;
            }
        }

        /// <summary>
        /// Returns the input unchanged when it is already a dotted IPv4 address with each part from
        /// 0 to 255. Otherwise it resolves the name through DNS and returns the first IPv4 address;
        /// a failed lookup or a host with only IPv6 addresses gives "", because First throws and
        /// the catch swallows it.
        /// </summary>
        public static string getIPAddress(string compName)
        {
            if (string.IsNullOrEmpty(compName))
            {
                return string.Empty;
            }

            if (Regex.IsMatch(compName,
                    @"^((25[0-5]|(2[0-4]|1\d|[1-9]|)\d)\.?\b){4}$")) // regex IP address
            {
                return compName;
            }

            try
            {
                return Dns.GetHostEntry(compName).AddressList.Where(o => o.AddressFamily == AddressFamily.InterNetwork)
                    .First()
                    .ToString();
            }
            catch
            {
                return "";
            }
        }

        /// <summary>
        /// Opens a dispense system's database to test it; on success the connection string is kept
        /// for later queries. A failed open leaves the previously stored connection string in place.
        /// </summary>
        public static bool openDispenseDatabase(System.Data.IDbConnection connection, string connectionString)
        {
            // The using block disposes the connection the caller passed in, so it is closed and
            // unusable after this returns, whether the open worked or not.
            using (connection)
            {
                try
                {
                    connection.Open();
                    CalnetecLocalSettings.dbConString = connectionString;
                    return true;
                }
                catch (Exception)
                {
                    return false;
                }
            }
        }

        /// <summary>
        /// Builds the dispense system's site settings from the connection details and saves them to
        /// the server; only once saved are they handed to the provider and kept locally.
        /// </summary>
        public static UpdateDispenseSettingsResponse saveDispenseSiteSettings(IDispenseProvider provider, IDispenseSettingsSerializer serializer, IDispenseSettingsService service, string ipAddress)
        {
            dispenseDetails info = CalnetecMasterSettings.dispenseConnectionInfo;
            // Built from the shared connection info, so getUserBootSettings and getDispenseConfigs
            // must have filled the server name, store key and credentials first.
            IDispenseSiteSettings siteSettings = provider.BuildInitialSiteSettings(info.dispenseType, info.ServerName, ipAddress,
                info.CurrentLoginDetails.dbUser, info.CurrentLoginDetails.dbPass, info.storeKey);
            string siteSettingsJson = serializer.SerializeSIteSettings(siteSettings);
            UpdateDispenseSettingsResponse response = service.UpdateChemistSiteSettings(info.dispenseType, siteSettingsJson);
            if (response.IsSuccessful)
            {
                // Runs only after the server has accepted the settings, so a failed save leaves
                // both the provider and the local copy on their old settings.
                provider.UpdateSiteSettings(siteSettingsJson);
                info.dispenseSiteSettings = siteSettingsJson;
            }
            return response;
        }

        [Obsolete("This method has been replaced by the new Dispense integration")]
        public static bool checkCon()
        {
            string host = "";
            // For providers other than Fred Next, a server name such as "PC1\SQLEXPRESS" is
            // prefixed with two backslashes and parsed as a UNC path, whose Host is the part
            // before the instance name.
            if (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType != DispenseProviderIDs.FredNext)
            {
                if (CalnetecMasterSettings.dispenseConnectionInfo.ServerName.Contains("\\"))
                {
                    Uri ipAddress = new Uri(@"\\" + CalnetecMasterSettings.dispenseConnectionInfo.ServerName);
                    host = ipAddress.Host;
                }
                else
                {
                    host = CalnetecMasterSettings.dispenseConnectionInfo.ServerName;
                }

                // get address now and save to calnetec master settings
                CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress = getIPAddress(host);
                // return and fail if none
                if (string.IsNullOrEmpty(CalnetecMasterSettings.dispenseConnectionInfo.dispenseServerIPAddress))
                {
                    return false;
                }
            }

            bool connectable = false;
            // check anyways just incase the system loaded it from somewhere else other than profilesettings
            if (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType != DispenseProviderIDs.None)
            {
                // Reloads the credentials from the server on every check, so a check makes at
                // least one API call.
                getDispenseConfigs(CalnetecMasterSettings.dispenseConnectionInfo.dispenseType);
            }

            // Each provider's own test decides the result; None or any type not listed falls to
            // default and returns false.
            switch (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType)
            {
                case DispenseProviderIDs.Posworks: // Posworks
                    connectable = posworksAPI.testPosworks(useNamedPipes: true);
                    return connectable;
                case DispenseProviderIDs.Minfos: // Minfos
                    connectable = minfosAPI.testMinfos();
                    return connectable;
                case DispenseProviderIDs.ZDispense: // ZDispense
                    connectable = zDispenseAPI.testZDispense();
                    return connectable;
                case DispenseProviderIDs.Corum: // Corum
                    connectable = corumAPI.testCorum();
                    return connectable;
                case DispenseProviderIDs.PosworksIP: // Posworks IP Settings
                    connectable = posworksAPI.testPosworks(useNamedPipes: false);
                    return connectable;
                case DispenseProviderIDs.FredClassic: // Fred Classic on Windows Client
                    connectable = fredClassicAPI.testFred();
                    return connectable;
                case DispenseProviderIDs.FredNext: // Fred Next Cloud

                    // The same Fred Next construction from stored credentials, store key and
                    // registry flags also appears in SearchDispenseCustomer and getScriptDetails,
                    // so a change to these settings must be made in all three places.
                    FredNextServiceSettings fredNextServiceSettings = new FredNextServiceSettings(CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser, CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass);
                    FredNextSiteSettings fredNextSiteSettings = new(CalnetecMasterSettings.dispenseConnectionInfo.storeKey)
                    {
                        IsTestMode = CalnetecLocalSettings.RegistryLevel.zTest,
                        IsTileListenerEnabled = CalnetecLocalSettings.RegistryLevel.speedScanOrder
                    };
                    IDispenseProvider fredNextDispense = new FredNextDispenseProvider(new UtilityLogger(), new DispenseSettingsSerializer(), fredNextSiteSettings, fredNextServiceSettings);
                    connectable = fredNextDispense.IsConnected;
                    return connectable;
                default:
                    return connectable;
            }
        }

        /// <summary>
        /// Returns the chosen customer and a flag. No match or an error gives (null, false). One
        /// match is returned directly. Several are sorted and offered in a picker, and cancelling
        /// that picker gives (null, true) so the caller skips its not-found message.
        /// </summary>
        public static (Customer output, bool cancelSearch) SearchDispenseCustomer(string firstName, string lastName) 
        {
            List<Customer> patientData = new List<Customer>();
            Customer? customer;
            try
            {
                // None or any type not listed leaves patientData empty, which ends as (null,
                // false).
                switch (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType)
                {
                    case DispenseProviderIDs.Posworks: //posworks
                        patientData = posworksAPI.searchPatientPosworks(firstName, lastName);
                        break;
                    case DispenseProviderIDs.Minfos:
                        // replace apostrophe's with &apos; for db searching
                        lastName = lastName.Replace("'", "&apos;");
                        patientData = minfosAPI.searchPatientMinfos(firstName, lastName);
                        break;
                    case DispenseProviderIDs.ZDispense: //zdispense
                        patientData = zDispenseAPI.searchPatientZ(firstName, lastName);
                        break;
                    case DispenseProviderIDs.Corum: //corum
                        patientData = corumAPI.searchPatientCorum(firstName, lastName);
                        break;
                    case DispenseProviderIDs.PosworksIP:
                        patientData = posworksAPI.searchPatientPosworks(firstName, lastName);
                        break;
                    case DispenseProviderIDs.FredClassic:
                        patientData = fredClassicAPI.searchPatientFredClassic(firstName, lastName);
                        break;
                    case DispenseProviderIDs.FredNext:
                        FredNextServiceSettings fredNextServiceSettings = new(CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser, CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass);
                        FredNextSiteSettings fredNextSiteSettings = new(CalnetecMasterSettings.dispenseConnectionInfo.storeKey)
                        {
                            IsTestMode = CalnetecLocalSettings.RegistryLevel.zTest,
                            IsTileListenerEnabled = CalnetecLocalSettings.RegistryLevel.speedScanOrder
                        };
                        IDispenseProvider fredNextDispense = new FredNextDispenseProvider(new UtilityLogger(), new DispenseSettingsSerializer(), fredNextSiteSettings, fredNextServiceSettings);
                        IntegrationResult<ICollection<IOriginCustomer>> fredNextSearch = fredNextDispense.SearchCustomersByName(firstName, lastName);
                        if (fredNextSearch.IsSuccessful)
                        {
                            // Only name, address, suburb and phone are copied; other Customer
                            // fields keep their defaults. A failed search leaves the list empty.
                            patientData = fredNextSearch.Data.Select(c => new Customer()
                            {
                                firstName = c.FirstName,
                                lastName = c.LastName,
                                address = c.Address,
                                suburb = c.Suburb,
                                phone = c.Phone
                            }).ToList();
                        }
                        break;
                }
            }
            catch (Exception e)
            {
                // crashApp is false, but showErrorMessage keeps its default, so the user still
                // sees the error box while the app keeps running.
                LogFile(e.Message, "Failed in load data", "getVersion", 1, "dispense Sync", false);
                return (null, false);
            }

            if (patientData.Count > 0)
            {
                if (patientData.Count == 1)
                {
                    customer = patientData[0];
                }
                else
                {
                    //show pop up with all patients
                    patientData = patientData.OrderBy(x => x.lastName).ThenBy(x => x.firstName).ToList();
                    frmPatientLookupList selectPatient = new frmPatientLookupList(patientData);
                    selectPatient.ShowDialog();
                    if (selectPatient.Customer != null)
                    {
                        customer = selectPatient.Customer;
                    }
                    else
                    {
                        // customer will be null, but need to tell the UI to NOT show notification
                        return (null, true);
                    }
                }
            }
            else
            {
                return (null, false);
            }

            return (customer, false);
        }

        /// <summary>
        /// For Minfos every leading zero is removed, so "000123" becomes "123"; for other providers
        /// the first character is dropped, so "X123" becomes "123". An empty string would throw in
        /// Substring, and createSpeedScanSMS returns early on empty input before calling this.
        /// </summary>
        public static string FixDispenseScriptNumber(string scriptNumber)
        {
            if (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType == DispenseProviderIDs.Minfos)
            {
                // Minfos stores script numbers without leading zeros
                scriptNumber = scriptNumber.TrimStart(new char[] { '0' });
            }
            else
            {
                scriptNumber = scriptNumber.Substring(1);
            }

            return scriptNumber;
        }

        public static Script? getScriptDetails(string scriptNumber)
        {
            Script? item;
            // None or any type not listed, and a failed Fred Next lookup, give null, which
            // getScriptData reports as "No script found".
            switch (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType)
            {
                case DispenseProviderIDs.Posworks: //posworks
                    item = posworksAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.Minfos: //minfos
                    item = minfosAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.ZDispense: //zdispense
                    item = zDispenseAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.Corum: //corum
                    item = corumAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.PosworksIP: // posworks
                    item = posworksAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.FredClassic: //fred classic
                    item = fredClassicAPI.getOrderFromScript(scriptNumber);
                    break;
                case DispenseProviderIDs.FredNext: //fred next
                    FredNextServiceSettings fredNextServiceSettings = new(CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbUser, CalnetecMasterSettings.dispenseConnectionInfo.CurrentLoginDetails.dbPass);
                    FredNextSiteSettings fredNextSiteSettings = new(CalnetecMasterSettings.dispenseConnectionInfo.storeKey)
                    {
                        IsTestMode = CalnetecLocalSettings.RegistryLevel.zTest,
                        IsTileListenerEnabled = CalnetecLocalSettings.RegistryLevel.speedScanOrder
                    };
                    IDispenseProvider fredNextDispense = new FredNextDispenseProvider(new UtilityLogger(), new DispenseSettingsSerializer(), fredNextSiteSettings, fredNextServiceSettings);
                    IntegrationResult<IOriginOrder> fredNextOrder = fredNextDispense.GetOrder(scriptNumber);
                    if (fredNextOrder.IsSuccessful)
                    {
                        // Only the customer name, phone, description and the passed script number
                        // are filled; other Script fields keep their defaults.
                        item = new Script()
                        {
                            firstName = fredNextOrder.Data.CustomerFirstName,
                            lastName = fredNextOrder.Data.CustomerLastName,
                            phone = fredNextOrder.Data.CustomerPhone,
                            itemName = fredNextOrder.Data.Description,
                            scriptNumber = scriptNumber
                        };
                    }
                    else
                    {
                        item = null;
                    }

                    break;
                default:
                    item = null;
                    break;
            }

            // Spaces are removed so that the mobile check in createSpeedScanSMS sees digits only.
            // For example, "0412 345 678" becomes "0412345678". A null phone stays null.
            if (item != null)
            {
                item.phone = item.phone?.Replace(" ", "").Trim();
            }

            return item;
        }

        public static string getSMSText(SMSType smsType)
        {
            // Takes the first custom text for the type; when none exists, indexing the empty list
            // throws ArgumentOutOfRangeException.
            return CalnetecMasterSettings.PharmacyCustomSMS.Where(type => type.SMSTypeEnum.Equals(smsType)).ToList()[0]
                .SMSText;
        }

        /// <summary>
        /// Use to replace instances of SMS variables that need replacing in a sms message, return replaced text
        /// </summary>
        /// <param name="smsMessage">SMS text to replace variables in</param>
        /// <param name="orderData">Model must implement IOrderSMSModel interface, proxy instructions here</param>
        /// <returns></returns>
        public static string replaceSMSVariables(string smsMessage, IOrderSMSModel orderData)
        {
            string editedSMS = smsMessage;
            // Order number, ETA and arrival date are filled only for OrderViewModel; for other
            // models those tokens stay in the text as typed.
            if (orderData is OrderViewModel)
            {
                var convertedOrderdata = (OrderViewModel)orderData;

                // {OrderNumber}
                string orderNumber = convertedOrderdata.chemOrderID.ToString();
                if (!string.IsNullOrEmpty(orderNumber))
                {
                    editedSMS = editedSMS.Replace("{OrderNumber}", orderNumber);

                }
                // {ETA}
                if (convertedOrderdata.isBackorder)
                {
                    editedSMS = editedSMS.Replace("{ETA}", "Unknown/Backorder."); 
                }

                if (convertedOrderdata.etaMaxDate != null)
                {
                    // Formats the day without a leading zero followed by the culture's abbreviated
                    // month name.
                    string date = String.Format("{0:d MMM}", convertedOrderdata.etaMaxDate);
                    editedSMS = editedSMS.Replace("{ETA}", date);
                }
                // {ArrivalDate}
                if (convertedOrderdata.receivedDate != null)
                {
                    string date = String.Format("{0:d MMM}", convertedOrderdata.receivedDate);
                    editedSMS = editedSMS.Replace("{ArrivalDate}", date);
                }
            }

            // {WaitingListWindow}   
            if (orderData is WaitingListOrderViewModel || orderData is PatientAllocationListViewModel)
            {
                // The waiting list windows come from the chemist profile and are filled only for
                // the two waiting list view models.
                editedSMS = editedSMS.Replace("{WaitingListWindow}",
                    CalnetecMasterSettings.chemistProfile.waitingListWindow.ToString());
                editedSMS = editedSMS.Replace("{WaitingListReminderWindow}",
                    CalnetecMasterSettings.chemistProfile.waitingListReminderWindow.ToString());
            }

            // {FirstName}
            string first = orderData.firstName;
            // {LastName}
            string last = orderData.lastName;
            // {ItemName}
            string item = orderData.itemName;
            // {PharmacyName}
            // {PhoneNumber}
            editedSMS = editedSMS.Replace("{FirstName}", first);
            editedSMS = editedSMS.Replace("{LastName}", last);
            editedSMS = editedSMS.Replace("{ItemName}", item);

            editedSMS = editedSMS.Replace("{PharmacyName}", CalnetecMasterSettings.chemistProfile.chemistName);
            editedSMS = editedSMS.Replace("{PhoneNumber}", CalnetecMasterSettings.chemistProfile.phone);
            // The opt-out or no-reply line is added after all replacements, on a new line with
            // CRLF.
            if (CalnetecMasterSettings.chemistProfile.allowSMSResponse)
            {
                editedSMS = editedSMS + "\r\n- reply STOP to opt out -";
            }
            else
            {
                editedSMS = editedSMS + "\r\n- NO REPLY -";
            }

            return editedSMS;
        }

        /// <summary>
        /// Normalizes the scanned number, looks the script up in the dispense system, and opens the
        /// speed scan SMS window only when the patient's phone looks like a mobile.
        /// </summary>
        public static void createSpeedScanSMS(string scriptNumber)
        {
            if(string.IsNullOrEmpty(scriptNumber))
            {
                return;
            }

            // fix the script number first
            scriptNumber = FixDispenseScriptNumber(scriptNumber);

            // now search for it on file
            Script? passingData = getScriptData(scriptNumber);
            // A null result has already shown "No script found" inside getScriptData.
            if (passingData != null)
            {
                if (string.IsNullOrEmpty(passingData.phone))
                {
                    ServiceManager.ShowNotification(text: "No phone number, please add one in dispense then try again", type: NotificationType.Warning);    
                    return;
                }

                // A mobile is taken to be at least 10 characters starting with "04"; for example
                // "0412345678" passes and a number starting "02" fails. getScriptDetails has
                // already stripped the spaces.
                if (passingData.phone.Length < 10 || passingData.phone.Substring(0, 2) != "04" || string.IsNullOrEmpty(passingData.phone))
                {
                    ServiceManager.ShowNotification(text: "Patient number is not a mobile number, please add in dispense and try again", type: NotificationType.Warning);
                }
                else
                {
                    frmSpeedScanSMS popUp = new frmSpeedScanSMS(passingData);
                    popUp.ShowDialog();
                }
            }
        }

        public static Script? getScriptData(string scriptNumber)
        {
            Script? passingData = getScriptDetails(scriptNumber);
            if (passingData == null)
            {
                ServiceManager.ShowNotification(text: "No script found", type: NotificationType.Warning);
                return null;
            }

            return passingData;
        }

        /// <summary>
        /// Parses the text after the last ":line" in the stack trace, which belongs to the last
        /// frame listed; Convert.ToInt32 accepts the space after ":line". Without line info
        /// LastIndexOf gives -1, the substring starts at index 4 and parsing fails, and an
        /// exception that was never thrown has a null trace; both cases fall into the catch and
        /// return 0.
        /// </summary>
        public static int LineNumber(this Exception e)
        {
            int linenum = 0;
            try
            {
                linenum = Convert.ToInt32(e.StackTrace.Substring(e.StackTrace.LastIndexOf(":line") + 5));
            }
            catch
            {
                //Stack trace is not available!
            }
            return linenum;
        }

        /// <summary>
        /// This method will shutdown the application if its introduction stage. A tad hacky but its the only way to shutdown the application in a user presentation style application.
        /// </summary>
        public static void ShutdownApplicationSafely()
        {
            // Thread Safe way to shutdown the application
            if (Application.Current.Dispatcher.CheckAccess())
            {
                // Exits with code 0 at once on the UI thread; from another thread Invoke blocks
                // until the UI thread runs the exit.
                Environment.Exit(0);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    Environment.Exit(0);
                });
            }
        }

        /// <summary>
        /// The lookup is sent to the UI thread because WPF windows can only be read there; Invoke
        /// is synchronous, so openWindow is set before the return. The result is null when no
        /// window is loaded.
        /// </summary>
        public static Window getBestWindow()
        {
            Window? openWindow = null;
            // Thread Safe way to find the open window
            if (Application.Current.Dispatcher.CheckAccess())
            {
                openWindow = FindOpenWindow();
            }
            else
            {
                Application.Current.Dispatcher.Invoke(() =>
                {
                    openWindow = FindOpenWindow();
                });
            }

            return openWindow;
        }

        /// <summary>
        /// Prefers the loaded main window, otherwise the first loaded window in Application.Windows
        /// order, and returns null when none is loaded.
        /// </summary>
        public static Window? FindOpenWindow()
        {
            // if Main Window Open, we prefer to use that
            if(Application.Current.MainWindow != null && Application.Current.MainWindow.IsLoaded)
            {
                return Application.Current.MainWindow;
            }
            else
            {
                // otherwise find the next open and loaded window and use that (used to be an issue with the device management window)
                return Application.Current.Windows
                            .OfType<Window>()
                            .FirstOrDefault(w => w.IsLoaded);
            }
        }

        /// <summary>
        /// Writes message to the error log only: no message box, and the app keeps running.
        /// </summary>
        public static void LogFile(string message)
        {
            // The line number is 0 and the other fields are empty in the entry.
            LogFile(message, "", "", 0, "", false, false);
        }

        /// <summary>
        /// Writes the entry to the error log only: no message box, and the app keeps running.
        /// </summary>
        public static void LogFile(string sExceptionName, string sEventName)
        {
            LogFile(sExceptionName, sEventName, "", 0, "", false, false);
        }

        /// <summary>
        /// The user is notified first, then the log entry is appended. When crashApp is set (the
        /// default), the process exits with code 1 afterwards. This throws if the CALNETEC folder does
        /// not exist, because only the file is created here.
        /// </summary>
        public static void LogFile(string sExceptionName, string sEventName, string sControlName, int nErrorLineNo, string sFormName, bool crashApp = true, bool showErrorMessage = true)
        {
            if (showErrorMessage)
            {
                // The box is shown before anything is written, so the log entry appears only after
                // the user has dealt with it.
                msgBox.Show(getBestWindow(), "You have encountered an error; Make note of what you were doing and if this happens again please contact support.", System.Windows.MessageBoxButton.OK, IsBugReport: true, "");
            }

            StreamWriter log;
            string appDataLoc = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                "CALNETEC",
                "ErrorLog.txt");
            if (!File.Exists(appDataLoc))
            {
                log = new StreamWriter(appDataLoc);
            }
            else
            {
                log = File.AppendText(appDataLoc);
            }

            // Write to the file:
            log.WriteLine("Data Time:" + DateTime.Now.ToString());
            log.WriteLine("Exception Name:" + sExceptionName);
            log.WriteLine("Event Name:" + sEventName);
            log.WriteLine("Control Name:" + sControlName);
            log.WriteLine("Error Line No.:" + nErrorLineNo.ToString());
            log.WriteLine("Form Name:" + sFormName);
            log.WriteLine("");
            // Close the stream:
            log.Close();

            // Runs after the writer is closed, so the entry is on disk before the process exits
            // with code 1.
            if (crashApp)
            {
                Environment.Exit(1);
            }
        }

        public static void openURL(string destinationurl)
        {
            // UseShellExecute hands the string to the Windows shell, so a URL opens in the default
            // browser instead of being started as a program.
            var sInfo = new ProcessStartInfo(destinationurl)
            {
                UseShellExecute = true,
            };
            Process.Start(sInfo);
        }

        public static void playSuccessSound()
        {
            // Plays nothing at all when audio is switched off in the registry settings.
            if (!CalnetecLocalSettings.RegistryLevel.playAudio)
            {
                return;
            }

            string fileName;
            if (CalnetecLocalSettings.RegistryLevel.Theme == ThemeEnum.Christmas)
            {
                fileName = "xmasSuccess.wav";
            }
            else
            {
                fileName = "success.wav";
            }

            // The path is relative, so it is resolved against the process's current directory;
            // Load reads the file synchronously before Play starts it.
            System.Media.SoundPlayer player = new System.Media.SoundPlayer("Audio/" + fileName);
            player.Load();
            player.Play();
            player.Dispose();
        }

        /// <summary>
        /// Renders an embedded RDLC report named
        /// "SpecialOrders_Calnetec.Reports.&lt;reportName&gt;.rdlc" to a timestamped PDF under
        /// Documents\Calnetec Reports, then hands it to PrintPDF. It returns false when no A4 printer
        /// is set or rendering throws. Print failures do not change the result, because PrintPDF is
        /// not awaited.
        /// </summary>
        public static async Task<bool> printPDF(object dataSource, string reportName, string pdfName,
            params ReportParameter[]? parameters)
        {
            // Personal is the user's Documents folder, so reports go to Documents\Calnetec
            // Reports.
            string pdfLoc = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\Calnetec Reports" + @"\";

            // The folder is created before the printer check, so it exists even when the method
            // then returns false.
            Directory.CreateDirectory(pdfLoc);
            // The name is the given prefix plus day, month, two-digit year, hour, minute, seconds
            // and milliseconds, so repeated prints do not overwrite each other.
            var PDFname = pdfName + " " + DateTime.Now.ToString("ddMMyy_HHmm_ssfff") + ".pdf";
            var filepath = pdfLoc + PDFname;

            if (string.IsNullOrEmpty(CalnetecLocalSettings.RegistryLevel.A4Printer))
            {
                msgBox.Show(Application.Current.MainWindow, "Please set up a printer. Go to SETTINGS -> Terminal Settings", System.Windows.MessageBoxButton.OK, false, "");
                return false;
            }

            try
            {
                var localReport = new LocalReport();
                localReport.ReportEmbeddedResource = "SpecialOrders_Calnetec.Reports." + reportName + ".rdlc";
                // The data source name has to match the dataset name used inside the RDLC report.
                ReportDataSource datasource = new("calnetecDataset", dataSource);
                localReport.DataSources.Add(datasource);
                if (parameters != null)
                {
                    localReport.SetParameters(parameters);
                }

                // The collection report expects dataSource to be a List<OrderViewModel> with at
                // least one entry; any other type or an empty list throws and the method returns
                // false.
                if (reportName == "rptCollection")
                {
                    //Generate barcode
                    int orderNumber = ((List<OrderViewModel>)dataSource)[0].orderID;
                    // The barcode encodes the first order's orderID and is passed to the report as
                    // a base64 PNG string in the BarcodeImage parameter.
                    System.Drawing.Bitmap barcode = BarcodeCreator.GenerateBarcode(orderNumber.ToString());
                    string barcodeBase64;
                    // Convert barcode to base64 black magic sorcery to make it show correctly?
                    using (MemoryStream ms = new())
                    {
                        barcode.Save(ms, System.Drawing.Imaging.ImageFormat.Png); // Save image in memory stream
                        barcodeBase64 = Convert.ToBase64String(ms.ToArray());
                    }

                    // Proceed with setting parameters to the report
                    ReportParameter barcodeParameter = new ReportParameter("BarcodeImage", barcodeBase64);
                    localReport.SetParameters(barcodeParameter);
                }

                Byte[] Bytes = localReport.Render(format: "PDF");
                File.WriteAllBytes(filepath, Bytes);
                PrintPDF(filepath);
                return true;
            }
            catch (Exception boom)
            {
                // Every rendering or file error is swallowed and reported only through the false
                // result.
                return false;
            }
        }

        /// <summary>
        /// Reports longer than three pages are opened with Process.Start for the user, while
        /// shorter ones go straight to the configured A4 printer on a worker thread. Print errors
        /// are written only to the console and do not change the result.
        /// </summary>
        private static async Task<bool> PrintPDF(string filePath)
        {
            try
            {
                // Ensure the file exists
                if (!File.Exists(filePath))
                {
                    Console.WriteLine("PDF file does not exist at the specified path.");
                    return false;
                }

                PdfDocument pdf = new();
                pdf.LoadFromFile(filePath);

                // Get the number of pages in the PDF
                int pageCount = pdf.Pages.Count;
                if (pageCount > 3)
                {
                    Process.Start(filePath);
                }
                else
                {
                    // Set up print settings for the configured printer
                    pdf.PrintSettings.PrinterName = CalnetecLocalSettings.RegistryLevel.A4Printer;

                    // Print the PDF asynchronously
                    await Task.Run(() =>
                    {
                        try
                        {
                            pdf.Print(); // Send the PDF to the printer
                        }
                        catch (Exception printException)
                        {
                            Console.WriteLine($"Error printing PDF: {printException.Message}");
                        }
                    });
                }

                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading PDF: {ex.Message}");
                return false;
            }
        }

        public static void RefreshWaitingListData()
        {
            // Replaces the shared orderLists cache with the server's active waiting lists.
            string result = callCalnetecAPI(Method.Get, APICalls.WaitingLists.ActiveWaitingLists);
            // A failed call (the helper answers "false", e.g. on a 429) keeps the cached lists.
            if (result == "false")
            {
                return;
            }
            calnetecResponse orderLists = JsonConvert.DeserializeObject<calnetecResponse>(result);
            CalnetecMasterSettings.orderLists = orderLists.orderBatchList;
        }

        public static DashboardValuesViewModel? UpdateDashboardData()
        {
            DashboardValuesViewModel? dashboardVM = null;
            string result = callCalnetecAPI(Method.Get, APICalls.ListPages.GetMainPageCount);
            // A failed call (the helper answers "false", e.g. on a 429) is read as no result.
            calnetecResponse? dashboardResponse = result == "false" ? null : JsonConvert.DeserializeObject<calnetecResponse>(result);
            // A failed call or a reply with Result false shows an information notice and returns
            // null; the cached lists stay as they were.
            if (dashboardResponse == null || !dashboardResponse.Result)
            {
                ServiceManager.ShowNotification(text: "Couldn't update Dashboard Values", type: NotificationType.Information);
                return null;
            }

            // Update the C# Local Copy
            CalnetecMasterSettings.orderLists = Automapper.Map<List<WaitingList>>(dashboardResponse.dashboardValues.waitingLists);
            dashboardVM = Automapper.Map<DashboardValuesViewModel>(dashboardResponse.dashboardValues);
            return dashboardVM;
        }
        /// <summary>
        /// With isEditSMS false the message is returned untouched; otherwise the edit window
        /// decides, giving the edited text when confirmed and "" when cancelled, so callers treat
        /// an empty result as a cancel.
        /// </summary>
        public static string smsEditCheck(string newSMSMessage, bool isEditSMS = true, bool warnCancel = false)
        {
            if (isEditSMS)
            {
                //Show SMS Edit window for the user
                frmSMSEdit newSMSEdit = new frmSMSEdit(newSMSMessage, warnCancel);
                newSMSEdit.ShowDialog();

                if (newSMSEdit.result)
                {
                    return newSMSEdit.smsMessage;
                }
                else
                {
                    return "";
                }
            }
            else
            {
                return newSMSMessage;
            }
        }
    }
}
