/*
 * Opens the window for choosing which orders get an SMS. The orders and the item name go, with
 * this window, into the view model set as the data context.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for PatientSMSSelection.xaml
    /// </summary>
    public partial class PatientSMSSelection : Window
    {
        public PatientSMSSelection(List<WaitingListOrderViewModel> SMSOrders, string itemName)
        {
            PatientSMSSelectionViewModel vm = new(this, SMSOrders, itemName);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
