/*
 * Backs the on-hold orders window. On construction it fetches on-hold orders from the API and maps
 * them to OrderViewModel rows in OrderList. The user can open a selected order in the detail form.
 * When that modal form closes, the list is reloaded, and the window closes itself if no orders
 * remain. If a fetch returns null or an empty list, ForceClose is set and the window is closed.
 */
using CommunityToolkit.Mvvm.Input;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ListOnHoldViewModel : ViewModelBase
    {
        //basic constructor
        public Window currentWindow;
        public ListOnHoldViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;
            LoadData();

            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
        }

        #region Load data
        /// <summary>
        /// Set when a fetch returns nothing, so the window's creator can tell it was closed for
        /// that reason.
        /// </summary>
        public bool ForceClose;
        private void LoadData()
        {
            List<Models.Order> OriginalList = CalnetecApi.Select<List<Models.Order>>(Method.Get, APICalls.ListPages.GetOnHold, "");
            if (OriginalList == null || OriginalList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }
            OrderList = Automapper.Map<List<OrderViewModel>>(OriginalList);
        }
        #endregion

        #region Open Order
        private void OpenOrderDetails()
        {
            if (SelectedOrder != null)
            {
                // The detail form is modal, so LoadData runs only after it closes and then
                // reflects whatever the API now returns as on hold.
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

        #region Page Data
        private List<OrderViewModel> _orderList;
        #region Getter / Setters
        public List<OrderViewModel> OrderList
        {
            get
            {
                return _orderList;
            }
            set
            {
                // A notification is raised only when a different list reference is assigned. Every
                // LoadData maps a new list.
                if (_orderList != value)
                {
                    _orderList = value;
                    RaisePropertyChanged("OrderList");
                }
            }
        }
        #endregion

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
        #endregion
    }
}
