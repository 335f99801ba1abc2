using System.Windows;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmWaitingList.xaml
    /// </summary>
    public partial class frmWaitingList : Window
    {
        /// <summary>
        /// Callers pass 0 for a new list; the view model takes null as new, so 0 is passed on as null.
        /// </summary>
        public frmWaitingList(int orderBatchID)
        {
            WaitingListPageViewModel vm = new WaitingListPageViewModel(this, orderBatchID == 0 ? (int?)null : orderBatchID);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
