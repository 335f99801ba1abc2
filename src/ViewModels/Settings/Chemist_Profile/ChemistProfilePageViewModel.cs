/*
 * Edits the chemist profile kept in CalnetecMasterSettings. The constructor maps the shared
 * profile into a ChemistProfileViewModel, which the view binds to both directly and through the
 * email and phone wrapper properties. Save checks the required fields, maps the data to
 * ChemistProfileDetails_Update, sends it with CalnetecApi.Update, and closes the window only on
 * success. The subscription button and the next-payment details switch on stripeSubStatus. The
 * remaining commands open a URL, the new-subscription and reset-password dialogs, or the stored
 * terms text.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Requests;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using models = SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels.Settings.Chemist_Profile
{
    public class ChemistProfilePageViewModel : ViewModelBase
    {
        private ChemistProfileViewModel _chemistProfileDate;
        private Window curWindow;

        public ChemistProfilePageViewModel(Window _curWindow)
        {
            curWindow = _curWindow;

            // Mapped once when the page opens, from the profile held in CalnetecMasterSettings.
            chemistProfileData = Classes.Automapper.Map<ChemistProfileViewModel>(models.CalnetecMasterSettings.chemistProfile);

            CancelCommand = new RelayCommand(CloseWindow);
            SaveCommand = new RelayCommand(Save);

            OpenURLCommand = new RelayCommand(OpenURL);
            NewSubCommand = new RelayCommand(NewSub);
            ShowTACCommand = new RelayCommand(ShowTAC);
            ResetPasswordCommand = new RelayCommand(ResetPassowrd);
        }

        public Visibility Vis_btnNewSub
        {
            get
            {
                // The new-subscription button appears only for a canceled subscription, and
                // NextPayDetails hides in exactly that case.
                if (chemistProfileData.stripeSubStatus == StripeSubStatus.canceled)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }
        public string SubStatus
        {
            get
            {
                // Shows the stripeStatus text, not the stripeSubStatus enum, in title case.
                return chemistProfileData.stripeStatus.ToTitleCase();
            }
        }
        public Visibility NextPayDetails
        {
            get
            {
                if (chemistProfileData.stripeSubStatus == StripeSubStatus.canceled)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public ChemistProfileViewModel chemistProfileData
        {
            get
            {
                return _chemistProfileDate;
            }
            set
            {
                _chemistProfileDate = value;
                RaisePropertyChanged(nameof(_chemistProfileDate));
            }
        }

        private void Save()
        {
            // When a check fails, the user gets the field-specific notification and then this
            // general message box, and the window stays open.
            if (!checkRequiredFields())
            {
                msgBox.Show(curWindow, "Please complete all fields");
            }
            else
            {
                ChemistProfileDetails_Update profileUpdateData = Classes.Automapper.Map<ChemistProfileDetails_Update>(chemistProfileData);

                // If the update fails, the window stays open so the user can retry.
                if (!CalnetecApi.Update(APICalls.AlneVan.ProfileSettings, profileUpdateData))
                {
                    msgBox.Show(curWindow, "Failed to update chemist Profile.");
                } 
                else
                {
                    ServiceManager.ShowNotification("Chemist Details have been successfully updated");
                    CloseWindow();
                }

            }
        }

        private bool checkRequiredFields()
        {
            // The checks run in a fixed order and stop at the first failure. The phone check goes
            // through checkPhone, which shows its own message box first, so an invalid phone
            // produces both a message box and a notification.
            if (!phoneAccept)
            {
                ServiceManager.ShowNotification("Phone Invalid", NotificationType.Warning);
                return false;
            }
            if (!emailAccept)
            {
                ServiceManager.ShowNotification("Email Invalid", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(chemistProfileData.chemistName))
            {
                ServiceManager.ShowNotification("Chemist name missing", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(chemistProfileData.address))
            {
                ServiceManager.ShowNotification("Address missing", NotificationType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(chemistProfileData.suburb))
            {
                ServiceManager.ShowNotification("Suburb missing", NotificationType.Warning);
                return false;
            }         
            if (string.IsNullOrEmpty(chemistProfileData.postcode))
            {
                ServiceManager.ShowNotification("Postcode missing", NotificationType.Warning);
                return false;
            }
            // State is checked only for null, unlike the text fields above it, which are also
            // checked for empty.
            if (chemistProfileData.state == null)
            {
                ServiceManager.ShowNotification("State missing", NotificationType.Warning);
                return false;
            }

            return true;
        }

        private void CloseWindow()
        {
            curWindow.Close();
        }

        private void txtphone_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            // Marking the event handled keeps the space from reaching the text box.
            if (e.Key == Key.Space)
            {
                e.Handled = true;
            }
        }

        public string email
        {
            get
            {
                return chemistProfileData.email;
            }
            set
            {
                // The value is stored before it is validated, so an invalid email is kept and the
                // user is only warned.
                chemistProfileData.email = value;
                RaisePropertyChanged(nameof(email));
                if (!emailAccept)
                {
                    msgBox.Show(curWindow, "Email Address invalid");
                }
            }
        }

        public string phone
        {
            get
            {
                return chemistProfileData.phone;
            }
            set
            {
                chemistProfileData.phone = value;
                RaisePropertyChanged(nameof(phone));
                // The result is ignored; the call is made only for the message box checkPhone
                // shows when the length is wrong.
                checkPhone(value);
            }
        }
        private bool emailAccept
        {
            get
            {
                // Recomputed from the current profile email on every read.
                return Utility.IsValidEmail(chemistProfileData.email);
            }
        }
        private bool phoneAccept
        {
            get
            {
                return checkPhone(chemistProfileData.phone);
            }
        }
        /// <summary>
        /// Accepts exactly 10 characters, e.g. a landline with area code; a null phone is refused.
        /// </summary>
        private bool checkPhone(string phone)
        {
            // For a null phone, phone?.Length gives null, which is not equal to 10, so it fails.
            // Spaces count toward the length: "0212345678" passes, while "02 1234 5678" has 12
            // characters and fails.
            if (phone?.Length != 10)
            {
                msgBox.Show(curWindow, "Please check your phone number" + System.Environment.NewLine + System.Environment.NewLine +
                    "Land lines should also include area code");
                return false;
            }
            return true;
        }
        private void OpenURL()
        {
            // Opens whatever URL stripe.getInitialStripeURL returns.
            Utility.openURL(stripe.getInitialStripeURL());
        }
        private void NewSub()
        {
            frmNewSub frm = new frmNewSub();
            frm.ShowDialog();
        }
        private void ResetPassowrd()
        {
            frmResetPassword frm = new frmResetPassword();
            frm.ShowDialog();
        }

        private void ShowTAC()
        {
            // Shows the terms text read from CalnetecLocalSettings.RegistryLevel.TAC.
            msgBox.Show(curWindow, CalnetecLocalSettings.RegistryLevel.TAC);
        }
        public List<string> States
        {
            get
            {
                // Options for the state picker, taken from AustralianStates.States.
                return AustralianStates.States;
            }
        }

        public ICommand CancelCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand OpenURLCommand { get; }
        public ICommand NewSubCommand { get; }
        public ICommand ShowTACCommand { get; }
        public ICommand ResetPasswordCommand { get; }

    }
}
