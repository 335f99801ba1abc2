/*
 * Collects a new password in two password boxes and checks it as focus leaves each box. Leaving
 * the first box tests the password rules and records passSyntaxAccept. Leaving the second box
 * compares the two entries and sets passAccept, so it relies on the first check having already
 * run.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RestSharp;
using Newtonsoft.Json;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmResetPassword.xaml
    /// </summary>
    public partial class frmResetPassword : Window
    {
        public frmResetPassword()
        {
            ResetPasswordViewModel vm = new(this);
            DataContext = vm;
            InitializeComponent();
        }

        private void txtpass2_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // An empty second box leaves passAccept and both colours as they were.
            if (String.IsNullOrEmpty(txtpass2.Password))
                return;

            if (txtpass1.Password != txtpass2.Password)
            {
                txtpass2.Background = myBrushes.no;
                msgBox.Show(this, "Your Passwords do not match, please check again", MessageBoxButton.OK);
                txtpass2.Password = "";
                ((ResetPasswordViewModel)DataContext).passAccept = false;
                return;
            }
            else
            {
                // If the passwords match but the rules check failed, passAccept is not reset and
                // keeps its earlier value.
                if (((ResetPasswordViewModel)DataContext).passSyntaxAccept == true)
                {
                    ((ResetPasswordViewModel)DataContext).passAccept = true;
                    txtpass2.Background = myBrushes.yes;
                }
            }
        }

        private void txtpass1_PreviewLostKeyboardFocus(object sender, RoutedEventArgs e)
        {
            if (Utility.IsValidPasswordRequirements(txtpass1.Password))
            {
                ((ResetPasswordViewModel)DataContext).passSyntaxAccept = true;
                txtpass1.Background = myBrushes.yes;
            }
            else
            {
                ((ResetPasswordViewModel)DataContext).passSyntaxAccept = false;
                txtpass1.Background = myBrushes.no;
                return;
            }
        }

        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            // The call is late-bound through dynamic, so the view model must expose a
            // SecurePassword property or the assignment throws at run time.
            if(DataContext != null)
            {
                ((dynamic)DataContext).SecurePassword = ((PasswordBox)sender).SecurePassword;
            }
        }
    }
}
