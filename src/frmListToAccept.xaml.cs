/*
 * Shows the list of items to accept and exposes the view model's ForceClose flag through the
 * window for its callers.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmListToAccept.xaml
/// </summary>
public partial class frmListToAccept : Window
{
    public bool ForceClose => vm.ForceClose;

    private AcceptListViewModel vm;

    public frmListToAccept()
    {
        vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
