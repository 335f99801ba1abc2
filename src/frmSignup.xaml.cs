using System.Windows;
using System.Windows.Controls;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmSignup.xaml
    /// </summary>
    public partial class frmSignup : Window
    {
        SignupViewModel vm;

        public frmSignup()
        {
            vm = new SignupViewModel(this);
            DataContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Ten digits, as the pharmacy profile page asks (land lines with area code).
        /// </summary>
        private void txtPhone_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            vm.phoneAccept = box.Text.Length == 10 && Utility.IsTextAllowed(box.Text, "numbers");
            box.Background = vm.phoneAccept ? myBrushes.yes : myBrushes.no;
        }

        private void txtEmail_TextChanged(object sender, TextChangedEventArgs e)
        {
            TextBox box = (TextBox)sender;
            vm.emailAccept = Utility.IsValidEmail(box.Text);
            box.Background = vm.emailAccept ? myBrushes.yes : myBrushes.no;
        }

        /// <summary>
        /// PasswordBox exposes no bindable password, so the SecurePassword is pushed into the view
        /// model on every change, and the password rules are checked on it.
        /// </summary>
        private void txtpass1_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.SecurePassword = txtpass1.SecurePassword;
            vm.passSyntaxAccept = Utility.IsValidPasswordRequirements(txtpass1.Password);
            txtpass1.Background = vm.passSyntaxAccept ? myBrushes.yes : myBrushes.no;
            checkPasswordsMatch();
        }

        private void txtpass2_PasswordChanged(object sender, RoutedEventArgs e)
        {
            vm.TestPassword = txtpass2.SecurePassword;
            checkPasswordsMatch();
        }

        /// <summary>
        /// passAccept holds whether the confirmation box matches the password.
        /// </summary>
        private void checkPasswordsMatch()
        {
            vm.passAccept = !string.IsNullOrEmpty(txtpass2.Password) && txtpass1.Password == txtpass2.Password;
            txtpass2.Background = vm.passAccept ? myBrushes.yes : myBrushes.no;
        }
    }
}
