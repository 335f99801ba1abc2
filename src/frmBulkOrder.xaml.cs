/*
 * Opens a window over a list of order view models, handing the list and the window to a bulk-order
 * view model that becomes its data context.
 */
using System.Windows;
using System.Collections.Generic;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmBulkOrder.xaml
    /// </summary>
    public partial class frmBulkOrder : Window
    {
        public frmBulkOrder(List<OrderViewModel> _currentList)
        {
            BulkOrderViewModel vm = new BulkOrderViewModel(this, _currentList);
            this.DataContext = vm;
            InitializeComponent();
        }      
    }
}
