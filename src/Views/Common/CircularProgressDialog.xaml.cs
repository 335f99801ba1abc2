using System.Windows;

namespace SpecialOrders_Calnetec.Views.Common
{
    /// <summary>
    /// Interaction logic for CircularProgressDialog.xaml
    /// </summary>
    public partial class CircularProgressDialog : Window
    {
        /// <summary>
        /// Indeterminate progress window with a cancel button.
        /// </summary>
        public CircularProgressDialog()
        {
            InitializeComponent();
        }
    }
}
