/*
 * Acts as a selection dialog over a customer list supplied by the caller. The select command
 * stores the highlighted row in Customer and closes the window. The close command clears Customer
 * and closes. The caller reads Customer after the window has closed, where null means nothing was
 * chosen.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using Notification.Wpf;
using SpecialOrders_Calnetec.Models;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class PatientLookupListViewModel : ViewModelBase
    {
        //basic constructor
        public Window currentWindow;
        public PatientLookupListViewModel(Window _currentWindow, List<Customer> customerList)
        {
            currentWindow = _currentWindow;
            CustomerList = customerList;
            CloseWindowCommand = new RelayCommand(CloseWindow);
            SelectCustomerCommand = new RelayCommand(SelectCustomer);
        }

        #region Close Window
        private Customer customer;
        /// <summary>
        /// Read-only result. Only SelectCustomer sets it, and CloseWindow clears it.
        /// </summary>
        public Customer Customer
        {
            get => customer;
        }
        private void CloseWindow()
        {
            customer = null;
            currentWindow.Close();
        }
        #endregion
        private void SelectCustomer()
        {
            // With no row highlighted, the command does nothing and the window stays open.
            if(SelectedCustomer != null)
            {
                customer = SelectedCustomer;
                currentWindow.Close();
            }
        }
        private List<Customer> customerList;
        public List<Customer> CustomerList
        {
            // The list passed to the constructor is stored as given, without copying.
            get { return customerList; }
            set
            {
                if (customerList != value)
                {
                    customerList = value;
                    RaisePropertyChanged("CustomerList");
                }
            }
        }
        private Customer selectedCustomer;
        public Customer SelectedCustomer
        {
            get
            {
                return selectedCustomer;
            }
            set
            {
                if (selectedCustomer != value)
                {
                    selectedCustomer = value;
                    RaisePropertyChanged("SelectedCustomer");
                }
            }
        }
        #region commands
        public ICommand CloseWindowCommand { get; }
        public ICommand SelectCustomerCommand { get; }
        #endregion
    }
}
