/*
 * Drives the login window and the boot sequence that follows a successful sign-in. Construction
 * checks that the servers are reachable, may run an external updater and offers the change log.
 * When a remembered login exists, construction also starts the boot at once; otherwise Login
 * authenticates the typed credentials and then starts it. The boot runs openCalnetecMain on a
 * BackgroundWorker thread, which validates tokens, loads profile settings, checks the
 * subscription, the dispense connection and printer setup, and moves the loading window through
 * five steps. The completion handler then either shuts the application down or opens MainWindow
 * with the dashboardValues field the worker filled in.
 */
using Autofac;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using PH.Common.Integration.Dispense;
using PH.IOC.Autofac;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Dispense;
using SpecialOrders_Calnetec.Models.Enums;
using static SpecialOrders_Calnetec.Models.PHAPI;
using SpecialOrders_Calnetec.Services.Settings;
using SpecialOrders_Calnetec.ViewModels.Common;
using SpecialOrders_Calnetec.Views.Common;
using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Security;
using System.Threading;
using System.Windows;
using System.Windows.Input;

#pragma warning disable CS0618

namespace SpecialOrders_Calnetec.ViewModels
{
    public class LoginViewModel : ViewModelBase
    {
        /// <summary>
        /// Created once in the constructor and also handed to the loading view model. CancelAsync
        /// on it is how boot steps ask for an early stop.
        /// </summary>
        private BackgroundWorker _backgroundWorker;

        private LoginLoading _loadingWindow;
        private LoginLoadingViewModel loadingVM;
        /// <summary>
        /// Assigned only by the worker near the end of openCalnetecMain; the completion handler
        /// treats null as a failed boot.
        /// </summary>
        DashboardValuesViewModel dashboardValues;

        public LoginViewModel(Window _currentWindow)
        {
            // Must be set before initialise, because the update and change-log prompts use
            // currentWindow as their owner.
            currentWindow = _currentWindow;
            initialise();
            // Loads the stored TAC into the bound property; when none is stored the TAC box is
            // visible (see Vis_TAC) and the user types one.
            TAC = CalnetecLocalSettings.RegistryLevel.TAC;
            initialiseBackgroundWorker();

            // With a remembered login the form is skipped: the appSettings section is re-read from
            // disk and the boot starts from inside the constructor.
            if (CalnetecLocalSettings.ApplicationLevel.autoLogin)
            {
                ConfigurationManager.RefreshSection("appSettings");
                RunBootUpProcess();
            }

            LoginCommand          = new RelayCommand(Login);
            SignUpCommand         = new RelayCommand(Signup);
            ResetPasswordCommand  = new RelayCommand(ForgotPassword);
            ReportBugCommand      = new RelayCommand(ReportBug);
            RemoteLoginCommand    = new RelayCommand(RemoteLogin);
            CloseCommand          = new RelayCommand(CloseWindow);
            HelpCommand           = new RelayCommand(Help);
        }

        private void initialiseBackgroundWorker()
        {
            _backgroundWorker = new BackgroundWorker();
            // openCalnetecMain runs off the UI thread, so UpdateLoadingStatus,
            // ValidateEmailIfNeeded and SetupPrinter marshal their UI work through the dispatcher.
            _backgroundWorker.DoWork += new DoWorkEventHandler(openCalnetecMain);
            _backgroundWorker.RunWorkerCompleted += BackgroundWorker_RunWorkerCompleted;
            // Without this flag CancelAsync would throw, and both validate_with_PHAPI and the
            // exception handler in openCalnetecMain call it.
            _backgroundWorker.WorkerSupportsCancellation = true;
        }

