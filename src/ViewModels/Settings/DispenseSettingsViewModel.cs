/*
 * Lets the user pick a dispense provider and save its site settings. DispenseSettingsViewModel
 * receives the available providers in its constructor and, on first read, wraps each in a
 * DispenseProviderSummaryViewMdoel named with the provider ID's enum text. The selected ID picks
 * one summary. Saving serializes that summary's site settings, sends them to the settings service
 * and, on success, pushes the same string back into the matching provider before closing the
 * window. The service and serializer are resolved from Autofac on first use unless assigned before
 * then.
 */
using CommunityToolkit.Mvvm.Input;
using Autofac;
using SpecialOrders_Calnetec.Models.Dispense;
using SpecialOrders_Calnetec.Services.Settings;
using PH.Common.Integration.Dispense;
using PH.IOC.Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Settings
{
    [Serializable]
    public class DispenseProviderSummaryViewMdoel
    {
        /// <summary>
        /// The setters are private, so a summary's values are fixed once it is constructed.
        /// </summary>
        public DispenseProviderIDs DispenseProviderID { get; private set; }
        public string Name { get; private set; }
        public IDispenseSiteSettings SiteSettings { get; private set; }

        public DispenseProviderSummaryViewMdoel(DispenseProviderIDs dispenseProviderID, string name, IDispenseSiteSettings siteSettings)
        {
            DispenseProviderID = dispenseProviderID;
            Name = name;
            SiteSettings = siteSettings;
        }
    }

    [Serializable]
    public class DispenseSettingsViewModel : ViewModelBase
    {
        private DispenseProviderIDs _dispenseProviderID;
        private List<DispenseProviderSummaryViewMdoel> _dispenseProviderViewModels;
        private string _validationMessage;
        private IDispenseSettingsService _dispenseSettingsService;
        private IDispenseSettingsSerializer _dispenseSettingsSerializer;

        /// <summary>
        /// Only the set-up constructor fills this list; the parameterless one leaves it empty, so
        /// DispenseProviders is empty and DispenseProvider is null.
        /// </summary>
        private readonly List<IDispenseProvider> _dispenseProviders = new List<IDispenseProvider>();

        public ICommand SaveCommand
        {
            // Each read builds a new command, which receives the window to close as its parameter.
            get { return new RelayCommand<Window>(saveSettings); }
        }
        public DispenseProviderIDs DispenseProviderID
        {
            get { return _dispenseProviderID; }
            set
            {
                if (_dispenseProviderID == value) return;
                _dispenseProviderID = value;
                RaisePropertyChanged("DispenseProviderID");
                // DispenseProvider is derived from the ID, so its change is raised here too.
                RaisePropertyChanged("DispenseProvider");
            }
        }
        public DispenseProviderSummaryViewMdoel DispenseProvider
        {
            // Returns null when no wrapped provider has the selected ID.
            get { return DispenseProviders.FirstOrDefault(x => x.DispenseProviderID == DispenseProviderID); }
        }
        public IReadOnlyCollection<DispenseProviderSummaryViewMdoel> DispenseProviders
        {
            // Built once and cached on first read; each name is the ID's enum text, so a provider
            // ID of None would be listed as "None".
            get { return _dispenseProviderViewModels ?? (_dispenseProviderViewModels = _dispenseProviders.Select(x => new DispenseProviderSummaryViewMdoel(x.DispenseProviderID, x.DispenseProviderID.ToString(), x.SiteSettings)).ToList()); }
        }
        public string ValidationMessage
        {
            get { return _validationMessage; }
            set
            {
                if (_validationMessage == value) return;
                _validationMessage = value;
                RaisePropertyChanged("ValidationMessage");
                RaisePropertyChanged("HasValidationMessage");
            }
        }
        public bool HasValidationMessage
        {
            get { return !string.IsNullOrEmpty(_validationMessage); }
        }

        #region ViewModel design-time constructor
        /// <summary>
        /// WPF designer support - do not utilise for code.
        /// </summary>
        [Obsolete("Default constructor provided solely for view binding. Should not be used.")]
        public DispenseSettingsViewModel() { }
        #endregion

        #region Set-up constructor
        public DispenseSettingsViewModel(DispenseProviderIDs dispenseProviderID, params IDispenseProvider[] dispenseProviders)
        {
            _dispenseProviders.AddRange(dispenseProviders);
            _dispenseProviderID = dispenseProviderID;
        }
        #endregion

        private void saveSettings(Window caller)
        {
            // Returns silently when nothing matches or the settings are incomplete: no message is
            // shown and the window stays open.
            if (DispenseProvider == null || !DispenseProvider.SiteSettings.IsComplete) return;
            var serializedSettings = string.Empty;
            // For None the string stays empty, so selecting None sends empty settings to the
            // service.
            if (DispenseProviderID != DispenseProviderIDs.None)
            {
                serializedSettings = DispenseSettingsSerializer.SerializeSIteSettings<IDispenseSiteSettings>(DispenseProvider.SiteSettings);
            }
            var settingsUpdateResult = DispenseSettingsService.UpdateChemistSiteSettings(DispenseProviderID, serializedSettings);
            if (!settingsUpdateResult.IsSuccessful)
            {
                // The service's failure text is shown through ValidationMessage, and the window
                // stays open.
                ValidationMessage = settingsUpdateResult.Response;
                return;
            }
            // First cannot miss here: DispenseProvider was non-null, so a wrapper with this ID
            // exists, and every wrapper came from _dispenseProviders.
            _dispenseProviders.First(x => x.DispenseProviderID == DispenseProviderID).UpdateSiteSettings(serializedSettings);
            // The window is closed only when the command was given a non-null parameter.
            caller?.Close();
        }

        public IDispenseSettingsService DispenseSettingsService
        {
            // Resolved from the Autofac locator on first read and cached; the setter lets a caller
            // supply an instance before that.
            get { return _dispenseSettingsService ?? (_dispenseSettingsService = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsService>()); }
            set { _dispenseSettingsService = value; }
        }
        public IDispenseSettingsSerializer DispenseSettingsSerializer
        {
            get { return _dispenseSettingsSerializer ?? (_dispenseSettingsSerializer = AutofacServiceLocator.Instance.Resolve<IDispenseSettingsSerializer>()); }
            set { _dispenseSettingsSerializer = value; }
        }
    }
}
