/*
 * Opens a window for a new sub, bound to a view model that is given the window itself.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmNewSub.xaml
/// </summary>
public partial class frmNewSub : Window
{
    public frmNewSub()
    {
        NewSubViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
