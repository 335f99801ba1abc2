/*
 * Progress window whose bindings read the ProgressViewModel passed in, which is assigned as
 * DataContext once the XAML has loaded.
 */
using System.Windows;
using SpecialOrders_Calnetec.Models.Common;

namespace SpecialOrders_Calnetec.Views.Common
{
    /// <summary>
    /// Interaction logic for ProgressDialog.xaml
    /// </summary>
    public partial class ProgressDialog : Window
    {
        public ProgressDialog(ProgressViewModel viewModel)
        {
            InitializeComponent();
            this.DataContext = viewModel;
        }
    }
}
