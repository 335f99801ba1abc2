using System.Windows;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmTerminalSettings.xaml
    /// </summary>
    public partial class frmTerminalSettings : Window
    {
        /// <summary>
        /// initialSetup is true for the first-run printer setup at boot, false from Settings.
        /// </summary>
        public frmTerminalSettings(bool initialSetup)
        {
            TerminalSetttingsViewModel vm = new(this, initialSetup);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
