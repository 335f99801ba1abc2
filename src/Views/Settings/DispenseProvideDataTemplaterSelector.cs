/*
 * Chooses a dispense provider's data template by looking up a resource keyed by the provider ID's
 * enum name, using None for a null item.
 */
using PH.Common.Integration.Dispense;
using SpecialOrders_Calnetec.ViewModels.Settings;
using System.Windows;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec.Views.Settings
{
    public class DispenseProvideDataTemplaterSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (container == null) return null;

            try
            {
                var dispenseProviderID = item == null
                    ? DispenseProviderIDs.None
                    : ((DispenseProviderSummaryViewMdoel)item).DispenseProviderID;
                return (container as FrameworkElement).TryFindResource(dispenseProviderID.ToString())
                    as DataTemplate;
            }
            catch
            {
                return null;
            }
        }
    }
}