        public Visibility Vis_TAC
        {
            get
            {
                // The TAC entry shows only while no TAC is stored; Login saves it there once the
                // server accepts it.
                if (string.IsNullOrEmpty(CalnetecLocalSettings.RegistryLevel.TAC))
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// The CylaNex website must be reachable, or the app exits with code 0. The update check
        /// is skipped when zTest is set.
        /// </summary>
        private void initialise()
        {
            if(!Utility.isCylaNexWebsiteOnline())
            {
                msgBox.Show(Application.Current.MainWindow, "There is an issue with the CylaNex Servers. Shutting down.", System.Windows.MessageBoxButton.OK);
                System.Environment.Exit(0);
            }

            if (!CalnetecLocalSettings.RegistryLevel.zTest)
                checkForUpdate();
            // Called on every start, but it only prompts while the showChangeLog flag is set.
            showChangeLog();
        }

        /// <summary>
        /// RunWorkerAsync returns at once, so openCalnetecMain can already be running on another thread
        /// while the windows switch.
        /// </summary>
        public void RunBootUpProcess()
        {
            // A new loading window and view model are built on each call.
            _loadingWindow = new LoginLoading();
            loadingVM = new LoginLoadingViewModel(_loadingWindow, _backgroundWorker);
            _loadingWindow.DataContext = loadingVM;
            _backgroundWorker.RunWorkerAsync();

            // Hide the current window before showing the loading window
            currentWindow.Hide();
            // Show loading window
            _loadingWindow.Show();
        }

        /// <summary>
        /// Runs on the UI thread. Cancelled means a boot step hit a cancel; a null dashboardValues
        /// means a boot step failed before the dashboard was loaded. Either way the app exits
        /// instead of opening MainWindow.
        /// </summary>
        private void BackgroundWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Cancelled || dashboardValues == null)
            {
                msgBox.Show(currentWindow, "Calnetec will now exit", System.Windows.MessageBoxButton.OK);
                Application.Current?.Shutdown();
                return;
            }

            // Close the loading window
            _loadingWindow.Close();
            // The new window becomes the application's main window before this login window is
            // closed at the end of the handler.
            MainWindow frmMain = new MainWindow(dashboardValues);
            Application.Current.MainWindow = frmMain;
            frmMain.Show();
            CloseWindow();
        }

        private void ReportBug()
        {
            Utility.openURL("https://forms.gle/BUG_REPORT_FORM_ID");
        }

        private void Help()
        {
            Utility.openURL("https://www.vendor-portal.example/help");
        }

        private void RemoteLogin()
        {
            msgBox.Show(currentWindow, "Please provide support with your 9 digit code when the SplashTop application runs.", System.Windows.MessageBoxButton.OK);
            // openURL is given a local executable name here rather than a web address.
            Utility.openURL("CylaNexSupport.exe");
        }

        private void showChangeLog()
        {
            if (CalnetecLocalSettings.RegistryLevel.showChangeLog)
            {
                MessageBoxResult result = msgBox.Show(currentWindow, "Would you like to see the changes to Calnetec in this update?", MessageBoxButton.YesNo);
                if (result == MessageBoxResult.Yes)
                {
                    msgBox.Show(currentWindow, "Make sure to open up the first Tab for Version " + CalnetecLocalSettings.RegistryLevel.Version + " ", System.Windows.MessageBoxButton.OK);
                    Utility.openURL("https://www.vendor-portal.example/changelog/");
                }
                // Cleared whatever the answer, so the prompt appears once; checkForUpdate writes
                // the same registry key back to true before handing over to the updater.
                CalnetecLocalSettings.RegistryLevel.showChangeLog = false;
            }
        }

        private void checkForUpdate()
        {
            // Runs the updater in check-only mode and blocks the constructor until it exits; its
            // exit code reports what it found.
            var proc = new Process { StartInfo = { FileName = "wyUpdate.exe", Arguments = "/quickcheck /justcheck /noerr" } };
            proc.Start();
            proc.WaitForExit();

            // Exit code 0, and any code not listed, take no action; code 1 only warns, and startup
            // continues.
            switch (proc.ExitCode)
            {
                case 0:
                    break;
                case 1: //An error occurred while checking for updates
                    msgBox.Show(currentWindow, "Calnetec could not check for updates.  Continuing with current version", System.Windows.MessageBoxButton.OK);
                    break;
                case 2: //new update requested
                    msgBox.Show(currentWindow, "Calnetec will update to the new version", System.Windows.MessageBoxButton.OK);

                    // Written before this process is killed, so the next start offers the change
                    // log.
                    config.setRegistry("showChangeLog", "true");
                    var currentProcess = Process.GetCurrentProcess();
                    Process.Start("wyupdate.exe");
                    // Killing the current process ends startup here; the updater started just
                    // above keeps running on its own.
                    currentProcess.Kill();
                    break;
            }
        }

