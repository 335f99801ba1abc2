/*
 * Backs the application settings window. The constructor maps the master settings' chemist profile
 * into an editable AppSettingsViewModel, loads the SMS template list from the API and wires five
 * commands. The window binds to currentAppSettings and to the read-only lists, which read the
 * shared master settings on each get. Save posts currentAppSettings to the update call and closes
 * the window only on success. The theme is written to local settings as soon as it changes,
 * separately from Save.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using RestSharp;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.AppSettings
{
   public class AppSettingsPageViewModel : ViewModelBase
    {

        public AppSettingsPageViewModel(Window curWindow)
        {

            currentWindow = curWindow;
            // currentAppSettings has to be set before any binding reads theme, because the theme
            // getter dereferences it.
            this.currentAppSettings = Classes.Automapper.Map<AppSettingsViewModel>(Models.CalnetecMasterSettings.chemistProfile);

            getSMSTemplates();
        

            SaveCommand = new RelayCommand(save);
            CloseCommand = new RelayCommand(closeWindow);

            HelpCommand = new RelayCommand(Help);
            DefaultSMSCommand = new RelayCommand(DefaultSMS);
            SMSTemplateCommand = new RelayCommand(SMSTemplate);


           

        }

        private void getSMSTemplates()
        {
            // Assigning through the property setter raises SMSTemplateList, so bound controls pick
            // up the new templates.
            SMSTemplateList = CalnetecApi.Select<List<Models.SMSTemplate>>(Method.Get, APICalls.SMS.GetTemplates, "", null, "", "");
        }

        #region Propeties
        Window currentWindow { get; set; }

        public Models.ThemeEnumViewModel ThemeEnumArray = new Models.ThemeEnumViewModel();

        private AppSettingsViewModel _currentAppSettings;

        /// <summary>
        /// The theme getter and setter proxy currentAppSettings.theme. Setting it first shows the
        /// restart notice, then writes the value to registry-level local settings at once, so the
        /// local theme changes even if the window is closed without Save. The settings object is
        /// updated as well, so a later Save sends the new theme.
        /// </summary>
        public Models.ThemeEnum theme
        {
            get 
            { 
                return this.currentAppSettings.theme; 
            }
            set
            {
                msgBox.Show(currentWindow, "Close and reopen Calnetec now to finalise your change of theme.", MessageBoxButton.OK, false, "");
                Models.CalnetecLocalSettings.RegistryLevel.Theme = value;
                this.currentAppSettings.theme = value;
                RaisePropertyChanged("theme");
            }

        }
        public AppSettingsViewModel currentAppSettings
        {
            get { return _currentAppSettings; }
            set
            {
                _currentAppSettings = value;
                RaisePropertyChanged("currentAppSettings");
            }
        }
        /// <summary>
        /// These lists return the shared master-settings collections on every get and raise no
        /// change notification, so the window shows whatever they hold when the binding reads them.
        /// </summary>
        public List<Models.Supplier> supplierList
        {
               get
            {
                return Models.CalnetecMasterSettings.activeSuppliers;
            }
        }

        public List<Models.Category> categoryList
        {
            get
            {
                return Models.CalnetecMasterSettings.ActiveCategories;
            }
        }

       
        public List<Models.SystemSettingsModels.Location> locationList
        {
            get
            {
                return Models.CalnetecMasterSettings.activeLocations;
            }
        }

        public List<ContactPrefs> prefContactList
        {
            get
            {
                return Models.CalnetecMasterSettings.contactPrefs;
            }
        }
        public List<Models.ThemeEnumModel> themeList
        {
            get
            {
                return this.ThemeEnumArray.ThemeList;
            }
        }

        private List<Models.SMSTemplate> _SMSTemplateList;
        public List<Models.SMSTemplate> SMSTemplateList
        {
            get { return _SMSTemplateList; }
            set
            {
                _SMSTemplateList = value;
                RaisePropertyChanged("SMSTemplateList");
            }
        }
        #endregion

        #region Interface Commands
        public ICommand SaveCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand HelpCommand { get; }
 
        public ICommand DefaultSMSCommand { get; }
        public ICommand SMSTemplateCommand { get; }

        #endregion




        #region Command Methods
        private void save()
        {
            // Update returns true on success. On false the window stays open with the edited
            // values, so the user can try again.
            bool result = CalnetecApi.Update(APICalls.AlneVan.UpdateChemistAppSettings, currentAppSettings);
            if (result == true)
            {

                Common.ServiceManager.ShowNotification("Settings Updated", NotificationType.Information, string.Empty, Models.Enums.NotificationLayout.Default);
                closeWindow();
            }
            else
            {
                Common.ServiceManager.ShowNotification("Settings failed to update", NotificationType.Warning, string.Empty, Models.Enums.NotificationLayout.Default);

            }
        }
        private void closeWindow()
        {
            // Closing sends nothing, so edits in currentAppSettings that were not saved are
            // dropped with the window.
            currentWindow.Close();
        }
        private void Help()
        {
            // Opens a fixed help address through Utility.openURL and leaves this window open.
            Utility.openURL("https://www.vendor.example/appsettings/");
        }
        private void SMSTemplate()
        {
            // The editor is modal, so the reload below runs only after it closes.
            frmCustomiseSMSTemplates SMSpopup = new frmCustomiseSMSTemplates();
            SMSpopup.ShowDialog();
            // The default template ID is read before the list is replaced and written back
            // afterward, so the same ID is still held after the refresh.
            int? savedSMSTemplate = this.currentAppSettings.defaultSMSTemplate;
            getSMSTemplates();
            this.currentAppSettings.defaultSMSTemplate = savedSMSTemplate;
        }
        private void DefaultSMS()
        {
            frmCustomiseSMS DefaultSMSPopup = new frmCustomiseSMS();
            DefaultSMSPopup.ShowDialog();
        }

        #endregion


    }
}
