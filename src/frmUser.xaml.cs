using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmUser.xaml
/// </summary>
public partial class frmUser : Window
{
    public frmUser(int? staffID)
    {
        // A null staff ID opens the form for a new staff member.
        StaffDetailsViewModel vm = new(this, staffID);
        DataContext = vm;
        InitializeComponent();
    }
}
