using System.Windows;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmOrderMaster.xaml
    /// </summary>
    public partial class frmOrderMaster : Window
    {
        /// <summary>
        /// The arguments go straight to the view model, which decides from them whether this is a
        /// new request (blank, copied or from a schedule) or an existing order loaded by id or by
        /// script number.
        /// </summary>
        public frmOrderMaster(int? OrderID = null, OrderViewModel recreatedOrder = null, string scriptNumber = null, OrderViewModel scheduleOrder = null)
        {
            OrderMasterViewModel vm = new OrderMasterViewModel(this, OrderID, recreatedOrder, scriptNumber, scheduleOrder);
            this.DataContext = vm;
            InitializeComponent();
        }
    }
}
