/*
 * Edits per-terminal settings: A4 printer, audio, low-resolution UI and two SpeedScan toggles. It
 * loads them from registry-level local settings and writes them back on Save. Behaviour splits on
 * isInitialSetup. During initial setup the SpeedScan toggles default to whether dispense is
 * connected, the printer defaults to the system default, Deregister is hidden, and closing shuts
 * the app down. Otherwise stored values are shown and Close only closes the window. The
 * constructor's order matters: Initialise sets the printer from storage, then BindCombos replaces
 * it with the matching installed printer, or null.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.ViewModels.Common;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Collections.ObjectModel;
using System.Drawing.Printing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class TerminalSetttingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed at construction; it drives defaults, Deregister visibility and what Close does.
        /// </summary>
        bool isInitialSetup;
        public Window currentWindow;
        /// <summary>
        /// Captured only during initial setup.
        /// </summary>
        string _strDefaultPrinter;

        bool _togIsLowRes;
        bool _togSpeedScan;
        bool _togSpeedScanSMS;
        bool _togAudioIsChecked;

        ObservableCollection<string> _a4Printers;
        string _selectedA4Printer;

        public TerminalSetttingsViewModel(Window _currentWindow, bool _initalSetup)
        {
            isInitialSetup = _initalSetup;
            currentWindow = _currentWindow;
            Initialise();
            BindCombos();

            SaveCommand = new RelayCommand(Save);
            DeregisterCommand = new RelayCommand(Deregister);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            HelpSpeedScanCommand = new RelayCommand(HelpSpeedScan);
            HelpSpeedScanSMSCommand = new RelayCommand(HelpSpeedScanSMS);
        }

        private void Initialise()
        {
            // Initial setup ignores any stored toggles and follows the dispense connection
            // instead.
            if(isInitialSetup == true)
            {
                if(CalnetecLocalSettings.dispenseConnected == true)
                {
                    TogSpeedScan = true;
                    TogSpeedScanSMS = true;
                }
                else
                {
                    TogSpeedScan = false;
                    TogSpeedScanSMS = false;
                }
            }
            else
            {
                TogSpeedScan = CalnetecLocalSettings.RegistryLevel.speedScanOrder;
                TogSpeedScanSMS = CalnetecLocalSettings.RegistryLevel.speedScanSMS;
            }

            // Provisional value; BindCombos overwrites it straight after.
            SelectedA4Printer = CalnetecLocalSettings.RegistryLevel.A4Printer;
            TogAudioIsChecked = CalnetecLocalSettings.RegistryLevel.playAudio;
            TogIsLowRes = CalnetecLocalSettings.RegistryLevel.isLowRes;
        }

        private void BindCombos()
        {
            var document = new PrintDocument();
            // A snapshot of installed printer names; a printer added later appears only when the
            // window is reopened.
            A4Printers = new ObservableCollection<string>(PrinterSettings.InstalledPrinters.Cast<string>());

            if (isInitialSetup == true)
            {
                // A new PrintDocument's settings start on the system default printer, so this
                // reads the default printer's name.
                _strDefaultPrinter = document.PrinterSettings.PrinterName;
                SelectedA4Printer = A4Printers.FirstOrDefault(p => p == _strDefaultPrinter);
                return;
            }

            // The match is exact. If the stored printer is no longer installed, the selection
            // becomes null, and Save would then write null back.
            SelectedA4Printer = A4Printers.FirstOrDefault(p => p == CalnetecLocalSettings.RegistryLevel.A4Printer);
        }

        private void Save()
        {
            // Compared before the stored value is overwritten, so the restart notice appears only
            // when the setting actually changes.
            if(TogIsLowRes != CalnetecLocalSettings.RegistryLevel.isLowRes)
                ServiceManager.ShowNotification("To finish applying the change in UI setting, please close and reopen Calnetec.", Notification.Wpf.NotificationType.Information, "", NotificationLayout.Default);

            CalnetecLocalSettings.RegistryLevel.A4Printer = SelectedA4Printer;
            // The backing fields hold the same values as the toggle properties. initConfig is set
            // true on every save.
            CalnetecLocalSettings.RegistryLevel.playAudio = _togAudioIsChecked;
            CalnetecLocalSettings.RegistryLevel.speedScanOrder = _togSpeedScan;
            CalnetecLocalSettings.RegistryLevel.speedScanSMS = _togSpeedScanSMS;
            CalnetecLocalSettings.RegistryLevel.isLowRes = _togIsLowRes;
            CalnetecLocalSettings.RegistryLevel.initConfig = true;
            currentWindow.Close();
        }

        private void Deregister()
        {

            if (msgBox.Show(currentWindow, "Are you sure you want to deregister this computer?", MessageBoxButton.YesNo, false) == MessageBoxResult.Yes)
            {
                // The machine's MAC address identifies this terminal to the license endpoint.
                var MAC = Utility.GetMacAddress().ToString();

                var request = new DeregisterTerminal()
                {
                    MAC = MAC
                };

                // Sent as indented JSON in the DELETE request body.
                var requestJSON = JsonConvert.SerializeObject(request, Formatting.Indented);

                var Response = Utility.callCalnetecAPI(
                       RestSharp.Method.Delete, //method:
                       APICalls.License.Delete, //api request:
                       "",//emailLogin
                       requestJSON,//content
                       "", //pharmacyCode
                       true, //isOldPass
                       true,//handleError
                       "");//informationOne

                var data = JsonConvert.DeserializeObject<TerminalResponse>(Response);

                // On success, login config is wiped and the process exits at once through
                // Environment.Exit, without returning to the window.
                if (data.Result)
                {
                    config.wipeLoginConfig(true);
                    msgBox.Show(currentWindow, "This computer has been deregistered.", MessageBoxButton.OK, false);
                    System.Environment.Exit(0);
                }
                else
                {
                    msgBox.Show(currentWindow, "This computer could not be deregistered at this time.", MessageBoxButton.OK, false);
                }
            }
        }

        private void CloseWindow()
        {
            // During initial setup, closing means quitting the whole application rather than
            // skipping setup.
            if (isInitialSetup == true)
            {
                App.Current.Shutdown();
                return;
            }

            currentWindow.Close();
        }

        private void HelpSpeedScan()
        {
            // Opens the external help page for the SpeedScan order toggle through the shared URL
            // helper.
            Utility.openURL("https://www.help.example/SpeedScanOrder/");
        }
        private void HelpSpeedScanSMS()
        {
            // Opens the external help page for the SpeedScan SMS toggle.
            Utility.openURL("https://www.help.example/SpeedScanSMS/");
        }

        public bool TogIsLowRes
        {
            get { return _togIsLowRes; }
            set
            {
                _togIsLowRes = value;
                RaisePropertyChanged("TogIsLowRes");
            }
        }

        public bool TogSpeedScan
        {
            get { return _togSpeedScan; }
            set
            {
                _togSpeedScan = value;
                RaisePropertyChanged("TogSpeedScan");
            }
        }

        public bool TogSpeedScanSMS
        {
            get { return _togSpeedScanSMS; }
            set
            {
                _togSpeedScanSMS = value;
                RaisePropertyChanged("TogSpeedScanSMS");
            }
        }

        public bool TogAudioIsChecked
        {
            get { return _togAudioIsChecked; }
            set
            {
                _togAudioIsChecked = value;
                RaisePropertyChanged("TogAudioIsChecked");
            }
        }

        /// <summary>
        /// Read on each access; the SpeedScan toggles can be changed only when dispense is
        /// connected.
        /// </summary>
        public bool IsEnabled_SpeedScans => CalnetecLocalSettings.dispenseConnected;

        public ObservableCollection<string> A4Printers
        {
            get { return _a4Printers; }
            set { SetProperty(ref _a4Printers, value); }
        }

        public string SelectedA4Printer
        {
            get { return _selectedA4Printer; }
            set { SetProperty(ref _selectedA4Printer, value); }
        }

        /// <summary>
        /// Deregister is hidden during initial setup and shown otherwise.
        /// </summary>
        public Visibility DeregisterVisibility
        {
            get
            {
                Visibility visibility = Visibility.Visible;
                if (isInitialSetup == true)
                {
                    visibility = Visibility.Collapsed;
                }
                return visibility;
            }
        }

        public ICommand CloseWindowCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand DeregisterCommand { get; }
        public ICommand HelpSpeedScanCommand { get; }
        public ICommand HelpSpeedScanSMSCommand { get; }

    }
}
