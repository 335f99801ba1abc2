/*
 * Runs a two-step password reset. SendCode checks the email, asks the registration API to email a
 * reset code, and on success enables the password fields. Submit then sends the email, the code
 * and the new password to the token-validation call. Both API calls block on .Result, so the UI
 * waits for each reply. passAccept gates Submit, but this class only reads it.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Security;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class ResetPasswordViewModel : ViewModelBase
    {
        bool _IsEnabled_Passwords;
        public bool passSyntaxAccept;
        /// <summary>
        /// This public field is read only by Submit and never assigned in this class.
        /// </summary>
        public bool passAccept;

        SecureString _SecurePassword;
        string _email, _EmailCode;

        Window currentWindow;

        public ResetPasswordViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            SendCodeCommand = new RelayCommand(SendCode);
            CloseCommand = new RelayCommand(CloseWindow);
            SubmitCommand = new RelayCommand(Submit);
        }

        private void Submit()
        {
            // Gate example: code "12345" fails on length 5. A null code fails because the ?.
            // comparison yields null, which is not 6. Only the length is checked, not whether the
            // characters are digits.
            if (passAccept && !string.IsNullOrEmpty(email) && EmailCode?.Length == 6)
            {
                PasswordUpdate RequestV2 = new PasswordUpdate()
                {
                    email = this.email,
                    token = EmailCode
                };

                // The new password is converted to plain text only as the last argument of this
                // call.
                var response = CylaNexAPI.callPHAPI2(
                    RestSharp.Method.Post, //method:
                    APICalls.Register.TokenValidate, //api request:
                    "", //emailLogin
                    RequestV2, //request
                    "", //pharmacyCode
                    Utility.SecureStringToPlainText(this.SecurePassword) //informationOne
                ).Result;

                // On failure the window stays open so the user can retry.
                if (response == false)
                {
                    msgBox.Show(currentWindow, "Error Resetting Password", MessageBoxButton.OK, false);
                    return;
                }

                msgBox.Show(currentWindow, "Your password has been updated. Please log in again with your Username and new password.", MessageBoxButton.OK, false);
                CloseWindow();
                return;
            }

            // Reached whenever the gate above fails; nothing is sent.
            msgBox.Show(currentWindow, "Please check you have your email, password, confirmation password and code (6 digits) supplied then try again.", MessageBoxButton.OK, false);
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void SendCode()
        {
            // The empty check runs before the format check, so each case gets its own message.
            if (string.IsNullOrEmpty(email))
            {
                msgBox.Show(currentWindow, "Please enter a valid email before proceeding", MessageBoxButton.OK, false);
                return;
            }

            if (!Utility.IsValidEmail(email))
            {
                msgBox.Show(currentWindow, "You have not entered an email address in the correct format.", MessageBoxButton.OK, false);
                return;
            }

            EmailCodeRequest Request = new EmailCodeRequest()
            {
                email = email,
            };

            var response = CylaNexAPI.callPHAPI(
               RestSharp.Method.Post, //method:
               APICalls.Register.PasswordReset, //api request:
               "", //login
               Request, //request
               "", //pharmacyCode
               "", //additionalPath
               false //isOldPass
                   ).Result;

            // On a failed send the message neither confirms nor denies the address, and the
            // password fields stay disabled.
            if (response != true)
            {
                msgBox.Show(currentWindow, "If this email address is correct, a code will have been sent to you.", MessageBoxButton.OK, false);
                return;
            }

            msgBox.Show(currentWindow, "Reset Code has been sent to your email address" + Environment.NewLine + "Create a new password below, then input the reset code to confirm your change.", MessageBoxButton.OK, false);

            // The password fields are enabled only after a successful send.
            IsEnabled_Passwords = true;
        }

        public bool IsEnabled_Passwords
        {
            get { return _IsEnabled_Passwords; }
            set
            {
                _IsEnabled_Passwords = value;
                RaisePropertyChanged("IsEnabled_Passwords");
            }
        }

        public SecureString SecurePassword
        {
            get { return _SecurePassword; }
            set
            {
                _SecurePassword = value;
                RaisePropertyChanged("SecurePassword");
                // IsPasswordEntered is also notified, so bindings on it refresh whenever the
                // password changes.
                RaisePropertyChanged("IsPasswordEntered");
            }
        }

        public string email
        {
            get { return _email; }
            set
            {
                _email = value;
                RaisePropertyChanged("email");
            }
        }

        public string EmailCode
        {
            get { return _EmailCode; }
            set
            {
                _EmailCode = value;
                RaisePropertyChanged("EmailCode");
            }
        }

        public ICommand SubmitCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand SendCodeCommand { get; }


    }
}
