using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmUserList.xaml
/// </summary>
public partial class frmUserList : Window
{
    public frmUserList()
    {
        // The view model loads the staff list and becomes DataContext before the XAML loads.
        StaffListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
