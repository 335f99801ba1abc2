/*
 * Backs a window listing orders waiting to be received. The constructor fetches the orders from
 * the API, maps them to view models and builds a filtered, sorted list for display. Any change to
 * the supplier text, the radio filter or the category reruns filterList, which replaces
 * filteredOrderList and so refreshes the backorder visibility. Opening one order or
 * bulk-collecting checked ones shows a modal dialog, then reloads from the API and closes the
 * window once no orders remain. Printing sends the current filtered list to a report.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.ViewModels.Common;
using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using System;
using System.Collections.Generic;
using SpecialOrders_Calnetec;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class CollectListViewModel : ViewModelBase
    {
        //Vars
        private Window curWindow;
        private OrderListFilter _RadioFilter;
        private Visibility _backorderVis;
        /// <summary>
        /// Starts empty so the Contains check in filterList matches every supplier before anything
        /// is typed.
        /// </summary>
        private string _FilterText = "";
       
        //Init
        public CollectListViewModel(Window _curWindow)
        {
            curWindow = _curWindow;
            // loadData runs inside the constructor and calls filterList, so the list is already
            // filtered and sorted when the window first binds.
            loadData();
            bulkUpdateCommand = new RelayCommand(bulkUpdate);
            openOrderCommand = new RelayCommand<OrderViewModel>(OpenOrderDetails);
            printCommand = new RelayCommand(print);
            clearComboCommand = new RelayCommand(ClearCategory);
            closeWindowCommand = new RelayCommand(closeWindow);
        }

        //Methods
        private void loadData()
        {
            var apiResponse = Utility.callCalnetecAPI(Method.Get, APICalls.ListPages.GetToReceive);
            // Only the orders member of the deserialized response is kept; the rest of the
            // response is discarded.
            List<Models.Order> orders = JsonConvert.DeserializeObject<calnetecResponse>(apiResponse).orders;

            // The setter raises its notification only when the mapped list is a different instance
            // from the current one.
            OrderList = Automapper.Map<List<OrderViewModel>>(orders);
            filterList();
        }

        private void filterList()
        {
            // Each Where and ToList below builds a new list, so OrderList itself is never trimmed
            // or reordered.
            List<OrderViewModel> processedOrders = OrderList;
            // Case-insensitive substring match on supplier. For example, "acme" keeps supplier
            // "ACME Labs", and an empty FilterText keeps every order.
            processedOrders = processedOrders.Where(p => p.supplier.ToLower().Contains(FilterText.ToLower())).ToList();

            switch (RadioFilter)
            {
                case OrderListFilter.ShowOnlyToday:
                    // Keeps non-backorders whose etaMaxDate falls on today's date; the time of day
                    // is ignored.
                    processedOrders = processedOrders.Where(o => o.isBackorder.Equals(false)).Where(o => o.etaMaxDate.Value.Date.Equals(DateTime.Today)).ToList();
                    break;
                case OrderListFilter.ShowOnlyBackorders:
                    processedOrders = processedOrders.Where(o => o.isBackorder.Equals(true)).ToList();
                    break;
                case OrderListFilter.HideBackorders:
                    processedOrders = processedOrders.Where(o => !o.isBackorder.Equals(true)).ToList();
                    break;
                case OrderListFilter.ShowAll:
                    //nothing
                    break;
            }

            if (SelectedCategory != null)
            {
                // The category filter is applied on top of the radio filter's result.
                processedOrders = processedOrders.Where(o => o.categoryID.Equals(SelectedCategory.categoryID)).ToList();
            }

            if (CalnetecMasterSettings.chemistProfile.ListSortByOrderNumber) //defined by user setting
            {
                processedOrders = processedOrders.OrderBy(x => x.chemOrderID).ToList();
            }
            else
            {
                // false sorts before true, so non-backorders come first, and each group is ordered
                // from the earliest etaMaxDate.
                processedOrders = processedOrders.OrderBy(p => p.isBackorder).ThenBy(p => p.etaMaxDate).ToList();
            }

            // ToList always yields a new instance, so this assignment always raises the
            // notification and recomputes backorderVis.
            filteredOrderList = processedOrders;
        }
       
        public ICommand bulkUpdateCommand { get; }
        public ICommand openOrderCommand { get; }
        public ICommand printCommand { get; }
        public ICommand clearComboCommand { get; }
        public ICommand closeWindowCommand { get; }
       
        private void bulkUpdate()
        {
            // Only checked orders that are still visible under the current filters are collected;
            // a checked order hidden by a filter is not sent.
            var selectedOrders = filteredOrderList.Where(x => x.isSelected.Equals(true)).ToList();
            if (selectedOrders.Count() == 0)
            {
                ServiceManager.ShowNotification("Please check boxes of orders you want to Bulk Collect then try again.", NotificationType.Warning);
                return;
            }

           
            var frm = new frmBulkAccept(selectedOrders);
            frm.ShowDialog();
            // Reloading after the dialog closes picks up the orders it changed; if the API then
            // returns no orders, the window closes itself.
            loadData();
            if (OrderList.Count == 0)
            {
                closeWindow();
            }
        }

        private void OpenOrderDetails(OrderViewModel selectedOrder)
        {
            var frm = new frmOrderMaster(selectedOrder.orderID);
            frm.ShowDialog();
            loadData();
            if (OrderList.Count == 0)
            {
                closeWindow();
            }
        }

        private void print()
        {
            if(filteredOrderList.Count == 0)
            {
                ServiceManager.ShowNotification("No orders in this category to print", NotificationType.Information);
                return;
            }
            // The report's "category" parameter carries the radio filter's sentence text, not
            // SelectedCategory.
            var param1 = new Microsoft.Reporting.WinForms.ReportParameter("category", RadioFilter.ToSentence());
            Utility.printPDF(filteredOrderList, "rptAcceptList", "Calnetec Order Report", new[] { param1 });
        }
        private void ClearCategory()
        {
            // filterList is called explicitly afterwards because the setter skips filtering when
            // SelectedCategory is already null.
            SelectedCategory = null;
            filterList();
        }
        
        private void closeWindow()
        {
            curWindow.Close();
        }

        //Properties
        public int backOrderCount
        {
            get
            {
                // Counts over the full OrderList rather than the filtered list, so the indicator
                // reflects every loaded order whatever filter is active.
                return OrderList.Where(order => order.isBackorder.Equals(true)).Count();
            }
        }

        public OrderListFilter RadioFilter
        {
            get { return _RadioFilter; }
            set
            {
                // Without an equality check, choosing the same option again still notifies and
                // refilters.
                _RadioFilter = value;
                RaisePropertyChanged("RadioFilter");
                filterList();
            }
        }

        public string FilterText
        {
            get { return _FilterText; }
            set
            {
                _FilterText = value;
                RaisePropertyChanged("FilterText");
                filterList();
            }
        }

        public Visibility backorderVis
        {
            get
            {
                return _backorderVis;
            }
            set
            {
                if (_backorderVis != value)
                {
                    _backorderVis = value;
                    RaisePropertyChanged("backorderVis");
                }
            }
        }
        /// <summary>
        /// Called from the filteredOrderList setter, so visibility is re-evaluated after each
        /// filtering pass.
        /// </summary>
        public void SetVisibility()
        {
            if (backOrderCount > 0)
            {
                backorderVis = Visibility.Visible;
            }
            else
            {
                backorderVis = Visibility.Collapsed;
            }
        }

        List<OrderViewModel> _orderList;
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
                    this.RaisePropertyChanged("OrderList");
                }
            }
        }

        private Category _SelectedCategory;
        public Category SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                // Only a change of reference refilters; reassigning the same category object does
                // nothing.
                if (_SelectedCategory != value)
                {
                    _SelectedCategory = value;
                    this.RaisePropertyChanged("SelectedCategory");
                    filterList();
                }
            }
        }

        private List<OrderViewModel> _filteredOrderList;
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
                    this.RaisePropertyChanged("filteredOrderList");
                    SetVisibility();
                }
            }
        }
        public List<Models.Category> categoryList
        {
            get
            {
                // Read from the shared settings on each get; no change notification is raised for
                // this list.
                return CalnetecMasterSettings.ActiveCategories;
            }
        }
    }
}
