/*
 * Verifies an email address with a six-character code that a remote API call checks. Send Code
 * asks the API to issue a code, and Verify submits the typed code and deserializes the JSON reply.
 * On success Verify sets the private flag and closes the window; callers read verified after the
 * window closes to learn the outcome.
 */
using DeviceId;
using Microsoft.Win32;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmValidateEmail.xaml
    /// </summary>
    public partial class frmValidateEmail : Window
    {
        private bool Verified = false;
        public frmValidateEmail()
        {
            InitializeComponent();
        }
        private void btnVerify_Click(object sender, RoutedEventArgs e)
        {
            // Only the length is checked here, so any six characters are sent; a five-character
            // entry, for example, shows the prompt without calling the API.
            if (txtCode.Text.Length == 6)
            {
                string code = txtCode.Text;
                string response = Utility.callCalnetecAPI(RestSharp.Method.Get, APICalls.Auth.EmailTokenValidate, code);
                calnetecResponse qResponse = JsonConvert.DeserializeObject<calnetecResponse>(response);
                if (qResponse.Result == true)
                {
                    msgBox.Show(this, "Email address verified.", MessageBoxButton.OK, false, "");
                    Verified = true;
                    Close();
                }
                else
                {
                    msgBox.Show(this, "Email address failed to validate, please try again with a new code", MessageBoxButton.OK, false, "");
                }

            }
            else
            {
                msgBox.Show(this, "Please check you have your code (6 digits) supplied then try again.", MessageBoxButton.OK, false, "");
            }
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            // Cancelling reports the address as not verified to the caller.
            Verified = false;
            Close();
        }

        /// <summary>
        /// Stays false unless a Verify call got a true Result, which also closes the window.
        /// </summary>
        public bool verified { get { return Verified; } }

        private void btnSendCode_Click(object sender, RoutedEventArgs e)
        {
            string response = Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.AlneVan.ResendToken);
            calnetecResponse qResponse = JsonConvert.DeserializeObject<calnetecResponse>(response);
            // No message is shown when the reply's Result is not true.
            if (qResponse.Result == true)
            {
                msgBox.Show(this, "Verification Code has been sent to your email address", MessageBoxButton.OK, false, "");
            }
        }
    }
}
