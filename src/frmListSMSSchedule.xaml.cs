/*
 * Creates the schedule list view model with this window and sets it as DataContext before the XAML
 * loads.
 */
using System.Windows;

using SpecialOrders_Calnetec.ViewModels.Lists.DashboardLists;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmListSMSSchedule.xaml
/// </summary>
public partial class frmListSMSSchedule : Window
{
    public frmListSMSSchedule()
    {
        ListSMSScheduleViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
}
