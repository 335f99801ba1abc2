/*
 * Drives the main settings menu. Each command opens a link, opens the local error log, calls the
 * demo-reset endpoint, or shows a modal child window. Child windows use ShowDialog, so the menu
 * waits until each one closes, and most of them are owned by CurrentWindow. Pharmacy details, SMS
 * app settings and dispense settings first require Utility.ValidatePassword to pass; a false
 * result returns without opening anything. Vis_ResetDemoData hides the reset option unless the
 * local registry setting allows it.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using SpecialOrders_Calnetec.ViewModels.Common;
using RestSharp;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;


namespace SpecialOrders_Calnetec.ViewModels.Settings
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Set once in the constructor. It owns most child dialogs and is the window CloseWindow
        /// closes.
        /// </summary>
        public System.Windows.Window CurrentWindow;
       
        #region Constructor
        public SettingsViewModel(System.Windows.Window _currentWindow)
        {
            CurrentWindow = _currentWindow;

            ReportBugCommand = new RelayCommand(ReportBug);
            HelpCommand = new RelayCommand(Help);
            LogCommand = new RelayCommand(LogFile);
            StaffCommand = new RelayCommand(Staff);
            LocationCommand = new RelayCommand(Location);
            CategoryCommand = new RelayCommand(Category);
            PharmacyDetailsCommand = new RelayCommand(PharmacyDetails);
            TerminalSettingsCommand = new RelayCommand(TerminalSettings);
            SmsAppSettingsCommand = new RelayCommand(SmsAppSettings);
            DispenseIntegrationCommand = new RelayCommand(DispenseSettings);
            SupplierCommand = new RelayCommand(Supplier);
            ResetDemoDataCommand = new RelayCommand(ResetDemoData);
            CloseWindowCommand = new RelayCommand(CloseWindow);
        }
        #endregion ENDOF Constructor

        #region Properties
        public ICommand ReportBugCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand LogCommand { get; }
        public ICommand StaffCommand { get; }
        public ICommand LocationCommand { get; }
        public ICommand CategoryCommand { get; }
        public ICommand SupplierCommand { get; }
        public ICommand PharmacyDetailsCommand { get; }
        public ICommand TerminalSettingsCommand { get; }
        public ICommand SmsAppSettingsCommand { get; }
        public ICommand DispenseIntegrationCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand ResetDemoDataCommand { get; }
        #endregion ENDOF Properties

        #region Methods
        private void ReportBug()
        {
            // Opens the external bug report form through Utility.openURL; Help does the same for
            // the vendor's help page.
            Utility.openURL("https://forms.example/bug-report");
        }
        private void Help()
        {
            Utility.openURL("https://www.vendor.example/options/");
        }

        private void ResetDemoData()
        {
            // The value returned by Select is not used, and the Success notification follows once
            // the call returns.
            CalnetecApi.Select<Models.Order>(Method.Get, APICalls.Orders.ResetDemoData);
            ServiceManager.ShowNotification("Success", NotificationType.Information);
        }

        private void Staff()
        {
            frmUserList UserList = new frmUserList { Owner = CurrentWindow };
            UserList.ShowDialog();
        }

        private void Location()
        {
            frmLocationList LocationList = new frmLocationList { Owner = CurrentWindow };
            LocationList.ShowDialog();
        }

        private void Category()
        {
            frmCategoryList CategoryList = new frmCategoryList { Owner = CurrentWindow };
            CategoryList.ShowDialog();
        }

        private void Supplier()
        {
            frmSupplierList SupplierList = new frmSupplierList { Owner = CurrentWindow };
            SupplierList.ShowDialog();
        }

        private void PharmacyDetails()
        {
            // Returns before any settings are loaded when validation does not pass.
            if(Utility.ValidatePassword(CurrentWindow) == false)
            {
                return;
            }

            // Profile settings are fetched through Utility.GetAllProfileSettings before the
            // profile form is created.
            Utility.GetAllProfileSettings();
            frmProfileSettings ChemistProfileInformation = new frmProfileSettings { Owner = CurrentWindow };
            ChemistProfileInformation.ShowDialog();
        }

        private void TerminalSettings()
        {
            frmTerminalSettings TerminalSettings = new frmTerminalSettings(false) { Owner = CurrentWindow };
            TerminalSettings.ShowDialog();
        }
        
        private void SmsAppSettings()
        {
            if (Utility.ValidatePassword(CurrentWindow) == false)
            {
                return;
            }
            // frmAppSettings receives CurrentWindow both as a constructor argument and as its
            // Owner.
            frmAppSettings SmsAppSettings = new frmAppSettings(CurrentWindow) { Owner = CurrentWindow };
            SmsAppSettings.ShowDialog();
        }

        /// <summary>
        /// Opens the error log with the shell's default handler for .txt files, which needs
        /// UseShellExecute; the path is CALNETEC\ErrorLog.txt under the user's local application
        /// data folder.
        /// </summary>
        private void LogFile()
        {
            var startInfo = new ProcessStartInfo() { UseShellExecute = true };
            startInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CALNETEC\\ErrorLog.txt");
            Process.Start(startInfo);
        }

        public System.Windows.Visibility Vis_ResetDemoData
        {
            get
            {
                // Hidden when AllowDemoReset compares equal to false, and shown otherwise.
                if( Models.CalnetecLocalSettings.RegistryLevel.AllowDemoReset == false)
                {
                    return System.Windows.Visibility.Collapsed;
                }
                return System.Windows.Visibility.Visible;
            }
        }
        private void DispenseSettings()
        {
            if (Utility.ValidatePassword(CurrentWindow) == false)
            {
                return;
            }
            // This is the one child window created without an Owner.
            frmDispense Window = new frmDispense();
            Window.ShowDialog();
        }

        private void CloseWindow()
        {
            // Closes the menu itself; because every child window is shown modally, none is still
            // open when this runs.
            CurrentWindow.Close();
        }
        #endregion ENDOF Methods
    }
}
