/*
 * Shows the list to finalise, binding a view model that gets the window, and exposes that view
 * model's ForceClose flag.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Lists;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmListToFinalise.xaml
/// </summary>
public partial class frmListToFinalise : Window
{
    public bool ForceClose => vm.ForceClose;

    private ListToFinaliseViewModel vm;

    public frmListToFinalise()
    {
        vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
