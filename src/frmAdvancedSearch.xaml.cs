/*
 * Opens the advanced search window with a view model that is given the window itself, set as
 * DataContext before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmAdvancedSearch.xaml
    /// </summary>
    public partial class frmAdvancedSearch : Window
    {
        public frmAdvancedSearch()
        {
            var viewModel = new AdvancedSearchViewModel(this);
            this.DataContext = viewModel;

            InitializeComponent();
        }
    }
}
