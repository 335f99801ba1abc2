/*
 * Collects advanced order-search criteria from a dialog, packs them into a request serialized to
 * JSON, and hands that to a search-list window in advanced mode. Search first checks that at least
 * one criterion is set. It then opens the list window only if that window's view model loaded at
 * least one row; otherwise a warning is shown and the window is closed unseen. Dates are widened
 * to whole days: a missing end date becomes today when a start date exists, and the end moves to
 * 23:59:59. Supplier and category can each be cleared with their own command, and both pick lists
 * come from shared master settings.
 */
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using SpecialOrders_Calnetec.ViewModels.Common;
using Notification.Wpf;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class AdvancedSearchViewModel : ViewModelBase
    {
        /// <summary>
        /// The owning dialog; it is used only to close itself.
        /// </summary>
        Window currentWindow;

        public AdvancedSearchViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            CloseCommand = new RelayCommand(CloseWindow);
            SearchCommand = new RelayCommand(Search);
            ClearSupplierCommand = new RelayCommand(ClearSupplier);
            ClearCategoryCommand = new RelayCommand(ClearCategory);
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void Search()
        {
            // When every field is blank, no request is built and the user is only warned.
            if (!CheckInputs())
            {
                ServiceManager.ShowNotification("Please input some search parameters", NotificationType.Warning, "", NotificationLayout.Default);
                return;
            }

            // Dates go as preformatted strings rather than DateTime values, and the category goes
            // only as its ID, derived from SelectedCategory through CategoryID.
            AdvancedSearchRequest asRequest = new AdvancedSearchRequest()
            {
                CategoryID = CategoryID,
                FirstName = FirstName,
                LastName = LastName,
                DateFromString = DateFromString,
                DateToString = DateToString,
                ItemName = ItemName,
                ScriptNumber = ScriptNumber,
                Supplier = Supplier,
                plu = plu,
            };

            var requestJSON = JsonConvert.SerializeObject(asRequest);

            // The list window's view model already holds its rows once it is constructed, so the
            // row count can be checked before the window is ever shown.
            frmSearchList objSearchList = new frmSearchList(searchType.advanced, requestJSON);

            // With zero rows the window is closed without being displayed, so the user sees only
            // the warning.
            if (objSearchList.vm.listData.Count == 0)
            {
                ServiceManager.ShowNotification("No Orders found", NotificationType.Warning, "", NotificationLayout.Default);
                objSearchList.Close();
                return;
            }

            // Modal, so Search does not return until the results window closes.
            objSearchList.ShowDialog();
        }

        private bool CheckInputs()
        {
            // True when at least one criterion is present. Only null or empty strings count as
            // blank, so a whitespace-only name counts as input. The dates are tested on the raw
            // nullable values, not on the derived strings.
            return !(string.IsNullOrEmpty(FirstName) &&
                string.IsNullOrEmpty(LastName) &&
                string.IsNullOrEmpty(Supplier) &&
                string.IsNullOrEmpty(ScriptNumber) &&
                SelectedCategory == null &&
                string.IsNullOrEmpty(ItemName) &&
                string.IsNullOrEmpty(plu) &&
                dateFrom == null &&
                dateTo == null);
        }

        public ICommand CloseCommand { get; }
        public ICommand SearchCommand { get; }
        public ICommand ClearSupplierCommand { get; }
        public ICommand ClearCategoryCommand { get; }

        DateTime? _dateFrom;
        public DateTime? dateFrom
        {
            get { return _dateFrom; }
            set
            {
                _dateFrom = value;
                RaisePropertyChanged("dateFrom");
            }
        }
        /// <summary>
        /// Computed on every read, so it always reflects the current dateFrom.
        /// </summary>
        public string DateFromString => dateFrom.ToMySQLString();

        DateTime? _dateTo;
        public DateTime? dateTo
        {
            get { return _dateTo; }
            set
            {
                _dateTo = value;
                RaisePropertyChanged("dateTo");
            }
        }

        /// <summary>
        /// Worked cases: dateTo null and dateFrom set gives today. Both null gives null. A set
        /// dateTo is used as-is, whatever dateFrom holds.
        /// </summary>
        public DateTime? DateToValidated => dateTo == null ? dateFrom == null ? null : (DateTime?)DateTime.Today : dateTo.Value;
        /// <summary>
        /// The end date is stretched to the last second of its day, so orders on that day match.
        /// For example, 5 March becomes 5 March 23:59:59. With no end date at all, an empty string
        /// is sent.
        /// </summary>
        public string DateToString => DateToValidated == null ? string.Empty : DateToValidated.Value.Date.AddHours(23).AddMinutes(59).AddSeconds(59).ToMySQLString();

        string _FirstName;
        public string FirstName
        {
            get { return _FirstName; }
            set
            {
                _FirstName = value;
                RaisePropertyChanged("FirstName");
            }
        }

        string _LastName;
        public string LastName
        {
            get { return _LastName; }
            set
            {
                _LastName = value;
                RaisePropertyChanged("LastName");
            }
        }

        string _ScriptNumber;
        public string ScriptNumber
        {
            get { return _ScriptNumber; }
            set
            {
                _ScriptNumber = value;
                RaisePropertyChanged("ScriptNumber");
            }
        }

        string _ItemName;
        public string ItemName
        {
            get { return _ItemName; }
            set
            {
                _ItemName = value;
                RaisePropertyChanged("ItemName");
            }
        }

        string _plu;
        public string plu
        {
            get { return _plu; }
            set
            {
                _plu = value;
                RaisePropertyChanged("plu");
            }
        }

        string _Supplier;
        public string Supplier
        {
            get { return _Supplier; }
            set
            {
                _Supplier = value;
                RaisePropertyChanged("Supplier");
            }
        }

        /// <summary>
        /// Null when no category is selected; this is the value the request carries.
        /// </summary>
        public int? CategoryID => SelectedCategory?.categoryID;

        private Category _SelectedCategory;
        public Category SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                _SelectedCategory = value;
                RaisePropertyChanged("SelectedCategory");
            }
        }

        private void ClearCategory()
        {
            // Going through the property raises the change event, so the bound combo clears.
            // CategoryID also becomes null.
            SelectedCategory = null;
        }

        private void ClearSupplier()
        {
            // Set to empty rather than null; CheckInputs treats both as blank.
            Supplier = string.Empty;
        }

        /// <summary>
        /// Both lists read the shared CalnetecMasterSettings on every get, so the combos show whatever
        /// it holds when they bind.
        /// </summary>
        public List<Supplier> SupplierList => CalnetecMasterSettings.activeSuppliers;
        public List<Category> CategoryList => CalnetecMasterSettings.ActiveCategories;
    }
}
