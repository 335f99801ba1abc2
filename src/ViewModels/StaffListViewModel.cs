/*
 * Lists staff members from the API, showing active ones only unless showInactive is set, and opens
 * the staff details dialog for adding or editing. Each change to showInactive reloads the list.
 * Each closed dialog resets the list to active only and reloads it, so edits show at once.
 */
using CommunityToolkit.Mvvm.Input;
using System.Collections.Generic;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models.Enums;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class StaffListViewModel : ViewModelBase
    {

        bool _showInactive;
        public Window currentWindow;
        private List<StaffViewModel> _filteredStaffList;
        private List<StaffViewModel> _staffList;
        public StaffListViewModel(Window _curWindow)
        {
            currentWindow = _curWindow;
            LoadStaffData();
            AddStaffCommand = new RelayCommand(AddStaff);
            HelpCommand = new RelayCommand(Help);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            openStaffCommand = new RelayCommand<StaffViewModel>(openStaffDetails);
        }

        void LoadStaffData()
        {
            bool activeOnly;
            // activeOnly is sent to the API as the text "True" or "False" produced by
            // bool.ToString.
            if (showInactive)
            {
                activeOnly = false;
            }
            else
            {
                activeOnly = true;
            }


            var _staff = CalnetecApi.Select<List<Staff>>(RestSharp.Method.Get, APICalls.CalnetecStaff.GetList,
                    activeOnly.ToString(), null);

            filteredStaffList = Automapper.Map<List<StaffViewModel>>(_staff);
            // The shared staffData is refreshed only by an active-only load, so listing inactive
            // staff here does not replace it.
            if (!showInactive) { CalnetecMasterSettings.staffData = _staff; }
        }
        public ICommand AddStaffCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand openStaffCommand { get; }

        public bool showInactive
        {
            get { return _showInactive; }
            set
            {
                _showInactive = value;
                RaisePropertyChanged("showInactive");
                LoadStaffData();
            }
        }

        void openStaffDetails(StaffViewModel selectedStaff)
        {
            frmUser _fUser = new frmUser(selectedStaff.staffID);
            // ShowDialog blocks until the dialog closes. Setting showInactive then reloads through
            // its setter, which has no equality check, and the call after it loads once more, so
            // each dialog is followed by two requests.
            _fUser.ShowDialog();
            showInactive = false;
            LoadStaffData();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }
        void AddStaff()
        {
            frmUser _fUser = new frmUser(null);
            _fUser.ShowDialog();
            showInactive = false;
            LoadStaffData();
        }

        private void Help()
        {
            Utility.openURL("https://www.pharmacy-referrals.example/referral");
        }
        public List<StaffViewModel> filteredStaffList
        {
            get => _filteredStaffList;
            set
            {
                // Each load maps into a new list, so this reference check passes and the view is
                // notified every time.
                if (_filteredStaffList != value)
                {
                    _filteredStaffList = value;
                    RaisePropertyChanged("filteredStaffList");
                }
            }
        }

        public List<StaffViewModel> staffList
        {
            get => _staffList;
            set
            {
                if (_staffList != value)
                {
                    _staffList = value;
                    RaisePropertyChanged("staffList");
                }
            }
        }

        

    }
}
