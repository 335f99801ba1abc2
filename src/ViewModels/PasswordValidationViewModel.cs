/*
 * Confirms the current user's password against the auth API from a small dialog, and records
 * success in passwordValidated for the caller to read once the dialog closes. The SecureString is
 * turned into plain text only for the request. On success the flag is set before the window
 * closes; on failure the dialog stays open for another try.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.ViewModels.Common;
using Notification.Wpf;
using SpecialOrders_Calnetec.Models.Enums;
using System.Runtime.CompilerServices;
using System.Security;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class PasswordValidationViewModel : ViewModelBase
    {
        bool _passwordValidated;
        /// <summary>
        /// Starts false and is set true only on a verified password.
        /// </summary>
        public bool passwordValidated
        {
            get
            {
                return _passwordValidated;
            }

            set
            {
                _passwordValidated = value;
                RaisePropertyChanged("passwordValidated");
            }
        }

        Window currentWindow;

        public PasswordValidationViewModel(Window curWindow)
        {
            currentWindow = curWindow;
            ConfirmCommand = new RelayCommand(confirmPassword);
            CancelCommand = new RelayCommand(closeWindow);
        }

        public ICommand ConfirmCommand { get; }
        public ICommand CancelCommand { get; }

        private void confirmPassword()
        {
            // The password travels as the last argument; the login, content and pharmacy-code
            // arguments are empty.
            string Response = Utility.callCalnetecAPI(
                   RestSharp.Method.Get, //method:
                   APICalls.Auth.ConfirmPassword, //api request:
                   "", //emailLogin
                   "", //content
                   "", //pharmacyCode
                   true, //isOldPass
                   true, //handleError
                   Utility.SecureStringToPlainText(SecurePassword) //informationOne
                   );

            // Only the Result flag of the parsed reply is read.
            var data = JsonConvert.DeserializeObject<calnetecResponse>(Response);

            if (data.Result)
            {
                ServiceManager.ShowNotification("Password verified", NotificationType.Information, "", NotificationLayout.Default);

                // Set before closing, so a caller that checks it after the dialog returns sees
                // true.
                passwordValidated = true;
                closeWindow();
            }
            else
            {
                ServiceManager.ShowNotification("Password verification failed", NotificationType.Warning, "", NotificationLayout.Default);
            }

        }

        private void closeWindow()
        {
            currentWindow.Close();
        }

        public SecureString SecurePassword { get; set; }
    }
}
