using SpecialOrders_Calnetec.Models.Dispense;

namespace SpecialOrders_Calnetec.Services.Settings
{
    /// <summary>
    /// Saves the pharmacy's dispense integration settings on the server.
    /// </summary>
    public interface IDispenseSettingsService
    {
        UpdateDispenseSettingsResponse UpdateChemistSiteSettings(PH.Common.Integration.Dispense.DispenseProviderIDs dispenseProviderID, string siteSettingsJson);
    }
}
