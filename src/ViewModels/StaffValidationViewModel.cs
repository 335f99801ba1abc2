/*
 * Asks for a staff login code in a small dialog. Confirm validates the code and closes the window
 * only when a staff member comes back, leaving it in CurrentStaff for whoever opened the dialog.
 * Cancel closes the window with CurrentStaff still null.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class StaffValidationViewModel : ViewModelBase
    {
        private Staff _currentStaff;
        public Window currentWindow;
        public StaffValidationViewModel(Window _currentWindow) //Constructor
        {
            currentWindow = _currentWindow;
            ConfirmButtonCommand = new RelayCommand(ConfirmButton);
            CancelButtonCommand = new RelayCommand(CancelButton);
        }
        #region getters and setters
        /// <summary>
        /// Raises no change notification; it is meant to be read by the caller after the window has
        /// closed.
        /// </summary>
        public Staff CurrentStaff
        {
            get
            {
                return _currentStaff;
            }
            set
            {
                _currentStaff = value;
            }
        }

        private string _logIn;
        public string LogIn
        {
            get
            {
                return _logIn;
            }
            set
            {
                if (_logIn != value)
                {
                    _logIn = value;
                    RaisePropertyChanged(nameof(LogIn));
                }
            }
        }
        #endregion
        #region commands
        public ICommand ConfirmButtonCommand { get; }
        public ICommand CancelButtonCommand { get; }
        #endregion
        private void ConfirmButton()
        {
            // A null result keeps the window open so another code can be tried, and CurrentStaff
            // stays null.
            CurrentStaff = Utility.ValidateStaffCode(LogIn);
            if(CurrentStaff == null) { return; }
            currentWindow.Close();
        }
        private void CancelButton()
        {
            currentWindow.Close();
        }
        
    }
}
