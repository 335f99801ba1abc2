using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Lists;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmListToOrder.xaml
/// </summary>
public partial class frmListToOrder : Window
{
    /// <summary>
    /// Exposes the view model's ForceClose flag to the dashboard that opened this window.
    /// </summary>
    public bool ForceClose => vm.ForceClose;

    private ListToOrderViewModel vm;

    public frmListToOrder()
    {
        // DataContext is set before InitializeComponent so the XAML bindings find the view model
        // when they are created.
        vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
