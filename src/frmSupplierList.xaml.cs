using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmSupplierList.xaml
/// </summary>
public partial class frmSupplierList : Window
{
    public frmSupplierList()
    {
        // The view model loads the suppliers and becomes DataContext before the XAML loads.
        SupplierListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