        private void Login()
        {
            string TAC;

            // A stored TAC wins over anything typed. The typed value is used only when no TAC is
            // stored, which is also the only time the TAC box is visible.
            if (string.IsNullOrEmpty(CalnetecLocalSettings.RegistryLevel.TAC))
                TAC = this.TAC;
            else
                TAC = CalnetecLocalSettings.RegistryLevel.TAC;

            // The SecureString is converted to plain text here only to check it is non-empty;
            // authenticate_with_PHAPI converts it again to send it.
            if (string.IsNullOrEmpty(Username) || string.IsNullOrEmpty(Utility.SecureStringToPlainText(SecurePassword)) || string.IsNullOrEmpty(TAC))
            {
                ServiceManager.ShowNotification("Please enter Username, Password and your Terminal Activation Code (TAC)", NotificationType.Warning, "", NotificationLayout.Default);
                return;
            }

            if (this.authenticate_with_PHAPI(Username, TAC, IsChecked_RememberMe))
            {
                // Saved only after the server accepts the login, so a failed attempt leaves the
                // stored TAC unchanged.
                CalnetecLocalSettings.RegistryLevel.TAC = TAC;
                RunBootUpProcess();
            }
            else
            {
                msgBox.Show(currentWindow, "Login Failed", System.Windows.MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Sets e.Cancel and throws so the caller jumps straight out of the boot sequence.
        /// openCalnetecMain catches the exception and returns.
        /// </summary>
        private void checkBackgroundCancellation(DoWorkEventArgs e)
        {
            // CancellationPending turns true after CancelAsync, which validate_with_PHAPI calls on
            // its failure paths; the first check after that throws.
            if (_backgroundWorker.CancellationPending)
            {
                e.Cancel = true;
                throw new OperationCanceledException("Operation was cancelled.");
            }
        }

        public bool validate_with_PHAPI()
        {
            // A remembered login with no stored token ends the process here. The worker is
            // flagged, the saved login is wiped, and Environment.Exit stops everything before the
            // completion handler can run.
            if (string.IsNullOrEmpty(CalnetecLocalSettings.ApplicationLevel.validationToken))
            {
                _backgroundWorker.CancelAsync();
                msgBox.Show(Utility.getBestWindow(), "Your login has expired, please log in again for security purposes.", System.Windows.MessageBoxButton.OK);
                config.wipeLoginConfig(false);
                Environment.Exit(0);
            }

            ValidateDetails VD = new ValidateDetails
            {
                TAC = CalnetecLocalSettings.RegistryLevel.TAC
            };

            // Validates the stored TAC using the saved validation token instead of a password.
            PHAPIResponse response = CylaNexAPI.callPHAPI(Method.Post, APICalls.Register.Validate, "", VD, Utility.getDeviceInfo(), CalnetecLocalSettings.ApplicationLevel.validationToken, false);

            // On success it stores the same two values a fresh login stores in
            // authenticate_with_PHAPI, the app URL list and the ref key, so later calls see the
            // same state either way.
            if (response.Result)
            {
                CalnetecLocalSettings.appURLs = response.appURLS;
                APIServerDetails.calnetecREFKey = response.tokenHeaders.RefToken;
                return true;
            }

            // On rejection the worker is flagged, so the checkBackgroundCancellation call that
            // follows in openCalnetecMain throws and ends the boot.
            _backgroundWorker.CancelAsync();
            msgBox.Show(Utility.getBestWindow(), "Your login was not authenticated, Please reopen Calnetec and log in again.", System.Windows.MessageBoxButton.OK);
            config.wipeLoginConfig(false);
            Utility.ShutdownApplicationSafely();
            return false;
        }
        private void openCalnetecMain(object sender, DoWorkEventArgs e)
        {
            try
            {
                // Only a remembered login is validated here; a manual Login has already
                // authenticated and stored its tokens before calling RunBootUpProcess.
                if (CalnetecLocalSettings.ApplicationLevel.autoLogin)
                    validate_with_PHAPI();

                // Cancellation is checked only between steps, so a cancel takes effect at the next
                // step boundary, not partway through a step.
                checkBackgroundCancellation(e);

                // The profile JSON is deserialized first, and getUserBootSettings receives the
                // result before step 1 is ticked.
                calnetecResponse data = GetProfileData();
                Utility.getUserBootSettings(data);
                UpdateLoadingStatus(1);

                checkBackgroundCancellation(e);

                // Must run after GetProfileData and getUserBootSettings, which read
                // CalnetecMasterSettings.chemistProfile.
                CheckSubscriptionStatus();

                // A false result from the computer-name check ends the process outright, before
                // step 2.
                if (!Utility.checkUpdateCompName(currentWindow))
                {
                    Environment.Exit(0);
                    return;
                }
                UpdateLoadingStatus(2);

                checkBackgroundCancellation(e);

                // Shows a modal verification dialog only when the profile says the email address
                // is unverified; the worker waits here until the dialog closes.
                ValidateEmailIfNeeded(data);

                // Step 3 shows the dispense result as three states: null when no dispense system
                // is configured, otherwise true or false.
                var checkCon = checkConnection();
                UpdateLoadingStatus(3, checkCon);

                checkBackgroundCancellation(e);

                // Runs after checkConnection because SetupPrinter reads dispenseConnected, which
                // checkConnection has just set; it runs only while initConfig is false.
                if (!CalnetecLocalSettings.RegistryLevel.initConfig)
                    SetupPrinter();

                RefreshWaitingListData();
                // This assignment is what lets the completion handler open MainWindow; an
                // exception in any earlier step leaves the field unassigned, and the application
                // exits.
                dashboardValues = Utility.UpdateDashboardData();

                UpdateLoadingStatus(5);
                checkBackgroundCancellation(e);
            }
            catch (OperationCanceledException)
            {
                return;
            }
            catch (Exception ex)
            {
                ((BackgroundWorker)sender).CancelAsync();

                // Any other failure is swallowed after this message. CancelAsync does not set
                // e.Cancel, so the completion handler exits because dashboardValues was never
                // assigned.
                msgBox.Show(currentWindow, "An error occurred: " + ex.Message, MessageBoxButton.OK);
            }
        }

        /// <summary>
        /// Get the profile information of the user and deserialize it into a calnetecReponse object and return it.
        /// </summary>
        /// <returns></returns>
        private calnetecResponse GetProfileData()
        {
            var profileDataResponse = Utility.callCalnetecAPI(Method.Get, APICalls.AlneVan.ProfileSettings, "");
            var profileData = JsonConvert.DeserializeObject<calnetecResponse>(profileDataResponse);
            return profileData;
        }

        /// <summary>
        /// Check if user is subscribed and set SubActive field in CalnetecLocalSettings and show appropiate message to the user.
        /// </summary>
        private void CheckSubscriptionStatus()
        {
            // Trialing, active and past_due all count as subscribed, and a free user counts
            // regardless of status. For example, past_due sets subActive true; any other status
            // warns first and sets it false.
            if (new[] { StripeSubStatus.trialing, StripeSubStatus.active, StripeSubStatus.past_due }.Contains(CalnetecMasterSettings.chemistProfile.stripeSubStatus) || CalnetecMasterSettings.chemistProfile.freeUser)
                CalnetecLocalSettings.subActive = true;
            else
            {
                msgBox.Show(currentWindow, "Your subscription is not active. You can use Calnetec to check and process existing orders, but you cannot create new ones." + Environment.NewLine +
                    " " + Environment.NewLine + " To reactivate your account, head to 'Settings' -> 'Pharmacy Details' and click on 'New Subscription'", System.Windows.MessageBoxButton.OK);
                CalnetecLocalSettings.subActive = false;
            }
        }

        /// <summary>
        /// Validates the email address if it is not already validated and shows the verification window
        /// </summary>
        /// <param name="profileData"></param>
        /// <returns>
        /// True if the email is validated, false otherwise
        /// </returns>
        private bool ValidateEmailIfNeeded(calnetecResponse profileData)
        {
            bool validated = false;
            if (!profileData.chemistProfile.emailValidated)
            {
                // Invoke blocks the worker until the modal dialog closes, so validated holds the
                // dialog's verified flag before the return below reads it.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    frmValidateEmail wnd = new frmValidateEmail();
                    wnd.ShowDialog();
                    validated = wnd.verified;
                    return;
                });
            }
            else
                validated = true;
            return validated;
        }

        /// <summary>
        /// Setup the printer for the user for the first time and show the printer settings window.
        /// </summary>
        private void SetupPrinter()
        {
            // Speed scan for orders and SMS is switched on during first setup only when
            // checkConnection found the dispense system connected.
            if (CalnetecLocalSettings.dispenseConnected)
            {
                CalnetecLocalSettings.RegistryLevel.speedScanOrder = true;
                CalnetecLocalSettings.RegistryLevel.speedScanSMS = true;
            }
            msgBox.Show(currentWindow, "The following screen allows you to select your A4 printer.", System.Windows.MessageBoxButton.OK);

            // The printer settings dialog is modal and runs on the UI thread, so the boot pauses
            // until the user closes it.
            Application.Current.Dispatcher?.Invoke(() =>
            {
                frmTerminalSettings frmTerminalSettings = new frmTerminalSettings(true);
                frmTerminalSettings.ShowDialog();
            });
        }

        private void RefreshWaitingListData()
        {
            // Step 4 is ticked here, right after the waiting list refresh, rather than in
            // openCalnetecMain.
            Utility.RefreshWaitingListData();
            UpdateLoadingStatus(4);
        }

        /// <summary>
        /// Update the loading status of the LoginLoadingViewModel
        /// </summary>
        /// loadingStep - Number of the loading step
        /// dispenseCheck - Set to state of the CheckCon method (true or false)
        private void UpdateLoadingStatus(int loadingStep, bool? dispenseCheck = false)
        {
            // Invoke is synchronous, so the indicator is set before the pause below; a step number
            // outside 1 to 5 changes nothing but still sleeps 300 ms.
            Application.Current.Dispatcher.Invoke(() =>
            {
                switch (loadingStep)
                {
                    case 1:
                        loadingVM.Loading1Status = true;
                        break;
                    case 2:
                        loadingVM.Loading2Status = true;
                        break;
                    case 3:
                        // Step 3 is the only step set to something other than true: it takes
                        // checkConnection's result, including null.
                        loadingVM.Loading3Status = dispenseCheck;
                        break;
                    case 4:
                        loadingVM.Loading4Status = true;
                        break;
                    case 5:
                        loadingVM.Loading5Status = true;
                        break;
                }
            });
            // Sleeps on the worker thread so each tick stays visible: 300 ms for each of steps 1
            // to 4 plus 1500 ms after step 5, 2.7 s in total.
            Thread.Sleep(loadingStep == 5 ? 1500 : 300);
        }
        public bool authenticate_with_PHAPI(string chemistLogin, string TAC, bool autoLogin)
        {
            LoginDetails LD = new LoginDetails
            {
                userName = chemistLogin,
                TAC = TAC
            };

            // LoginDetails carries only the username and TAC; the password goes in as its own
            // argument, converted from the SecureString.
            PHAPIResponse response = CylaNexAPI.callPHAPI2(Method.Post, APICalls.Register.Login, "", LD, Utility.getDeviceInfo(), Utility.SecureStringToPlainText(SecurePassword));

            // A failed login returns before any setting is changed.
            if (!response.Result)
                return false;

            string REFKEY = response.tokenHeaders.RefToken;
            string validationToken = response.tokenHeaders.ValidationToken;


            CalnetecLocalSettings.appURLs = response.appURLS;
            APIServerDetails.calnetecREFKey = REFKEY;
            // Remember-me stores the validation token and sets autoLogin, so the next start skips
            // the form and validates that token in openCalnetecMain. Otherwise both are cleared,
            // which drops any earlier remembered login.
            if (autoLogin)
            {
                CalnetecLocalSettings.ApplicationLevel.autoLogin = true;
                CalnetecLocalSettings.ApplicationLevel.validationToken = validationToken;
            }
            else
            {
                CalnetecLocalSettings.ApplicationLevel.validationToken = "";
                CalnetecLocalSettings.ApplicationLevel.autoLogin = false;
            }

            return true;
        }

        private bool? checkConnection()
        {

            // null means no dispense system is configured; UpdateLoadingStatus passes it straight
            // to step 3.
            if (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType == DispenseProviderIDs.None)
            {
                return null;
            }

            if (Utility.checkCon())
            {
                CalnetecLocalSettings.dispenseConnected = true;
                return true;
            }
            else
            {
                CalnetecLocalSettings.dispenseConnected = false;
                // The warning appears only when a speed-scan option is on; this method leaves
                // those options unchanged.
                if (CalnetecLocalSettings.RegistryLevel.speedScanOrder || CalnetecLocalSettings.RegistryLevel.speedScanSMS)
                {
                    ServiceManager.ShowNotification("You have no connection to your dispense system, Speed Scan has been disabled for the moment", NotificationType.Warning, "", NotificationLayout.Default);
                }
                return false;
            }
        }

        public SecureString SecurePassword
        {
            get { return _SecurePassword; }
            set
            {
                _SecurePassword = value;
                RaisePropertyChanged("SecurePassword");
                // Also raises a change for IsPasswordEntered, so anything bound to it reads it
                // again.
                RaisePropertyChanged("IsPasswordEntered");
            }
        }

        public bool IsChecked_RememberMe
        {
            get { return _IsChecked_RememberMe; }
            set
            {
                _IsChecked_RememberMe = value;
                RaisePropertyChanged("IsChecked_RememberMe");
            }
        }

        public string TAC
        {
            get { return _TAC; }
            set
            {
                _TAC = value;
                RaisePropertyChanged("TAC");
            }
        }

        public string Username
        {
            get { return _Username; }
            set
            {
                _Username = value;
                RaisePropertyChanged("Username");
            }
        }

        public System.Windows.Input.ICommand LoginCommand { get; }
        public System.Windows.Input.ICommand SignUpCommand { get; }
        public System.Windows.Input.ICommand ResetPasswordCommand { get; }
        public System.Windows.Input.ICommand ReportBugCommand { get; }
        public System.Windows.Input.ICommand HelpCommand { get; }
        public System.Windows.Input.ICommand RemoteLoginCommand { get; }
        public System.Windows.Input.ICommand CloseCommand { get; }

        /// <summary>
        /// Each dispense service is resolved from the container on first use and cached in its
        /// backing field; the ?? operator stops later reads from resolving it again.
        /// </summary>
        private IDispenseProvider DispenseProvider => _dispenseProvider ?? (_dispenseProvider = AutofacServiceLocator.Instance.Resolve<IDispenseProvider>());
        private IDispenseSettingsSerializer DispenseSettingsSerializer => _dispenseSettingsSerializer ?? (_dispenseSettingsSerializer = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsSerializer>());
        private IDispenseSettingsService DispenseSettingsService => _dispenseSettingsService ?? (_dispenseSettingsService = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsService>());

        private void checkDispenseConnection()
        {
            if (CalnetecMasterSettings.dispenseConnectionInfo.dispenseType == DispenseProviderIDs.None)
                return;

            Utility.getDispenseConfigs(CalnetecMasterSettings.dispenseConnectionInfo.dispenseType);

            // Site settings are generated and saved only when none are stored, using the IP
            // address resolved from the configured server name.
            if (string.IsNullOrEmpty(CalnetecMasterSettings.dispenseConnectionInfo.dispenseSiteSettings))
            {
                string IP = Utility.getIPAddress(CalnetecMasterSettings.dispenseConnectionInfo.ServerName);

                UpdateDispenseSettingsResponse response = Utility.saveDispenseSiteSettings(DispenseProvider, DispenseSettingsSerializer, DispenseSettingsService, IP);

                if (!response.IsSuccessful)
                {
                    // A failed save shows its response text as an information notice, and the
                    // method carries on to read the connection state.
                    ServiceManager.ShowNotification(response.Response, NotificationType.Information, "", NotificationLayout.Default);
                }
            }

            // A provider that could not be resolved counts as disconnected.
            CalnetecLocalSettings.dispenseConnected = DispenseProvider != null && DispenseProvider.IsConnected;

            if (!CalnetecLocalSettings.dispenseConnected && CalnetecLocalSettings.RegistryLevel.speedScanOrder)
            {
                ServiceManager.ShowNotification("You have no connection to your dispense system, Speed Scan has been disabled for the moment", NotificationType.Warning, "", NotificationLayout.Default);
            }
        }

        private void ForgotPassword()
        {
            frmResetPassword wnd = new frmResetPassword();
            wnd.ShowDialog();
        }

        private void Signup()
        {
            currentWindow.Hide();
            frmSignup wnd = new frmSignup();
            wnd.ShowDialog();
            // Re-reads the stored TAC after signup, so the form shows whatever TAC the registry
            // holds once the signup dialog closes.
            TAC = CalnetecLocalSettings.RegistryLevel.TAC;
            // The login window is then reopened modally, so this call returns only when that
            // window closes.
            currentWindow.ShowDialog();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        Window currentWindow;
        private IDispenseProvider _dispenseProvider;
        private IDispenseSettingsSerializer _dispenseSettingsSerializer;
        private IDispenseSettingsService _dispenseSettingsService;
        private SecureString _SecurePassword;
        private bool _IsChecked_RememberMe;
        private string _TAC;
        private string _Username;
    }
}
