/*
 * Shows the orders on one waiting list, with an optional last name passed on to the view model.
 */
using Newtonsoft.Json;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmPatientsOnList.xaml
    /// </summary>
    public partial class frmPatientsOnList : Window
    {
        public frmPatientsOnList(int waitingListID, string lastName = "")
        {
            // The API call runs synchronously in the constructor, so the window is not built until
            // it returns. Only the waitingList member of the parsed response is kept.
            WaitingList _waitingList = JsonConvert.DeserializeObject<calnetecResponse>(
                    Utility.callCalnetecAPI(RestSharp.Method.Get, APICalls.WaitingLists.GetWaitingListData, waitingListID.ToString(), "", "", true, true)).waitingList;

            WaitingListOrdersViewModel vm = new(this, _waitingList, lastName);
            DataContext = vm;
            InitializeComponent();
        }
    }
}
