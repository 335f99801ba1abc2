/*
 * Lets the user pick from a given customer list: the view model receives the window and the list,
 * and the caller reads the chosen customer back through the Customer property.
 */
using SpecialOrders_Calnetec.ViewModels.Lists;
using System.Collections.Generic;
using System.Windows;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmPatientLookupList.xaml
    /// </summary>
    public partial class frmPatientLookupList : Window
    {
        private PatientLookupListViewModel vm;
        public frmPatientLookupList(List<Customer> customerList)
        {
            vm = new PatientLookupListViewModel(this, customerList);
            this.DataContext = vm;
            InitializeComponent();
        }

        /// <summary>
        /// Delegates to the view model, so it reflects whatever selection the view model holds when
        /// read.
        /// </summary>
        public Customer Customer { 
            get { return vm.Customer; } 
        }
    }
}
