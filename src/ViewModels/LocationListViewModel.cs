/*
 * Lists locations fetched from the API and lets the user switch between active and inactive ones,
 * add a location or open one for editing. loadData replaces the full list with mapped view models
 * and then rebuilds the filtered list that the view shows. Changing ShowActive rebuilds the
 * filtered list from the list already held, without calling the API again. Both add and edit open
 * a modal location form and reload everything once it closes, so changes saved there appear in the
 * list.
 */
using AutoMapper;
using Notification.Wpf;
using RestSharp;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.SystemSettingsModels;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class LocationListViewModel : ViewModelBase
    {
        public Window currentWindow;
        private bool _showActive;
        public bool ShowActive
        {
            get
            {
                return _showActive;
            }
            set
            {
                _showActive = value;
                RaisePropertyChanged(nameof(ShowActive));
                // filterData reads location, which loadData fills in the constructor. Each toggle
                // refilters the list already in memory.
                filterData();
            }
        }

        public ICommand AddLocationCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand openLocationDetailsCommand { get; }
        /// <summary>
        /// The window is kept so that CloseWindow can close it later. Data is loaded before the
        /// commands are created.
        /// </summary>
        public LocationListViewModel(Window _curWindow)
        {
            currentWindow = _curWindow;
            loadData();
            AddLocationCommand = new RelayCommand(AddLocation);
            HelpCommand = new RelayCommand(Help);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            openLocationDetailsCommand = new RelayCommand<LocationViewModel>(openLocationDetails);
        }
        private void loadData()
        {
            List<Location> location = CalnetecApi.Select<List<Models.SystemSettingsModels.Location>>(Method.Get, APICalls.Location.GetList);
            this.location = Classes.Automapper.Map<List<LocationViewModel>>(location);
            filterData();
        }
        private void filterData()
        {
            // When ShowActive is true, the filtered list keeps the locations whose active flag is
            // false; when it is false, only the active ones are kept. Each call builds a new list,
            // so the reference check in the filteredLocation setter passes and the view refreshes.
            if (ShowActive)
            {
                filteredLocation = location.Where(cat => cat.active.Equals(false)).ToList();
            }
            else
            {
                filteredLocation = location.Where(cat => cat.active.Equals(true)).ToList();
            }
        }

        private void openLocationDetails(LocationViewModel selectedLocation)
        {
            // The form is modal, so loadData runs only after the user closes it.
            frmLocation frm = new frmLocation(selectedLocation.locationID);
            frm.ShowDialog();
            loadData();
        }



        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void AddLocation()
        {
            frmLocation frm = new frmLocation(0); //ID doesn't exist
            frm.ShowDialog();
            loadData();
        }

        private void Help()
        {
            Utility.openURL("https://www.help.example/options");
        }

        private List<LocationViewModel> _location { get; set; }
        public List<LocationViewModel> location
        {
            get
            {
                return _location;
            }
            set
            {
                // Lists are compared by reference, so assigning a new list with the same contents
                // still raises the notification.
                if (_location != value)
                {
                    _location = value;
                    RaisePropertyChanged(nameof(location));
                }
            }
        }

        private List<LocationViewModel> _filteredLocation { get; set; }
        public List<LocationViewModel> filteredLocation
        {
            get
            {
                return _filteredLocation;
            }
            set
            {
                if (_filteredLocation != value)
                {
                    _filteredLocation = value;
                    RaisePropertyChanged(nameof(filteredLocation));
                }
            }
        }
    }
}
