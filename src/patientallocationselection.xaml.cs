/*
 * Opens the allocation choice window. The recommended orders, the waiting list and the quantity to
 * allocate pass unchanged, with this window, into the view model, which is set as the data context
 * before the XAML loads.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for PatientAllocationSelection.xaml
    /// </summary>
    public partial class PatientAllocationSelection : Window
    {
        public PatientAllocationSelection(List<PatientAllocationListViewModel> RecommendedOrders, WaitingListViewModel WaitingListModel, int AllocationQty)
        {
            PatientAllocationSelectionViewModel vm = new(this, RecommendedOrders, WaitingListModel, AllocationQty);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
