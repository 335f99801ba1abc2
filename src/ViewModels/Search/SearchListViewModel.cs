/*
 * Runs one order search when the view model is constructed and exposes the results as
 * OrderViewModel rows. The search kind decides both the endpoint and the HTTP method, and the
 * response's orders are mapped into listData. OpenOrderCommand receives the clicked row as its
 * parameter and opens that order in a modal form. The results are not reloaded after that form
 * closes.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using Newtonsoft.Json;
using RestSharp;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using models = SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels.Search
{
    public class SearchListViewModel : ViewModelBase
    {
        private List<OrderViewModel> _listData;
        private Window currenWindow;
        public SearchListViewModel(searchType SearchType, string searchVar, Window _currentWindow)
        {
            currenWindow = _currentWindow;
            loadData(SearchType, searchVar);

            CloseCommand = new RelayCommand(Close);
            OpenOrderCommand = new RelayCommand<OrderViewModel>(OpenOrder);
        }

        public void loadData(searchType SearchType, string searchVar)
        {
            // Starts as an empty response, so a searchType that matches no case still has a
            // non-null object to read orders from.
            calnetecResponse response = new calnetecResponse();
            switch (SearchType)
            {
                case searchType.order:
                    // Searches by order ID, passing searchVar to the endpoint unchanged.
                    response = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Get, APICalls.ListPages.OrderIDSearch, searchVar));
                    break;
                case searchType.name:
                    // %25 is the URL-encoded percent sign, so a search for "Smi" is sent as
                    // "Smi%25".
                    searchVar = string.Format("{0}%25", searchVar); //Add escape characters for percentage sign
                    response = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Get, APICalls.ListPages.OrderNameSearch, searchVar));
                    break;
                case searchType.advanced:
                    // Advanced search posts searchVar as the request body with an empty path
                    // argument.
                    response = JsonConvert.DeserializeObject<calnetecResponse>(Utility.callCalnetecAPI(Method.Post, APICalls.ListPages.AdvancedSearch, "", searchVar));
                    break;
                default:
                    break;
            }

            listData = Classes.Automapper.Map<List<OrderViewModel>>(response.orders);
        }

        public List<OrderViewModel> listData
        {
            get
            {
                return _listData;
            }
            set
            {
                // Unlike the other setters, this one raises the change notification every time,
                // even when the same list is assigned.
                _listData = value;
                RaisePropertyChanged(nameof(listData));
            }
        }

        private void Close()
        {
            currenWindow.Close();
        }
        /// <summary>
        /// The order comes from the command parameter rather than a bound selection, and it is not
        /// checked for null here.
        /// </summary>
        private void OpenOrder(OrderViewModel selectedOrder)
        {
            frmOrderMaster frm = new frmOrderMaster(selectedOrder.orderID);
            frm.ShowDialog();
        }

        public ICommand CloseCommand { get; }
        public ICommand OpenOrderCommand { get; }
    }
}
