/*
 * Supplies SMS settings to the shared SMS library through an explicit ISMSSettingsProvider
 * implementation. Each member forwards to the static CalnetecMasterSettings chemist profile or SMS
 * provider details. Nothing is cached, so every read returns whatever those static objects hold at
 * that moment.
 */
using PH.Common.Integration.Dispense;
using PH.Common.IoC;
using PH.Common.SMS;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.Services
{
    internal class CalnetecSettingsProvider : ISMSSettingsProvider, IResolvableSingleton
    {
        string ISMSSettingsProvider.PharmacySMSName => CalnetecMasterSettings.chemistProfile.chemSMSName;
        string ISMSSettingsProvider.SMSBroadcastUserName => CalnetecMasterSettings.smsProviderDetails.smsBroadcastUserName;
        string ISMSSettingsProvider.SMSBroadcastPassword => CalnetecMasterSettings.smsProviderDetails.smsBroadcastPassword;
        bool ISMSSettingsProvider.AllowSMSResponse => CalnetecMasterSettings.chemistProfile.allowSMSResponse;
        string ISMSSettingsProvider.SMSEndpointCellcast => CalnetecMasterSettings.smsProviderDetails.cellcastEndpoint;
        string ISMSSettingsProvider.SMSAPIKey => CalnetecMasterSettings.smsProviderDetails.cellcastAPIKey;
        string ISMSSettingsProvider.SMSBroadcastEndpoint => CalnetecMasterSettings.smsProviderDetails.smsBroadcastEndpoint;
        /// <summary>
        /// The provider choices are enums cast to int to match the interface's numeric provider
        /// IDs.
        /// </summary>
        int ISMSSettingsProvider.StandardSMSProviderId => (int)CalnetecMasterSettings.smsProviderDetails.StandardSMSProvider;
        int ISMSSettingsProvider.ResponseSMSProviderId => (int)CalnetecMasterSettings.smsProviderDetails.ResponseSMSProvider;
        string ISMSSettingsProvider.ChattiEndpoint => CalnetecMasterSettings.smsProviderDetails.ChattiEndpoint;
        string ISMSSettingsProvider.ChattiAPIKey => CalnetecMasterSettings.smsProviderDetails.ChattiAPIKey;
        string ISMSSettingsProvider.ChattiAPISecret => CalnetecMasterSettings.smsProviderDetails.ChattiAPISecret;
        /// <summary>
        /// The app name is a fixed literal, not a stored setting.
        /// </summary>
        string ISMSSettingsProvider.AppName => "calnetec";
    }
}
