/*
 * Lets the user pick a waiting list to move an order to. After the dialog closes, the caller reads
 * OrderBatchID, which is null unless Confirm was pressed with a list selected. Add opens the
 * waiting-list editor, reloads the shared lists and rebinds the combo.
 */
using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmWaitingListSelection.xaml
	/// </summary>
	public partial class frmWaitingListSelection : Window
    {
        /// <summary>
        /// Stays null unless Confirm succeeds; closing the window any other way leaves it null.
        /// </summary>
        private int? orderBatchID = null;
        public int? OrderBatchID { get { return orderBatchID; } }
		public frmWaitingListSelection()
		{
			this.InitializeComponent();
            cmbOrderList.ItemsSource = CalnetecMasterSettings.orderLists;
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Clearing it here means Close always reports no choice.
            orderBatchID = null;
            this.Close();
        }

        private void btnConfirm_Click(object sender, RoutedEventArgs e)
        {
            if (cmbOrderList.SelectedItem == null)
            {
                msgBox.Show(this, "Please select a waiting list to move this order to", MessageBoxButton.OK);
                return;
            }
            var waitingList = (WaitingList) cmbOrderList.SelectedItem;
            orderBatchID = waitingList.orderBatchID;
			this.Close();
        }

        private void btnAdd_Click(object sender, RoutedEventArgs e)
        {
            // The editor is modal, so the refresh below runs only after it closes.
            frmWaitingList frm = new frmWaitingList(0);
            frm.ShowDialog();
            Utility.RefreshWaitingListData();
            // The combo is bound again so it shows the reloaded lists, including any just added.
            cmbOrderList.ItemsSource = CalnetecMasterSettings.orderLists;
        }
    }
}
