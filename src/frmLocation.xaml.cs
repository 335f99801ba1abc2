using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Settings.Location;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmLocation.xaml
/// </summary>
public partial class frmLocation : Window
{
    public frmLocation(int locationID)
    {
        // A location ID of 0 opens the form for a new location.
        LocationDetailsViewModel vm = new(locationID, this);
        DataContext = vm;
        InitializeComponent();
    }
}
