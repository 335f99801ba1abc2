using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for login.xaml
    /// </summary>
    public partial class login : Window
    {
        /// <summary>
        /// The view model may already start the boot (auto login) from its constructor, so it is
        /// built before InitializeComponent, as in the other windows.
        /// </summary>
        public login()
        {
            LoginViewModel vm = new(this);
            DataContext = vm;
            InitializeComponent();
            // The box's empty password, so that Log In with nothing typed gets the prompt, not a null.
            vm.SecurePassword = txtPassword.SecurePassword;
        }

        /// <summary>
        /// PasswordBox exposes no bindable password, so the SecurePassword is pushed into the view
        /// model on every change.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext != null)
            {
                ((LoginViewModel)DataContext).SecurePassword = ((PasswordBox)sender).SecurePassword;
            }
        }
    }
}
