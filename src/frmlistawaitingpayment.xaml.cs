/*
 * Hosts the awaiting-payment list window. The constructor builds a ListAwaitingPaymentViewModel
 * that holds this window and binds it as the data context. ForceClose passes that view model's
 * flag through to callers.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels.Lists;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmListAwaitingPayment.xaml
    /// </summary>
    public partial class frmListAwaitingPayment : Window
    {
        ListAwaitingPaymentViewModel vm;

        public bool ForceClose
        {
            get
            {
                return vm.ForceClose;
            }
        }

        public frmListAwaitingPayment()
        {
            vm = new ListAwaitingPaymentViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
