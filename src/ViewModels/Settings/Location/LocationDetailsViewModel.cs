/*
 * Backs a form that creates or edits one location, with locationID 0 meaning a new location. For a
 * new location it builds a fresh LocationViewModel; otherwise it loads the location from the API.
 * SaveAndClose validates, then inserts or updates, notifies the user and closes. Deactivate flips
 * the active flag after a confirmation and saves it, but refuses to deactivate the profile's
 * default location. The button text, style and visibility are derived from locationID and the
 * active flag.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Linq;
using System.Windows;
using models = SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels.Settings.Location
{
    public class LocationDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only in the constructor and used as the new-or-existing switch, so it stays 0 even
        /// after a successful insert.
        /// </summary>
        private int locationID;
        private LocationViewModel _locationViewModel;
        public Window currentWindow;
        public LocationDetailsViewModel(int _locationID, Window _currentWindow)
        {
            currentWindow = _currentWindow; 
            locationID = _locationID;

            // Runs before the commands are created, so LocationViewModel is set before any bound
            // property reads through it.
            Initialise();

            SaveAndCloseCommand = new RelayCommand(SaveAndClose);
            DeactivateCommand = new RelayCommand(Deactivate); 
            CancelCommand = new RelayCommand(Cancel);
        }

        private void Initialise()
        {
            if (locationID == 0)
            {
                // New locations go to the end of the list order, one past the highest active
                // order; with no active locations the order is 1.
                LocationViewModel = new LocationViewModel { locationOrder = models.CalnetecMasterSettings.activeLocations.Select(p => p.locationOrder).DefaultIfEmpty().Max() + 1 };
            }
            else
            {
                LoadLocationData();
            }
        }

        private void LoadLocationData()
        {
            // Fetches the location by its ID, passed as a string argument to the Get endpoint.
            var locationQuery = CalnetecApi.Select<models.SystemSettingsModels.Location>(Method.Get, APICalls.Location.Get, locationID.ToString());
            LocationViewModel = Automapper.Map<LocationViewModel>(locationQuery);
        }

        private void SaveAndClose()
        {
            if (CheckInputs())
            {
                if (locationID == 0)
                {
                    // Only the first item of the returned tuple, the success flag, is used.
                    if (CalnetecApi.Insert(APICalls.Location.Insert, LocationViewModel).Item1 == true)
                    {
                        ServiceManager.ShowNotification(LocationViewModel.locationName + " has been successfully added");
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to create Location", NotificationType.Warning);
                    }
                }
                else
                {
                    if (CalnetecApi.Update(APICalls.Location.Update, LocationViewModel) == true)
                    {
                        ServiceManager.ShowNotification(LocationViewModel.locationName + " has been successfully updated");
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to update Location", NotificationType.Warning);
                    }
                }

                // The window closes whether the insert or update succeeded or failed; only a
                // failed CheckInputs keeps it open.
                currentWindow.Close();
            }
        }

        private void Deactivate()
        {
            string displayText;
            if (LocationViewModel.active == true)
            {
                // The chemist profile's default location must stay active, so only deactivation
                // is blocked; reactivation is always allowed.
                if (IsDefaultLocation == true)
                {
                    ServiceManager.ShowNotification("You cannot deactivate this location. It is your Default Location.", NotificationType.Warning);
                    return; 
                }
                else
                {
                    displayText = "Are you sure you want to deactivate this location ?";
                }
            }
            else
            {
                displayText = "Are you sure you want to reactivate this location ?";
            }

            // The location is saved only on Yes.
            var msgResponse = msgBox.Show(currentWindow, displayText, MessageBoxButton.YesNo, false);
            if (msgResponse == MessageBoxResult.Yes)
            {
                if (LocationViewModel.active == true)
                {
                    // Flips the flag on the bound object before the save call, so the object holds
                    // the new state even when the save fails.
                    LocationViewModel.active = false;
                }
                else
                {
                    LocationViewModel.active = true;
                }

                if (CalnetecApi.Update(APICalls.Location.Update, LocationViewModel) == true)
                {
                    ServiceManager.ShowNotification(LocationViewModel.locationName + " has been successfully deactivated");
                }
                else
                {
                    ServiceManager.ShowNotification("Failed to update Location", NotificationType.Warning);
                }
            }

            // Also runs when the user answers No, so any answer closes the form.
            currentWindow.Close();
        }

        private bool CheckInputs()
        {
            if (string.IsNullOrEmpty(LocationViewModel.locationName))
            {
                ServiceManager.ShowNotification("Please fill in location details", NotificationType.Warning);
                return false;
            }

            // Checks the numeric list order through IsValidateText.
            if (IsValidateText == false)
            {
                ServiceManager.ShowNotification("Please fill in the list order using a valid number", NotificationType.Warning);
                return false;
            }


            return true;

        }

        private void Cancel()
        {
            currentWindow.Close();
        }

        public int LocationOrder
        {
            get
            {
                // Reads and writes go straight through to LocationViewModel.locationOrder.
                return LocationViewModel.locationOrder;
            }
            set
            {
                LocationViewModel.locationOrder = value;
                RaisePropertyChanged(nameof(LocationOrder));

                // The check runs on the int's ToString(), so 5 is checked as "5" and -3 as "-3".
                // The warning appears only for text that IsTextAllowed rejects under "numbers".
                if (IsValidateText == false)
                {
                    ServiceManager.ShowNotification("Invalid Order List Input", NotificationType.Warning);
                }
            }
        }

        public string FormattedLocationName
        {
            get
            {
                return LocationViewModel.locationName;
            }
            set
            {
                // The comparison is made against the raw input before title-casing. For example,
                // "main store" differs from a stored "Main Store", so it is converted and stored
                // back as "Main Store".
                if (LocationViewModel.locationName != value)
                {
                    value = value.ToTitleCase();
                    LocationViewModel.locationName = value;
                    RaisePropertyChanged(nameof(FormattedLocationName));
                }
            }
        }

        public LocationViewModel LocationViewModel
        {
            get
            {
                return _locationViewModel;
            }
            set
            {
                if (_locationViewModel != value)
                {
                    _locationViewModel = value;
                    RaisePropertyChanged(nameof(LocationViewModel));
                }
            }
        }
        private bool IsValidateText
        {
            get
            {
                // Reads through LocationOrder, so it always checks the value currently stored on
                // LocationViewModel.
                return Utility.IsTextAllowed(LocationOrder.ToString(), "numbers");
            }
        }
        public string DeactivateButtonText
        {
            get
            {
                if (LocationViewModel.active == false)
                {
                    return "Reactivate";
                }
                return "Deactivate";
            }
        }
        public Style DeactivateButtonStyle
        {
            get
            {
                // New or active locations get "btnNoSmall", and only an existing inactive location
                // gets "btnYesDark"; both are looked up in the application resources.
                if (locationID == 0 || LocationViewModel.active == true)
                {
                    return (Style)Application.Current.Resources["btnNoSmall"];
                }
                return (Style)Application.Current.Resources["btnYesDark"];
            }
        }
        public Visibility DeactivateButtonVisibility
        {
            get
            {
                // Hidden for new locations, since there is no saved location to deactivate.
                if (locationID == 0)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;

            }
        }
        /// <summary>
        /// True when this location is the profile's default location.
        /// </summary>
        public bool IsDefaultLocation
        {
            get
            {
                // Compared against locationDefault on the shared chemist profile each time this
                // property is read.
                if (LocationViewModel.locationID == models.CalnetecMasterSettings.chemistProfile.locationDefault)
                {
                    return true;
                }
                return false;
            }
        }
        public System.Windows.Input.ICommand SaveAndCloseCommand { get; }
        public System.Windows.Input.ICommand DeactivateCommand { get; }
        public System.Windows.Input.ICommand CancelCommand { get; }
    }
}
