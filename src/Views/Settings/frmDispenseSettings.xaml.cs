/*
 * Code-behind for the dispense settings window; its only handler opens a fixed help web page
 * through Utility.openURL.
 */
using System.Windows;

namespace SpecialOrders_Calnetec.Views.Settings
{
    /// <summary>
    /// Interaction logic for frmDispenseSettings.xaml
    /// </summary>
    public partial class frmDispenseSettings : Window
    {
        public frmDispenseSettings()
        {
            InitializeComponent();
        }

        private void btnHelp_Click(object sender, RoutedEventArgs e)
        {
            Utility.openURL(@"https://www.vendor.example/categories");
        }
    }
}
