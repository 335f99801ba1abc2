/*
 * Opens the schedule control list window with a view model that is given the window itself, set as
 * DataContext before the XAML loads.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for ScheduleControlList.xaml
    /// </summary>
    public partial class ScheduleControlList : Window
    {
        public ScheduleControlList()
        {
            var viewModel = new ScheduleControlListViewModel(this);
            this.DataContext = viewModel;

            InitializeComponent();
        }

    }
}
