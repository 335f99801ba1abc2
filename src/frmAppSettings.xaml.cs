/*
 * Settings window that hands its bindings to an AppSettingsPageViewModel and filters text typed
 * into one box.
 */
using SpecialOrders_Calnetec.Models.SystemSettingsModels;
using SpecialOrders_Calnetec.ViewModels.AppSettings;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmAppSettings.xaml
    /// </summary>
    public partial class frmAppSettings : Window
    {
        /// <summary>
        /// The view model gets this window and becomes DataContext before InitializeComponent, so
        /// bindings resolve when the XAML loads.
        /// </summary>
        public frmAppSettings(Window _mainWindow)
        {
            AppSettingsPageViewModel vm = new AppSettingsPageViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Setting Handled to true drops the keystroke, so only text that Utility.IsTextAllowed
        /// accepts in "numbers" mode reaches the box.
        /// </summary>
        private void txtETADefaultDays_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }
    }
}
