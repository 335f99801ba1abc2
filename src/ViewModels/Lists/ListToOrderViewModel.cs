/*
 * Backs the window of orders still to be ordered. LoadData fetches them from the API into
 * OriginalList. FilterResponse copies either all of them or those matching SelectedCategory into
 * DisplayedList, the list the view and its commands work on. Setting or clearing the category
 * refilters. Bulk ordering takes the checked displayed rows into a modal form, opening an order
 * shows its detail form, and both reload afterwards. Printing sends DisplayedList to a PDF report
 * labelled with the category name or "All".
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Reporting.WinForms;
using Notification.Wpf;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ListToOrderViewModel : ViewModelBase
    {
        //basic constructor
        public Window currentWindow;
        /// <summary>
        /// LoadData runs before the commands are assigned. If it closes the window for lack of
        /// data, the rest of the constructor still runs.
        /// </summary>
        public ListToOrderViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            LoadData();

            CloseWindowCommand = new RelayCommand(CloseWindow);
            ClearCategoryCommand = new RelayCommand(ClearCategory);
            PrintCommand = new RelayCommand(Print);
            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
            BulkUpdateCommand = new RelayCommand(BulkUpdate);
        }
        #region Load data
        /// <summary>
        /// Holds the unfiltered mapped rows from the last fetch. DisplayedList is assigned only by
        /// FilterResponse, from this list.
        /// </summary>
        private List<OrderViewModel> OriginalList;
        public bool ForceClose;
        private void LoadData()
        {
            List<Models.Order> originalOrderList = CalnetecApi.Select<List<Models.Order>>(Method.Get, APICalls.ListPages.GetToOrder, "");
            if (originalOrderList == null || originalOrderList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }
            OriginalList = Automapper.Map<List<OrderViewModel>>(originalOrderList);
            // Filtering again after each fetch keeps the chosen category applied to the new data.
            FilterResponse();
        }
        #region Filter
        private Category _selectedCategory;
        #endregion
        #region Binded Functions
        private void FilterResponse()
        {
            if (SelectedCategory != null)
            {
                var categoryID = SelectedCategory.categoryID;
                // Keeps rows whose categoryID equals the selected one. With no category, the same
                // list reference is displayed unfiltered.
                DisplayedList = OriginalList.Where(o => o.categoryID == categoryID).ToList();
            }
            else
            {
                //just pass the new values
                DisplayedList = OriginalList;
            }

        }
        #endregion
        #region Getter / setter
        public Category SelectedCategory
        {
            get
            {
                return _selectedCategory;
            }
            set
            {
                // There is no equality check here. Every assignment, even of the same category,
                // notifies and refilters.
                _selectedCategory = value;
                RaisePropertyChanged("SelectedCategory");
                FilterResponse();
            }
        }
        #endregion
        #endregion

        #region Page Data
        private OrderViewModel selectedOrder;
        private List<OrderViewModel> _DisplayedList;
        private int _selectedCategoryIndex;
        #region Binded Functions
        private void OpenOrderDetails()
        {
            if (SelectedOrder != null)
            {
                frmOrderMaster frm = new frmOrderMaster(SelectedOrder.orderID);
                frm.ShowDialog();
                LoadData();
                // Emptiness is judged on the unfiltered list. The window stays open while any
                // order remains, even if none match the current category.
                if (OriginalList.Count == 0)
                {
                    CloseWindow();
                }
            }

        }
        private void BulkUpdate()
        {
            // Only checked rows visible under the current category are sent. Checked rows hidden
            // by the filter are left out.
            List<OrderViewModel> checkedOrders = DisplayedList.Where(x => x.isSelected).ToList();
            if (checkedOrders.Count == 0)
            {
                ServiceManager.ShowNotification("Please check boxes of orders you want to Bulk Order then try again.", NotificationType.Warning);
                return;
            }

            frmBulkOrder frm = new frmBulkOrder(checkedOrders);
            frm.Owner = currentWindow;
            frm.ShowDialog();
            LoadData();
        }
        #endregion

        #region Print
        private void Print()
        {

            // A null or empty displayed list shows a notice instead of producing a report.
            if (DisplayedList == null || DisplayedList.Count == 0)
            {
                ServiceManager.ShowNotification("There are no orders to print.", NotificationType.Information);
                return;
            }

            string categoryName = "All";
            if (SelectedCategory != null)
            {
                categoryName = SelectedCategory.categoryName;
            }

            ReportParameter[] reportParameters = new ReportParameter[1];
            reportParameters[0] = new ReportParameter("category", categoryName);
            Utility.printPDF(DisplayedList, "rptOrderList","Calnetec Order Report",reportParameters);
        }
        #endregion

        #region Category
        private void ClearCategory()
        {
            // Clearing SelectedCategory refilters the list; the combo follows its SelectedItem
            // binding.
            SelectedCategory = null;
        }
        #endregion

        private void CloseWindow()
        {
            currentWindow.Close();
        }
        #region Getter / Setters
        public OrderViewModel SelectedOrder
        {
            get
            {
                return selectedOrder;
            }
            set
            {
                if (selectedOrder != value)
                {
                    selectedOrder = value;
                    RaisePropertyChanged("SelectedOrder");
                }
            }
        }
        public List<OrderViewModel> DisplayedList
        {
            get
            {
                return _DisplayedList;
            }
            set
            {
                if (_DisplayedList != value)
                {
                    _DisplayedList = value;
                    RaisePropertyChanged("DisplayedList");
                }
            }
        }
        public int SelectedCategoryIndex
        {
            get
            {
                return _selectedCategoryIndex;
            }
            set
            {
                if (_selectedCategoryIndex != value)
                {
                    _selectedCategoryIndex = value;
                    RaisePropertyChanged("SelectedCategoryIndex");
                }
            }
        }
        /// <summary>
        /// Read from the active categories in the master settings on every get.
        /// </summary>
        public List<Category> Categories { get { return CalnetecMasterSettings.ActiveCategories; } }
        #endregion
        #endregion
        #region commands
        public ICommand CloseWindowCommand { get; }
        public ICommand ClearCategoryCommand { get; }
        public ICommand PrintCommand { get; }
        public ICommand OpenOrderDetailsCommand { get; }
        public ICommand BulkUpdateCommand { get; }
        #endregion
    }
}
