/*
 * Loads the orders waiting to be received from the API, maps them to OrderViewModel rows and keeps
 * two lists. OrderList holds everything loaded, and filterList rebuilds filteredOrderList from it
 * whenever FilterText, RadioFilter or SelectedCategory changes. Each rebuild assigns a new list,
 * which notifies bindings and recomputes backorder visibility from the full list. Opening an order
 * or bulk receiving shows a modal dialog, then reloads from the API and closes the window once
 * nothing is left. Printing sends the current filtered rows to a report labelled with the radio
 * filter.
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

namespace SpecialOrders_Calnetec.ViewModels
{
    public class AcceptListViewModel : ViewModelBase
    {
        Window currentWindow;
        /// <summary>
        /// Set true when a load returns no orders, just before the window is closed.
        /// </summary>
        public bool ForceClose = false;
        /// <summary>
        /// loadData runs before the commands are created, so the first filter pass sees the default
        /// RadioFilter, a null SelectedCategory and the empty FilterText.
        /// </summary>
        public AcceptListViewModel(Window _curWindow)
        {
            currentWindow = _curWindow;
            loadData();
            bulkUpdateCommand = new RelayCommand(bulkUpdate);
            openOrderCommand = new RelayCommand<OrderViewModel>(OpenOrderDetails);
            printCommand = new RelayCommand(print);
            clearComboCommand = new RelayCommand(ClearCategory);
            closeWindowCommand = new RelayCommand(closeWindow);
        }

        void loadData()
        {
            List<Models.Order> orderList = CalnetecApi.Select<List<Models.Order>>(Method.Get, APICalls.ListPages.GetToReceive);
            // A null or empty result closes the window; ForceClose is raised before Close so it
            // already reads true while the window is closing.
            if (orderList == null || orderList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }
            OrderList = Automapper.Map<List<OrderViewModel>>(orderList);
            filterList();
        }
        /// <summary>
        /// Starts as an empty string so the first filter pass matches every supplier; filterList
        /// calls ToLower on it, so it must never be set to null.
        /// </summary>
        private string _FilterText = "";
        private OrderListFilter _RadioFilter;
        public OrderListFilter RadioFilter {
            get { return _RadioFilter; }
            set
            {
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
        private Visibility _backorderVis;
        public Visibility backorderVis
        {
            get { return _backorderVis; }
            set 
            {
                if (_backorderVis != value)
                {
                    _backorderVis = value;
                    RaisePropertyChanged(nameof(backorderVis));
                }
            }
        }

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
        /// <summary>
        /// Rebuilds the visible list in stages from the full OrderList: supplier prefix, radio
        /// filter, category, then sort. Every stage ends in ToList, so the final assignment is
        /// always a new reference and the setter's inequality check always passes.
        /// </summary>
        void filterList()
        {
            List<OrderViewModel> tempList = OrderList;
            // Case-insensitive prefix match made by lowercasing both sides; typing "ab" keeps a
            // supplier named "ABC Wholesale" but not one named "Cab Co".
            tempList = tempList.Where((p) => p.supplier.ToLower().StartsWith(FilterText.ToLower())).ToList();
            switch (RadioFilter)
            {
                case OrderListFilter.ShowOnlyToday:
                    // Keeps only non-backorder rows whose ETA falls on today's date, with the time
                    // of day dropped by .Date.
                    tempList = tempList.Where(o => o.isBackorder.Equals(false)).Where(o => o.etaMaxDate.Value.Date.Equals(DateTime.Today)).ToList();
                    break;
                case OrderListFilter.ShowOnlyBackorders:
                    tempList = tempList.Where(o => o.isBackorder.Equals(true)).ToList();
                    break;
                case OrderListFilter.HideBackorders:
                    tempList = tempList.Where(o => !o.isBackorder.Equals(true)).ToList();
                    break;
                case OrderListFilter.ShowAll:
                    break;
            }
            if (SelectedCategory != null)
            {
                tempList = tempList.Where(o => o.categoryID.Equals(SelectedCategory.categoryID)).ToList();
            }
            // Sorts either by order number, or with non-backorders first (false sorts before true)
            // and then by earliest ETA; rows without an ETA come first within each group under the
            // default nullable comparer.
            if (CalnetecMasterSettings.chemistProfile.ListSortByOrderNumber == true)
            {
                tempList = tempList.OrderBy(x => x.chemOrderID).ToList();
            }
            else
            {
                tempList = tempList.OrderBy(p => p.isBackorder).ThenBy(p => p.etaMaxDate).ToList();
            }
            
            filteredOrderList = tempList;
        }
        public ICommand bulkUpdateCommand { get; }

        public ICommand openOrderCommand { get; }
        public ICommand printCommand { get; }
        public ICommand clearComboCommand { get; }
        public ICommand closeWindowCommand { get; }

        void bulkUpdate()
        {
            // Only ticked rows in the filtered list are taken, so a ticked row hidden by the
            // current filter is not bulk received.
            List<OrderViewModel> selectList = filteredOrderList.Where(x => x.isSelected.Equals(true)).ToList();
            if (selectList.Count() == 0)
            {
                ServiceManager.ShowNotification("Please check boxes of orders you want to Bulk Receive then try again.", NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                return;
            }
            frmBulkAccept frmBulk = new frmBulkAccept(selectList);
            frmBulk.ShowDialog();
            // The dialog is modal, so the reload runs after it closes and picks up whatever it
            // changed; an empty result closes this window.
            loadData();
            if (OrderList.Count == 0)
            {
                closeWindow();
            }
        }
        void OpenOrderDetails(OrderViewModel selectedOrder)
        {
            frmOrderMaster frmOrder = new frmOrderMaster(selectedOrder.orderID);
            frmOrder.ShowDialog();
            loadData();
            if (OrderList.Count == 0)
            {
                closeWindow();
            }
        }

        void print()
        {
            if (filteredOrderList.Count == 0)
            {
                ServiceManager.ShowNotification("No orders in this category to print", NotificationType.Information, "", Models.Enums.NotificationLayout.Default);
                return;
            }

            // The report receives a single parameter: the radio filter rendered as a sentence.
            ReportParameter[] parms = new ReportParameter[1];
            parms[0] = new ReportParameter("category", RadioFilter.ToSentence());
            Utility.printPDF(filteredOrderList, "rptAcceptList", "Calnetec Order Report", parms);
        }
        void ClearCategory()
        {
            // The setter refilters only when the value changes; the explicit call also refilters
            // when the category was already null.
            SelectedCategory = null;
            filterList();
        }
        void closeWindow()
        {
            currentWindow.Close();
        }

        /// <summary>
        /// Counted over the full OrderList rather than the filtered one, so the backorder indicator
        /// stays visible while a filter hides the backorders.
        /// </summary>
        public int backOrderCount
        {
            get
            {
                return OrderList.Where(order => order.isBackorder.Equals(true)).Count();
            }
        }

        private List<OrderViewModel> _orderList;
        public List<OrderViewModel> OrderList
        {
            get { return _orderList; }
            set 
            { 
              if(_orderList != value)
                {
                    _orderList = value;
                    RaisePropertyChanged(nameof(OrderList));
                }
            }
        }

        private Category _SelectedCategory;
        public Category SelectedCategory
        {
            get { return _SelectedCategory; }
            set
            {
                if(_SelectedCategory != value)
                {
                    _SelectedCategory = value;
                    RaisePropertyChanged(nameof(SelectedCategory));
                    filterList();
                }
            }
        }

        private List<OrderViewModel> _filteredOrderList;
        public List<OrderViewModel> filteredOrderList {
            get { return _filteredOrderList; }
            set 
            { 
                if(_filteredOrderList != value)
                {
                    _filteredOrderList = value;
                    RaisePropertyChanged(nameof(filteredOrderList));
                    // Recomputes backorder visibility for each new filtered list; backorderVis
                    // notifies only when the value actually changes.
                    SetVisibility();
                }
            }
        }
        public List<Category> categoryList {
            get
            {
                // Read straight from the shared settings; no change notification is raised for it.
                return CalnetecMasterSettings.ActiveCategories;
            }
        }
    }
}
