/*
 * Shows a window whose data context is a view model for listing SMS responses, built with the
 * window itself before the XAML loads.
 */
using SpecialOrders_Calnetec.ViewModels;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmListSMSResponses.xaml
    /// </summary>
    public partial class frmListSMSResponses : Window
    {
        public frmListSMSResponses()
        {
            ListSMSResponsesViewModel vm = new ListSMSResponsesViewModel(this);
            this.DataContext = vm;
            InitializeComponent();
        }      
    }
}
