/*
 * Shows the overdue list and passes the view model's ForceClose flag through the window, so code
 * holding the window can read it.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Lists;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmListOfOverdue.xaml
/// </summary>
public partial class frmListOfOverdue : Window
{
    public bool ForceClose => vm.ForceClose;

    private ListOfOverdueViewModel vm;

    public frmListOfOverdue()
    {
        vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
