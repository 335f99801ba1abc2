/*
 * Backs the overdue-orders window. The constructor fetches overdue orders from the API, maps them
 * to OrderViewModel rows in OrderList, and filters those rows by an optional category into
 * filteredOrderList. Choosing or clearing a category runs filterList again. Opening an order shows
 * its detail form modally, then reloads and refilters. Printing sends the filtered rows to a PDF
 * report, with the category name as a parameter. If the fetch returns null or an empty list,
 * ForceClose is set and the window is closed.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Reporting.WinForms;
using Notification.Wpf;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Category = SpecialOrders_Calnetec.Models.Category;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ListOfOverdueViewModel : ViewModelBase
    {
        //basic constructor
        public Window currentWindow;
        /// <summary>
        /// LoadData runs before the commands are assigned. If it closes the window for lack of
        /// data, the constructor still finishes and assigns them.
        /// </summary>
        public ListOfOverdueViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            LoadData();

            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
            printCommand = new RelayCommand(print);
            clearComboCommand = new RelayCommand(ClearCategory);
        }

        #region Load data

        /// <summary>
        /// Public, so the code that created the window can tell the window was closed because the
        /// fetch returned no overdue orders.
        /// </summary>
        public bool ForceClose;
        private void LoadData()
        {
            List<Models.Order> OriginalList = CalnetecApi.Select<List<Models.Order>>(Method.Get, APICalls.ListPages.GetOverdue, "");
            if (OriginalList == null || OriginalList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }
            OrderList = Automapper.Map<List<OrderViewModel>>(OriginalList);
            // filterList must run after the mapping so filteredOrderList picks up the new rows
            // under the current category.
            filterList();
        }
        #endregion

        #region Open Order
        private void OpenOrderDetails()
        {
            if (SelectedOrder != null)
            {
                // ShowDialog blocks until the detail form closes. Reloading afterwards picks up
                // any change made there, and an empty reload closes this window.
                frmOrderMaster frm = new frmOrderMaster(SelectedOrder.orderID);
                frm.ShowDialog();
                LoadData();
                if (OrderList.Count == 0)
                {
                    CloseWindow();
                }
            }
        }
        #endregion
        #region Close Window
        private void CloseWindow()
        {
            currentWindow.Close();
        }
        #endregion

        #region Category
        private Category _SelectedCategory;
        #region Binded Functions
        /// <summary>
        /// If SelectedCategory is already null, its setter skips filtering. filterList is therefore
        /// called here as well, so clearing always refilters.
        /// </summary>
        private void ClearCategory()
        {
            SelectedCategory = null;
            filterList();
        }
        #endregion
        #region Getter / Setters
        public Category SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                // The list is filtered only when a different category is chosen. Re-selecting the
                // same one does nothing.
                if (_SelectedCategory != value)
                {
                    _SelectedCategory = value;
                    RaisePropertyChanged("SelectedCategory");
                    filterList();
                }
            }
        }
        public List<Category> categoryList { get { return CalnetecMasterSettings.ActiveCategories; } }
        #endregion
        #endregion

        #region Page Data
        private List<OrderViewModel> _orderList;
        private List<OrderViewModel> _filteredOrderList;
        #region Filter List
        private void filterList()
        {
            // With no category, the unfiltered list itself is reused rather than copied.
            // filteredOrderList's setter notifies only for a different reference, and each
            // LoadData supplies a new one.
            List<OrderViewModel> tempOrderList = OrderList;
            if (SelectedCategory != null)
            {
                // Keeps only the rows whose categoryID equals the selected category's categoryID.
                tempOrderList = OrderList.Where(o => o.categoryID.Equals(SelectedCategory.categoryID)).ToList();
            }
            filteredOrderList = tempOrderList;
        }
        #endregion
        #region Print
        private void print()
        {
            // An empty filtered list shows an information notice instead of producing a report.
            if (filteredOrderList.Count == 0)
            {
                ServiceManager.ShowNotification("No orders in this category to print", NotificationType.Information);
                return;
            }

            ReportParameter[] reportParameters = new ReportParameter[1];
            // The report's "category" parameter gets the selected category's name, or "All" when
            // none is chosen (via categoryValue).
            reportParameters[0] = new ReportParameter("category", categoryValue);
            Utility.printPDF(filteredOrderList, "rptOverdueList","Calnetec Order Report", reportParameters);
        }
        #endregion
        #region Getter / Setters
        public List<OrderViewModel> OrderList
        {
            get
            {
                return _orderList;
            }
            set
            {
                if (_orderList != value)
                {
                    _orderList = value;
                    RaisePropertyChanged("OrderList");
                }
            }
        }
        public List<OrderViewModel> filteredOrderList
        {
            get
            {
                return _filteredOrderList;
            }
            set
            {
                if (_filteredOrderList != value)
                {
                    _filteredOrderList = value;
                    RaisePropertyChanged("filteredOrderList");
                }
            }
        }
        #endregion
        private string categoryValue
        {
            get
            {
                if (SelectedCategory != null)
                {
                    return SelectedCategory.categoryName;
                }
                return "All";
            }
        }
        private OrderViewModel selectedOrder;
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
        #endregion
        #region commands
        public ICommand CloseWindowCommand { get; }
        public ICommand OpenOrderDetailsCommand { get; }
        public ICommand printCommand { get; }
        public ICommand clearComboCommand { get; }
        #endregion
    }
}
