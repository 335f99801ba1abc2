/*
 * Builds the alert list view model for this window and makes it DataContext before
 * InitializeComponent binds the XAML.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmScheduleAlertList.xaml
/// </summary>
public partial class frmScheduleAlertList : Window
{
    public frmScheduleAlertList()
    {
        ScheduleAlertListViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
