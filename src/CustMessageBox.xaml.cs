using System.Windows;
using SpecialOrders_Calnetec.ViewModels.MessageBox;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for CustMessageBox.xaml, the dialog behind msgBox.Show.
    /// </summary>
    public partial class CustMessageBox : Window
    {
        MessageBoxViewModel vm;

        /// <summary>
        /// A non-empty triplicateButton shows the right button with that text; it reports Cancel.
        /// </summary>
        public CustMessageBox(string message, MessageBoxButton btnType, bool isBugReport, string title, string triplicateButton)
        {
            vm = new MessageBoxViewModel(message, this, btnType, isBugReport, title, triplicateButton);
            DataContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// The button chosen; None when the window was closed without one.
        /// </summary>
        public MessageBoxResult Result { get { return vm.Result; } }
    }
}
