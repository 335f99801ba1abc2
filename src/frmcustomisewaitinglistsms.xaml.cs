using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmCustomiseWaitingListSMS.xaml
    /// </summary>
    public partial class frmCustomiseWaitingListSMS : Window
    {
        /// <summary>
        /// The caller's waiting list view model is handed on so the template is edited for that
        /// list.
        /// </summary>
        public frmCustomiseWaitingListSMS(WaitingListViewModel WaitingList)
        {
            CustomiseWaitingListSMSViewModel vm = new(this, WaitingList);
            DataContext = vm;
            InitializeComponent();
        }

        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            // Had to do it this way because when the buttons are clicked the focus switches and cursor is lost
            Button btn = (Button)sender;
            // The button name minus its first three characters becomes the placeholder, so btnName
            // inserts "{Name} ".
            string _txt = "{" + btn.Name.Remove(0, 3) + "} ";
            
            int _pos = txtInput.SelectionStart;
            txtInput.Text = txtInput.Text.Insert(_pos, _txt);
            txtInput.Focus();
            // Refocusing then setting SelectionStart leaves the caret just after the inserted
            // placeholder.
            txtInput.SelectionStart = _pos + _txt.Length;
        }
    }
}
