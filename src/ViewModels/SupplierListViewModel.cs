/*
 * Shows the supplier list in a window. All suppliers are fetched from the API and mapped into
 * SupplierViewModel objects. FilterData copies part of them into FilteredSupplierList for binding:
 * when ShowActive is true it selects suppliers whose IsActive is false, otherwise the active ones.
 * Adding or opening a supplier shows frmSupplier modally and reloads the full list when it closes,
 * so changes made there appear.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class SupplierListViewModel : ViewModelBase
    {
        private List<SupplierViewModel> _filteredSupplierList;
        private List<SupplierViewModel> _suppliers;
        private bool _showActive;
        public Window currentWindow;
        
        public SupplierListViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            LoadSupplierData();

            AddSupplierCommand = new RelayCommand(AddSupplier);
            HelpCommand = new RelayCommand(Help);
            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenSupplierDetailsCommand = new RelayCommand<SupplierViewModel>(OpenSupplierDetails);
        }

        private void LoadSupplierData()
        {
            var res = CalnetecApi.Select<List<Models.Supplier>>(RestSharp.Method.Get, APICalls.Supplier.GetList);
            Supplier = Classes.Automapper.Map<List<SupplierViewModel>>(res);

            // The filter is reapplied after every reload so FilteredSupplierList matches the fresh
            // data.
            FilterData();
        }

        private void FilterData()
        {
            if (ShowActive)
            {
                FilteredSupplierList = Supplier.Where(sup => sup.IsActive.Equals(false)).ToList();
            }
            else
            {
                FilteredSupplierList = Supplier.Where(sup => sup.IsActive.Equals(true)).ToList();
            }
        }

        private void OpenSupplierDetails(SupplierViewModel selectedSupplier)
        {
            // Passes the selected supplier's ID with an empty name. ShowDialog blocks until the
            // dialog closes, and only then does the list reload.
            frmSupplier frmSupplier = new frmSupplier(selectedSupplier.SupplierID, "");
            frmSupplier.ShowDialog();

            LoadSupplierData();
        }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void AddSupplier()
        {
            // ID zero makes the details dialog start a new record.
            frmSupplier frmSupplier = new frmSupplier(0, "");
            frmSupplier.ShowDialog();

            LoadSupplierData();
        }


        private void Help()
        {
            // Opens the help page in the default browser.
            Utility.openURL("https://www.vendorsite.example/options");
        }

        #region Properties

        public List<SupplierViewModel> Supplier
        {
            get
            {
                return _suppliers;
            }
            set
            {
                // A reference comparison, so each reload's new list always raises the notice.
                if (_suppliers != value)
                {
                    _suppliers = value;
                    RaisePropertyChanged("Supplier");
                }
            }
        }

        public List<SupplierViewModel> FilteredSupplierList
        {
            get
            {
                return _filteredSupplierList;
            }
            set
            {
                if (_filteredSupplierList != value)
                {
                    _filteredSupplierList = value;
                    RaisePropertyChanged("FilteredSupplierList");
                }
            }
        }

        public bool ShowActive
        {
            get
            {
                return _showActive;
            }
            set
            {
                _showActive = value;
                RaisePropertyChanged("ShowActive");
                // Changing the flag refilters immediately from the already loaded Supplier list,
                // without calling the API.
                FilterData();
            }
        }
        #endregion Properties

        #region Commands
        public ICommand AddSupplierCommand { get; }
        public ICommand HelpCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand OpenSupplierDetailsCommand { get; }
        #endregion Commands
    }
}
