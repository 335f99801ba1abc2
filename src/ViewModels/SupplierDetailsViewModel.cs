/*
 * Backs the add/edit supplier dialog. A nonzero supplier ID loads that supplier from the API and
 * maps it into a SupplierViewModel, while zero starts a new record prefilled with the passed name.
 * The full supplier list is fetched first so IsDuplicate can check names against it. Saving
 * validates the name, duplicates and list order, then inserts or updates through the API and
 * closes the window. Deactivate toggles IsActive after confirmation and refuses to deactivate a
 * default supplier.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class SupplierDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only when the ID is zero; it makes IsDuplicate compare against every supplier
        /// instead of excluding the same ID.
        /// </summary>
        private bool _isNewRecord;
        private int supplierID;
        private SupplierViewModel _supplierViewModel;
        public Window currentWindow;
        /// <summary>
        /// Used only to prefill a new record.
        /// </summary>
        private string supplierName;
        // list of suppliers for duplicates
        public List<Models.Supplier> SuppliersList;


        public SupplierDetailsViewModel(int _supplierID, Window _currentWindow, string _supplierName = "")
        {
            currentWindow = _currentWindow;
            supplierID = _supplierID;
            supplierName = _supplierName;

            // Initialise runs before the commands are created and makes its API calls
            // synchronously in the constructor.
            Initialise();

            SaveAndCloseCommand = new RelayCommand(SaveAndClose);
            DeactivateCommand = new RelayCommand(Deactivate);
            CancelCommand = new RelayCommand(Cancel);
        }

        private void Initialise()
        {
            LoadSupplierListData();
            
            // Zero means a new supplier; any other value is fetched by ID.
            if(supplierID != 0)
            {
                LoadSupplierData();
            }
            else
            {
                _isNewRecord = true;
                SupplierViewModel = new SupplierViewModel
                {
                    SupplierName = supplierName
                };
                
            }
        }

        private void LoadSupplierListData()
        {
            // Loaded for every dialog, new or existing, because IsDuplicate reads it in both
            // cases.
            SuppliersList = CalnetecApi.Select<List<Models.Supplier>>(RestSharp.Method.Get, APICalls.Supplier.GetList);
        }

        // Load Supplier details 
        private void LoadSupplierData()
        {
            var supplierSelected = CalnetecApi.Select<Models.Supplier>(RestSharp.Method.Get, APICalls.Supplier.Get, supplierID.ToString());
            SupplierViewModel = Classes.Automapper.Map<SupplierViewModel>(supplierSelected);
        }

        private void SaveAndClose()
        {
            if (CheckInputs())
            {
                // Chosen by the ID passed in, the same test that set _isNewRecord.
                if(supplierID == 0)
                {
                    InsertAPI();
                }
                else
                {
                    UpdateAPI();
                }

                // Closes after the API call whatever its result; the outcome was already reported
                // by notification.
                currentWindow.Close();
            }
        }

        private void UpdateAPI()
        {
            var supplierUpdate = Classes.Automapper.Map<Models.SupplierUpdate>(SupplierViewModel);
            var res = CalnetecApi.Update(APICalls.Supplier.Update, supplierUpdate);

            if (res)
            {
                ServiceManager.ShowNotification(SupplierViewModel.SupplierName + " has been successfully updated", Notification.Wpf.NotificationType.Information, "", Models.Enums.NotificationLayout.Default);
            }
            else
            {
                ServiceManager.ShowNotification("Failed to update Supplier", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
            }
        }

        private void InsertAPI()
        {
            var supplierInsert = Classes.Automapper.Map<Models.SupplierInsert>(SupplierViewModel);
            // The insert goes through the same Update call, pointed at the insert endpoint.
            var res = CalnetecApi.Update(APICalls.Supplier.Insert, supplierInsert);

            if (res)
            {
                ServiceManager.ShowNotification(SupplierViewModel.SupplierName + " has been successfully added", Notification.Wpf.NotificationType.Information, "", Models.Enums.NotificationLayout.Default);
            }
            else
            {
                ServiceManager.ShowNotification("Failed to create Supplier", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
            }
        }

        private void Deactivate()
        {
            string message = "";
            // Deactivating an active supplier is guarded; reactivating an inactive one is always
            // offered.
            if (SupplierViewModel.IsActive)
            {
                if (IsDefaultSupplier)
                {
                    ServiceManager.ShowNotification("You cannot deactivate this supplier. It is your Default Supplier.", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                    return;
                }
                
                message = "Are you sure you want to deactivate this supplier ?";
            }
            else
            {
                message = "Are you sure you want to reactivate this supplier ?";
            }

            // Answering No saves nothing, but the window still closes below.
            if(msgBox.Show(currentWindow, message, MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                if (SupplierViewModel.IsActive)
                {
                    SupplierViewModel.IsActive = false;
                }
                else
                {
                    SupplierViewModel.IsActive = true;
                }

                var supplierUpdate = Classes.Automapper.Map<Models.SupplierUpdate>(SupplierViewModel);
                // The result is not checked and no notification is shown for this save.
                CalnetecApi.Update(APICalls.Supplier.Update, supplierUpdate);
            }
            
            currentWindow.Close();
        }

        // Check inputs for errors
        private bool CheckInputs()
        {
            // Checks run in order: name, duplicate, then list order. The first failure shows its
            // warning and stops the save.
            if (string.IsNullOrEmpty(SupplierViewModel.SupplierName))
            {
                ServiceManager.ShowNotification("Please fill in supplier details", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                return false;
            }

            if (IsDuplicate)
            {
                ServiceManager.ShowNotification("Supplier name already exists", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                return false;
            }
            if (!IsValidateText)
            {
                ServiceManager.ShowNotification("Please fill in the list order using a valid number", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                return false;
            }

            return true;
        }

        private void Cancel()
        {
            currentWindow.Close();
        }

        #region Properties

        // Supplier List Order
        public int? SupplierOrder
        {
            get
            {
                return SupplierViewModel.SupplierOrder;
            }
            set
            {
                // The new value is stored either way, then checked.
                SupplierViewModel.SupplierOrder = value;
                RaisePropertyChanged("SupplierOrder");

                // Only warns; the invalid value stays stored, and CheckInputs blocks the save
                // later.
                if (!IsValidateText)
                {
                    ServiceManager.ShowNotification("Invalid Order List Input", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                }
            }
        }

        public string FormattedSupplierName
        {
            get
            {
                return SupplierViewModel.SupplierName;
            }
            set
            {
                // The compare uses the value as typed, before CapitalizeFirstLetter is applied to
                // it.
                if (SupplierViewModel.SupplierName != value)
                {
                    value = value.CapitalizeFirstLetter();

                    SupplierViewModel.SupplierName = value;
                    RaisePropertyChanged("FormattedSupplierName");

                    // Warns as the name is typed, but the name is still stored; CheckInputs blocks
                    // the save.
                    if (IsDuplicate)
                    {
                        ServiceManager.ShowNotification("Supplier name already exists", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                    }
                }
            }
        }

        // Look for duplicate Supplier Names
        public bool IsDuplicate
        {
            get
            {
                if (_isNewRecord)
                {
                    // A new record clashes with any existing supplier whose name matches ignoring
                    // case.
                    return SuppliersList.Any(supplier => string.Equals(supplier.supplierName.ToLower(), SupplierViewModel.SupplierName.ToLower(), StringComparison.OrdinalIgnoreCase));
                }

                // When editing, the supplier's own row is excluded by ID, so keeping its current
                // name is not a duplicate. "acme" against another supplier's "Acme" is a
                // duplicate.
                return SuppliersList.Any(supplier => string.Equals(supplier.supplierName, SupplierViewModel.SupplierName, StringComparison.OrdinalIgnoreCase)
                                                                         && supplier.supplierID != SupplierViewModel.SupplierID);
                
            }
        }

        public SupplierViewModel SupplierViewModel
        {
            get
            {
                return _supplierViewModel;
            }
            set
            {
                if (_supplierViewModel != value)
                {
                    _supplierViewModel = value;
                    RaisePropertyChanged("SupplierViewModel");
                }
            }
        }

        // Error check textbox
        private bool IsValidateText
        {
            get
            {
                // Checks the text of the nullable order, which is empty when no order is set,
                // against Utility.IsTextAllowed's "numbers" rule.
                return Utility.IsTextAllowed(SupplierOrder.ToString(), "numbers");
            }
        }

        public string DeactivateButtonText
        {
            get
            {
                if (!SupplierViewModel.IsActive)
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
                // New records and active suppliers get btnNoSmall; only an existing inactive
                // supplier gets btnYesDark.
                if(supplierID == 0 || SupplierViewModel.IsActive)
                {
                    return (Style)Application.Current.Resources["btnNoSmall"];
                }
                else
                {
                    return (Style)Application.Current.Resources["btnYesDark"];
                }
            }
        }

        public Visibility DeactivateButtonVisibility
        {
            get
            {
                // New records have nothing to deactivate, so the button is hidden.
                if(supplierID == 0)
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }

        public bool IsDefaultSupplier
        {
            get
            {
                // A supplier counts as default if its name exactly equals the profile's default
                // supplier or any active category's defaultSupplier. The comparison is
                // case-sensitive.
                if(SupplierViewModel.SupplierName == Models.CalnetecMasterSettings.chemistProfile.supplierDefault || 
                    Models.CalnetecMasterSettings.ActiveCategories.Any(q => q.defaultSupplier == SupplierViewModel.SupplierName))
                {
                    return true;
                }
                else
                {
                    return false;
                }
                
            }
        }

        #endregion Properties

        #region Commands
        public ICommand SaveAndCloseCommand { get; }
        public ICommand DeactivateCommand { get; }
        public ICommand CancelCommand { get; }
        #endregion Commands
    }
}
