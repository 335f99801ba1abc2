using System.Windows;

namespace SpecialOrders_Calnetec.Views.Common
{
    /// <summary>
    /// Interaction logic for LoginLoading.xaml
    /// </summary>
    public partial class LoginLoading : Window
    {
        /// <summary>
        /// Window shown while login is loading.
        /// </summary>
        public LoginLoading()
        {
            InitializeComponent();
        }
    }
}
