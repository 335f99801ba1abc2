/*
 * Holds the values a dashboard view binds to: SMS provider settings, a global warning, the chemist
 * profile details, the dashboard button values, the waiting lists and the theme. Each setter
 * stores its value and then raises a change notification. There is no equality check, so bound
 * controls refresh on every assignment, even when the new value equals the old one. Only the theme
 * setter does more. It compares the incoming value with the theme in the master chemist profile
 * and, when they differ, shows a notice and writes the master profile's theme into the local
 * registry settings.
 */
using AutoMapper;
using Newtonsoft.Json;
using PH.Common.SMS;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Collections.Generic;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class DashboardValuesViewModel : ViewModelBase
    {
        private SMSProviderDetails _SMSSettings;
        public SMSProviderDetails SMSSettings
        {
            get
            {
                return _SMSSettings;
            }
            set
            {
                _SMSSettings = value;
                RaisePropertyChanged(nameof(SMSSettings));
            }
        }

        private GlobalWarningInfo _globalWarningInfo;
        public GlobalWarningInfo globalWarningInfo
        {
            get
            {
                return _globalWarningInfo;
            }
            set
            {
                _globalWarningInfo = value;
                RaisePropertyChanged(nameof(globalWarningInfo));
            }
        }

        private ChemistProfileDashboardDetails _chemistProfileDashboardDetails;
        public ChemistProfileDashboardDetails chemistProfileDashboardDetails
        {
            get
            {
                return _chemistProfileDashboardDetails;
            }
            set
            {
                _chemistProfileDashboardDetails = value;
                RaisePropertyChanged(nameof(chemistProfileDashboardDetails));
            }
        }

        private DashboardButtonValues _dashboardButtonValues;
        public DashboardButtonValues dashboardButtonValues
        {
            get
            {
                return _dashboardButtonValues;
            }
            set
            {
                _dashboardButtonValues = value;
                RaisePropertyChanged(nameof(dashboardButtonValues));
            }
        }

        private List<WaitingListViewModel> _waitingLists;
        public List<WaitingListViewModel> waitingLists
        {
            get
            {
                return _waitingLists;
            }
            set
            {
                _waitingLists = value;
                RaisePropertyChanged(nameof(waitingLists));
            }
        }

        private ThemeEnum _theme;
        public ThemeEnum theme
        {
            get
            {
                return _theme;
            }
            set
            {
                _theme = value;
                RaisePropertyChanged(nameof(theme));
                // This check runs after the field is stored and the notification is raised, so
                // bindings already show the new value. The registry receives the master profile's
                // theme, not the value just assigned. When the incoming value matches the master
                // profile's theme, no notice is shown and the registry is left alone.
                if (CalnetecMasterSettings.chemistProfile.theme != value)
                {
                    ServiceManager.ShowNotification("Theme change detected, this will update on Calnetec restart", Notification.Wpf.NotificationType.Information);
                    //Over riding QLocal in the event a new theme is sent from HQ
                    CalnetecLocalSettings.RegistryLevel.Theme = CalnetecMasterSettings.chemistProfile.theme;
                }
            }
        }
    }
}
