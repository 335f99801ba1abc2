using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmSupplier.xaml
/// </summary>
public partial class frmSupplier : Window
{
    /// <summary>
    /// Read by callers after the dialog closes, for the name of the supplier just added.
    /// </summary>
    public SupplierDetailsViewModel vm;

    public frmSupplier(int supplierID, string supplierName)
    {
        // A supplier ID of 0 opens the form for a new supplier, named supplierName to start with.
        vm = new SupplierDetailsViewModel(supplierID, this, supplierName);
        DataContext = vm;
        InitializeComponent();
    }
}
