/*
 * Drives the dialog that adds a staff member or edits an existing one. When a staffID is given,
 * that record is loaded and save is bound to updateStaff; with no staffID, a blank record is
 * created and save is bound to registerStaff. Both save paths run checkInputs, which checks the
 * phone, title-cases the name, asks the API whether the login is taken, and then requires a name
 * and a login. Updates, deactivation and reactivation all go through updateDatabase, whose
 * endpoint depends on whether the phone number is still masked.
 */
using System.Windows;
using System.Windows.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using CommunityToolkit.Mvvm.Input;
using RestSharp;
using SpecialOrders_Calnetec.ViewModels.Common;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class StaffDetailsViewModel : ViewModelBase
    {
        public Window currentWindow;

        bool _dupStaffID;
        StaffViewModel _currentStaff;

        public StaffDetailsViewModel(Window curWindow, int? staffID = null)
        {
            currentWindow = curWindow;
            if (staffID.HasValue)
            {
                currentStaff = loadData(staffID.Value);
                saveCommand = new RelayCommand(updateStaff);
            }
            else
            {
                currentStaff = new StaffViewModel();
                saveCommand = new RelayCommand(registerStaff);
            }

            
            closeWindowCommand = new RelayCommand(closeWindow);

            reactivateCommand = new RelayCommand(reactivate);
            deactivateCommand = new RelayCommand(deactivate);

            editCommand = new RelayCommand(Edit);
        }

        StaffViewModel loadData(int staffID)
        {
           // Fetches the single staff record by its ID and maps it into the bindable
           // StaffViewModel.
           return Automapper.Map<StaffViewModel>(CalnetecApi.Select<Staff>(Method.Get, APICalls.CalnetecStaff.Get, staffID.ToString(), null));
        }
        public ICommand closeWindowCommand { get; }
        public ICommand saveCommand { get; }
        public ICommand editCommand { get; }
        public ICommand reactivateCommand { get; }
        public ICommand deactivateCommand { get; }
        private void closeWindow()
        {
            currentWindow.Close();
        }

        /// <summary>
        /// Title-casing runs before the login check and stays on currentStaff even when a later
        /// check fails. ToTitleCase leaves words that are all capitals alone, so "ab cd" becomes
        /// "Ab Cd" but "AB" stays "AB".
        /// </summary>
        private bool checkInputs()
        {
            if(!checkPhoneNumber()) { return false; }
            else
            {

                System.Globalization.TextInfo myTI = new System.Globalization.CultureInfo("en-US", false).TextInfo;

                if (!string.IsNullOrEmpty(currentStaff.staffName))
                {
                    currentStaff.staffName = myTI.ToTitleCase(currentStaff.staffName);
                }
                // Sets dupStaffID only when a login is entered; otherwise the flag keeps its
                // previous value.
                checkStaffLogin();
                if (dupStaffID)
                {
                    ServiceManager.ShowNotification("That staff login has already been used",
                Notification.Wpf.NotificationType.Warning);
                    return false;
                }
                else
                {
                    if (string.IsNullOrEmpty(currentStaff.staffName) || string.IsNullOrEmpty(currentStaff.staffLogin))
                    {
                        ServiceManager.ShowNotification("Please fill in staff details",
                            Notification.Wpf.NotificationType.Warning);
                        return false;
                    }

                    return true;
                }
            }
        }

        private bool checkPhoneNumber()
        {
            // The number is checked only while it is editable. Null or empty passes, and anything
            // else must be exactly 10 characters, so a 9-character entry is rejected; spaces count
            // toward the length.
            if (currentStaff.isPhoneEditable && currentStaff.staffPhone != null && currentStaff.staffPhone.Length != 0 && currentStaff.staffPhone.Length != 10)
            {
                ServiceManager.ShowNotification("Incorrect Phone Number length",
                   Notification.Wpf.NotificationType.Warning);
                return false;

            }

            return true;
        }

        void checkStaffLogin()
        {
            if (!string.IsNullOrEmpty(currentStaff.staffLogin))
            {
                var _staffCheck = Automapper.Map<StaffCheck>(currentStaff);

                var _res = CalnetecApi.Select<Staff>(Method.Post, APICalls.CalnetecStaff.CheckLoginCode, "", _staffCheck);
                // The lookup returns a staff record; a null result or a staffID of 0 means no one
                // holds this login.
                if (_res == null || _res.staffID == 0) { dupStaffID = false; }
                else { dupStaffID = true; }
            }

        }
        /// <summary>
        /// The window closes whichever answer is given, and the inputs are not checked before the
        /// update.
        /// </summary>
        private void deactivate()
        {
            if(msgBox.Show(currentWindow, "Are you sure you want to deactivate this staff member?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
            {
                currentStaff.isActive = false;
                updateDatabase();
            }
            closeWindow();
        }

        private void reactivate()
        {
            if (msgBox.Show(currentWindow, "Are you sure you want to reactivate this staff member?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
            {
                currentStaff.isActive = true;
                updateDatabase();
            }
            closeWindow();
        }
        /// <summary>
        /// Maps the record to StaffUpdate and sends it to the endpoint from updateString. The
        /// outcome is only reported as a notification, so callers close the window either way.
        /// </summary>
        void updateDatabase()
        {
            StaffUpdate _update = Automapper.Map<StaffUpdate>(currentStaff);
            
            var _res = CalnetecApi.Update(updateString, _update);
            if (_res)
            {
                ServiceManager.ShowNotification($"{currentStaff.staffName } has been successfully updated",
                   Notification.Wpf.NotificationType.Information);

            }
            else
            {
                ServiceManager.ShowNotification("Staff failed to update",
                  Notification.Wpf.NotificationType.Warning);
            }

        }
        private void registerStaff()
        {
            // The window closes only when the insert reports success in Item1; on failure it stays
            // open with the entered details.
            if (checkInputs())
            {
                var _staff = Automapper.Map<StaffInsert>(currentStaff);

                var insertResult = CalnetecApi.Insert(APICalls.CalnetecStaff.Insert, _staff);
                if (insertResult.Item1)
                {
                    ServiceManager.ShowNotification($"{currentStaff.staffName } has been successfully added",
                        Notification.Wpf.NotificationType.Information);
                    closeWindow();
                }
                else
                {
                    ServiceManager.ShowNotification("Failed to add staff member",
                        Notification.Wpf.NotificationType.Warning);
                }
            }

        }

        private void Edit()
        {
            if(msgBox.Show(currentWindow, "Are you sure you want to delete the current number?", MessageBoxButton.YesNo, false, "") == MessageBoxResult.Yes)
            {
                // Assigning an empty editablePhone also clears securePhone and staffPhone on the
                // record, which makes the phone editable again.
                currentStaff.editablePhone = "";
            }
        }

        private void updateStaff()
        {
            if(checkInputs())
            {
                updateDatabase();
                closeWindow();
            }
        }

        string updateString
        {
            get
            { 
            // While securePhone is set, meaning the number is still masked, the update uses the
            // endpoint without a phone. Once the number is cleared or typed, the full update is
            // used.
            if (!currentStaff.isPhoneEditable)
            {
                return APICalls.CalnetecStaff.UpdateNoPhone;
            }
            else
            {
                return APICalls.CalnetecStaff.Update;
            }
            }
        }

        public bool dupStaffID
        {
            get { return _dupStaffID; }
            set
            {
                _dupStaffID = value;
                RaisePropertyChanged("dupStaffID");
                
            }
        }

        /// <summary>
        /// Edit shows only while the number is masked; deactivateVis and reactivateVis below are
        /// always opposite, following isActive.
        /// </summary>
        public Visibility editButtonVis
        {
            get
            {
                if (!currentStaff.isPhoneEditable) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }

        public Visibility deactivateVis
        {
            get
            {
                if (!currentStaff.isActive) { return Visibility.Collapsed; }
                else { return Visibility.Visible; }
            }
        }

        public Visibility reactivateVis
        {
            get
            {
                if (!currentStaff.isActive) { return Visibility.Visible; }
                else { return Visibility.Collapsed; }
            }
        }

        public StaffViewModel currentStaff { get => _currentStaff; set { _currentStaff = value; RaisePropertyChanged("currentStaff"); } }
    }
}
