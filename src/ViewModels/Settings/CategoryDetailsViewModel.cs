/*
 * Backs the dialog that creates or edits one product category. A zero ID starts a blank
 * CategoryViewModel, and any other ID loads that category from the API and maps it into one.
 * Nearly every bound property reads or writes through that CategoryViewModel. Saving validates the
 * name and the optional email, maps the model back to a Category, then inserts or updates
 * depending on the ID before closing the window. Deactivate flips the active flag and posts the
 * change at once, but refuses to deactivate the profile's default categories. The email box stays
 * locked until a password dialog succeeds.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using Notification.Wpf;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using RestSharp;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Settings
{
    public class CategoryDetailsViewModel : ViewModelBase
    {
        /// <summary>
        /// Zero means a new category. This value decides insert versus update on save, whether data
        /// is loaded, and whether the deactivate button shows and how it is styled.
        /// </summary>
        private Int32 categoryID;
        /// <summary>
        /// The owning window. Save, Cancel and Deactivate close it, and it is the owner of the
        /// confirmation box.
        /// </summary>
        public Window currentWindow;

        #region Constructors

        public CategoryDetailsViewModel(Int32 _categoryID, Window _currentWindow)
        {
            currentWindow = _currentWindow;
            categoryID = _categoryID;
            // Runs before the commands are built, so CategoryViewModel is already set when the
            // constructor returns and any getter reads it.
            Initialise();

            CloseWindowCommand = new RelayCommand(SaveAndClose);
            DeactivateCommand = new RelayCommand(Deactivate);
            UnlockEmailSectionCommand = new RelayCommand(UnlockEmailSection);
            ClearLocationCommand = new RelayCommand(ClearLocation);
            ClearSupplierCommand = new RelayCommand(ClearSupplier);
            CancelCommand = new RelayCommand(Cancel);
        }

        private void Initialise()
        {
            // For example, ID 12 fetches category 12 from the API, while ID 0 gives an empty model
            // ready for insert.
            if (categoryID != 0)
            {
                LoadCategoryData(categoryID);
            }
            else
            {
                CategoryViewModel = new CategoryViewModel();
            }
        }
        #endregion

        #region Properties

        private CategoryViewModel _categoryViewModel;

        public ICommand CloseWindowCommand { get; }
        public ICommand DeactivateCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand UnlockEmailSectionCommand { get; }
        public ICommand ClearLocationCommand { get; }
        public ICommand ClearSupplierCommand { get; }

        private void LoadCategoryData(Int32 categoryID)
        {
            // The ID goes to the GET call in string form, so 12 is sent as "12".
            Models.Category category = CalnetecApi.Select<Models.Category>(Method.Get, APICalls.Category.Get, categoryID.ToString());
            CategoryViewModel = Automapper.Map<CategoryViewModel>(category);
        }
        private void ClearLocation()
        {
            // Location clears to null, but ClearSupplier clears the supplier to an empty string,
            // so the two fields use different "unset" values.
            CategoryViewModel.defaultLocation = null;
        }
        private void ClearSupplier()
        {
            CategoryViewModel.defaultSupplier = string.Empty;
        }


        /// <summary>
        /// Starts false, so the email box begins locked and the unlock button enabled.
        /// </summary>
        private bool _isPasswordValidated;
        private void UnlockEmailSection()
        {
            // A false result re-locks the section even if it was unlocked earlier.
            IsPasswordValidated = ValidatePassword();
        }
        public Boolean ValidatePassword()
        {
            frmPasswordValidation window = new frmPasswordValidation();
            // ShowDialog blocks until the password window closes, and only then is its DataContext
            // read, which must be a PasswordValidationViewModel for the cast to succeed.
            window.ShowDialog();
            PasswordValidationViewModel viewModel = (PasswordValidationViewModel)window.DataContext;
            bool pwReturn = viewModel.passwordValidated;
            if (pwReturn == false)
            {
                return false;
            }
            return true;
        }
        #endregion

        #region Methods
        public Boolean IsPasswordValidated
        {
            get { return _isPasswordValidated; }
            set
            {
                _isPasswordValidated = value;
                // Also raises the two enable flags, because their getters depend only on this
                // value and the bindings would otherwise keep their old state.
                RaisePropertyChanged("IsPasswordValidated");
                RaisePropertyChanged("IsEnabled_txtEmail");
                RaisePropertyChanged("IsEnabled_btnUnlockEmail");
            }
        }
        private void Deactivate()
        {
            string confirmMsg;
            // The default-category checks apply only when deactivating; reactivation goes straight
            // to the confirmation.
            if (CategoryViewModel.active)
            {
                if (IsDefaultCategory)
                {
                    // Returns without closing the window, so the user stays on the dialog after
                    // the warning.
                    ServiceManager.ShowNotification("This category cannot be deactivated as it is your default Request Category.", NotificationType.Warning);
                    return;
                }
                else if(IsSpeedScanDefaultCategory)
                {
                    ServiceManager.ShowNotification("This category cannot be deactivated as it is your default Speed Scan Category.", NotificationType.Warning);
                    return;
                }
                confirmMsg = "Are you sure you want to deactivate this category?";
            }
            else
            {
                confirmMsg = "Are you sure you want to reactivate this category?";
            }
            var result = msgBox.Show(currentWindow, confirmMsg, MessageBoxButton.YesNo, false);
            if (result == MessageBoxResult.Yes)
            {
                if (CategoryViewModel.active)
                {
                    CategoryViewModel.active = false;
                }
                else
                {
                    CategoryViewModel.active = true;
                }
                // Sends the whole mapped category, not just the flag, as indented JSON to the
                // Update endpoint.
                string data = JsonConvert.SerializeObject(Automapper.Map<Models.Category>(CategoryViewModel), Newtonsoft.Json.Formatting.Indented);
                Utility.callCalnetecAPI(Method.Post, APICalls.Category.Update, "", data, "", true, true);
            }

            // Runs whether the user answered Yes or No, so declining the confirmation also closes
            // the dialog.
            currentWindow.Close();
        }
        private void Cancel()
        {
            currentWindow.Close();
        }
        private void SaveAndClose()
        {
            // On failed validation the window stays open so the user can correct the input.
            if (CheckInputs())
            {
                Models.Category category = Automapper.Map<Models.Category>(CategoryViewModel);
                if (categoryID == 0)
                {
                    // Item1 of the tuple returned by Insert is taken as the success flag.
                    if (CalnetecApi.Insert(APICalls.Category.Insert, category).Item1)
                    {
                        ServiceManager.ShowNotification(CategoryViewModel.categoryName + " has been successfully added");
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to create Category", NotificationType.Warning);
                    }
                }
                else
                {
                    bool update = CalnetecApi.Update(APICalls.Category.Update, category);
                    if (update)
                    {
                        ServiceManager.ShowNotification(CategoryViewModel.categoryName + " has been successfully Updated");
                    }
                    else
                    {
                        ServiceManager.ShowNotification("Failed to update Category", NotificationType.Warning);
                    }
                }

                // Reached after both the success and the failure notification, so the window
                // closes either way once inputs pass.
                currentWindow.Close();
            }
        }
        private bool CheckInputs()
        {
            if (string.IsNullOrEmpty(CategoryViewModel.categoryName))
            {
                ServiceManager.ShowNotification("Please fill in category Name", NotificationType.Warning);
                return false;
            }
            // Email is optional: an empty value passes, and a non-empty one must pass
            // Utility.IsValidEmail.
            if (!IsEmailValid && !string.IsNullOrEmpty(EmailAddress))
            {
                ServiceManager.ShowNotification("Please add a correct email address OR delete email from the box", NotificationType.Warning);
                return false;
            }
            return true;
        }
        #endregion

        #region Properties
        public string EmailAddress
        {
            get { return CategoryViewModel.emailAddress; }
            set 
            { 
                CategoryViewModel.emailAddress = value;
                RaisePropertyChanged("EmailAddress");
                // Warns each time a non-empty invalid value is set, not only on save; CheckInputs
                // repeats the test before saving.
                if (!string.IsNullOrEmpty(value))
                {
                    if (!IsEmailValid)
                    {
                        ServiceManager.ShowNotification("Invalid Email", NotificationType.Warning);
                    }
                }
                
            }
        }
        public CategoryViewModel CategoryViewModel
        {
            get { return _categoryViewModel; }
            set
            {
                if (_categoryViewModel != value)
                {
                    _categoryViewModel = value;
                    RaisePropertyChanged("CategoryViewModel");
                }
            }
        }

        public String FormattedCategoryName
        {
            get
            {
                return CategoryViewModel.categoryName;
            }
            set
            {
                // The comparison uses the raw input before title-casing. The stored name is the
                // ToTitleCase result, and the change is raised only under FormattedCategoryName.
                if (CategoryViewModel.categoryName != value)
                {
                    value = value.ToTitleCase();
                    CategoryViewModel.categoryName = value;
                    RaisePropertyChanged("FormattedCategoryName");
                }
            }
        }

        private Boolean IsEmailValid
        {
            get
            {
                // Reads through EmailAddress, which is CategoryViewModel.emailAddress.
                return Utility.IsValidEmail(EmailAddress);
            }
        }
        private Boolean IsSpeedScanDefaultCategory { get { 
                // Matches the category's ID against the chemist profile's speedScanDefault;
                // IsDefaultCategory does the same against categoryDefault.
                if(CategoryViewModel.categoryID != CalnetecMasterSettings.chemistProfile.speedScanDefault)
                {
                    return false;
                }
                return true;
            } }

        private Boolean IsDefaultCategory
        {
            get
            {
                if (CategoryViewModel.categoryID != CalnetecMasterSettings.chemistProfile.categoryDefault)
                {
                    return false;
                }
                return true;
            }
        }

        public Boolean IsEnabled_CategoryName
        {
            get
            {
                // An exact, case-sensitive match on "Dispensary" locks the name field.
                if(CategoryViewModel.categoryName == "Dispensary")
                {
                    return false;
                }
                return true;
            }
        }
        public string DeactivateButtonText
        {
            get
            {
                // The label follows the current active flag: an inactive category offers
                // "Reactivate".
                if (!CategoryViewModel.active)
                {
                    return "Reactivate";
                }
                return "Deactivate";
            }
        }
        public List<Models.SystemSettingsModels.Location> LocationItems
        {
            get
            {
                // Both lists come straight from CalnetecMasterSettings rather than from a
                // per-dialog query.
                return CalnetecMasterSettings.activeLocations;
            }
        }
        public List<Supplier> SupplierItems
        {
            get
            {
                return CalnetecMasterSettings.activeSuppliers;
            }
        }
        public Visibility DeactivateButtonVisibility
        {
            get
            {
                // A new category has nothing to deactivate, so the button is collapsed.
                if (categoryID == 0)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        public System.Windows.Style DeactivateButtonStyle
        {
            get
            {
                // New or active categories get the btnNoSmall style, and only saved inactive ones
                // get btnYesDark; both styles are looked up in the application resources.
                if(categoryID == 0 || CategoryViewModel.active)
                {
                    return (Style)App.Current.Resources["btnNoSmall"];
                }
                return (Style)App.Current.Resources["btnYesDark"];
            }
        }
        public Boolean IsEnabled_btnUnlockEmail
        {
            get
            {
                // Always the opposite of IsEnabled_txtEmail: once the password is validated, the
                // unlock button disables and the email box enables.
                if (IsPasswordValidated)
                {
                    return false;
                }
                return true;
            }
        }
        public Boolean IsEnabled_txtEmail
        {
            get
            {
                if (IsPasswordValidated)
                {
                    return true;
                }
                return false;
            }
        }
        #endregion
    }
}
