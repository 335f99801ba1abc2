using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmPasswordValidation.xaml. Callers read passwordValidated from the
    /// DataContext, so it must stay the PasswordValidationViewModel.
    /// </summary>
    public partial class frmPasswordValidation : Window
    {
        public frmPasswordValidation()
        {
            PasswordValidationViewModel vm = new(this);
            DataContext = vm;
            InitializeComponent();
            // The box's empty password, so that Confirm with nothing typed is checked, not a null.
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
                ((PasswordValidationViewModel)DataContext).SecurePassword = ((PasswordBox)sender).SecurePassword;
            }
        }
    }
}
