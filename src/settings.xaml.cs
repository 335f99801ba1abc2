/*
 * Opens a window whose view model is built with the window itself and set as DataContext before
 * the XAML loads.
 */
using SpecialOrders_Calnetec.ViewModels.Settings;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for settings.xaml
    /// </summary>
    public partial class settings : Window
    {
        public settings()
        {
            SettingsViewModel vm = new SettingsViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
