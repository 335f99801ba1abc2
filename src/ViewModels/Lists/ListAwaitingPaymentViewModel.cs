/*
 * Loads the orders awaiting payment from the API into a bindable list, lets the user open one in a
 * modal order form, and reloads the list when that form closes. The constructor loads before it
 * wires the commands. If the first load returns null or no orders, it sets ForceClose and closes
 * the window. If a reload after the detail dialog leaves the list empty, the window closes too.
 */
using CommunityToolkit.Mvvm.Input;
using PH.Common.Extensions;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using models = SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ListAwaitingPaymentViewModel : ViewModelBase
    {
        /// <summary>
        /// The window this view model closes, both when loading finds nothing and from
        /// CloseWindowCommand.
        /// </summary>
        public Window currentWindow;
        private List<OrderViewModel> _orderList;
        private OrderViewModel selectedOrder;
        /// <summary>
        /// Set to true only when a load finds no orders, and nothing in this class sets it back to
        /// false.
        /// </summary>
        public bool ForceClose;
        public ListAwaitingPaymentViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            LoadData();

            CloseWindowCommand = new RelayCommand(CloseWindow);
            OpenOrderDetailsCommand = new RelayCommand(OpenOrderDetails);
        }
        private void LoadData()
        {
            var orderList = CalnetecApi.Select<List<models.Order>>(Method.Get, APICalls.ListPages.GetAwaitingPayment);
            // A null result and an empty list are treated the same way.
            if (orderList == null || orderList.Count == 0)
            {
                ForceClose = true;
                currentWindow.Close();
            }

            // Execution goes on after Close(), so OrderList is still assigned from whatever the
            // API returned.
            OrderList = Classes.Automapper.Map<List<OrderViewModel>>(orderList);
        }
        private void OpenOrderDetails()
        {
            // With no row selected the command does nothing.
            if (SelectedOrder != null)
            {
                frmOrderMaster frm = new frmOrderMaster(SelectedOrder.orderID);
                frm.ShowDialog();
                // ShowDialog blocks until the order form closes, so this reload picks up any
                // change made there before the empty-list check runs.
                LoadData();
                if (OrderList.Count == 0)
                {
                    CloseWindow();
                }
            }

        }
        private void CloseWindow()
        {
            currentWindow.Close();
        }

       
        public List<OrderViewModel> OrderList
        {
            get
            {
                return _orderList;
            }
            set
            {
                // The check compares references, so every freshly mapped list raises the change
                // notification, even one with the same rows.
                if (_orderList != value)
                {
                    _orderList = value;
                    RaisePropertyChanged(nameof(OrderList));
                }
            }
        }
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
                    RaisePropertyChanged(nameof(SelectedOrder));
                }
            }
        }
        public ICommand CloseWindowCommand { get; }
        public ICommand OpenOrderDetailsCommand { get; }
    }
}
