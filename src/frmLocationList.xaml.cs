using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmLocationList.xaml
/// </summary>
public partial class frmLocationList : Window
{
    public frmLocationList()
    {
        // The view model loads the locations and becomes DataContext before the XAML loads.
        LocationListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
