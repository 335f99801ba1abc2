/*
 * Hosts the on-hold list window. A ListOnHoldViewModel holding this window becomes the data
 * context, and ForceClose reads the view model's flag each time it is asked.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels.Lists;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmListOnHold.xaml
    /// </summary>
    public partial class frmListOnHold : Window
    {
        ListOnHoldViewModel vm;

        public bool ForceClose
        {
            get
            {
                return vm.ForceClose;
            }
        }

        public frmListOnHold()
        {
            vm = new ListOnHoldViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
