/*
 * Shows the list of waiting lists: its view model is built with the window and set as DataContext
 * before the XAML loads.
 */
using System.Windows;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmWaitingListList.xaml
    /// </summary>
    public partial class frmWaitingListList : Window
    {
        public frmWaitingListList()
        {
            WaitingListListViewModel vm = new WaitingListListViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
