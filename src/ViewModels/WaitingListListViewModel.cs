/*
 * Lists waiting lists, either active or inactive depending on showInactive. From the list it opens
 * dialogs for editing a list, adding a patient to one, viewing its patients or creating a new
 * list. loadData picks the API address from showInactive, deserialises the raw text into a
 * calnetecResponse and maps its orderBatchList into waitingLists. Each dialog action shows its
 * window modally, then sets showInactive to false and reloads, so the view always returns to
 * active lists afterwards. ActiveColumnVis follows the same flag.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using AutoMapper;
using System.Security.Policy;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class WaitingListListViewModel : ViewModelBase
    {
        public Window currentWindow;
        List<WaitingListViewModel> _waitingLists;

        public WaitingListListViewModel(Window _CurrentWindow) 
        {
            currentWindow = _CurrentWindow;
            // showInactive still holds its default false here, so the first load shows the active
            // lists.
            loadData();

            closeWindowCommand = new RelayCommand(closeWindow);
            addListCommand = new RelayCommand(addList);
            helpCommand = new RelayCommand(help);
            editWaitingListCommand = new RelayCommand<WaitingListViewModel>(editWaitingList);
            addPatientToListCommand = new RelayCommand<WaitingListViewModel>(addPatientToList);
            viewListCommand = new RelayCommand<WaitingListViewModel>(viewList);
        }
        private void loadData() 
        {
            // Get Data // 
            string listURL;
            // The flag only chooses which address is called; both results go through the same
            // deserialisation and mapping.
            if (showInactive)
            {
                listURL = APICalls.WaitingLists.InactiveWaitingLists;
            }
            else
            {
                listURL = APICalls.WaitingLists.ActiveWaitingLists;
            }
            // The call returns raw text, which is deserialised on the next line; only
            // orderBatchList from the response is used.
            string post = Utility.callCalnetecAPI(RestSharp.Method.Get, listURL);
            calnetecResponse response = Newtonsoft.Json.JsonConvert.DeserializeObject<calnetecResponse>(post);
            waitingLists = Automapper.Map<List<WaitingListViewModel>>(response.orderBatchList);
        }
        private void editWaitingList(WaitingListViewModel selectedWaitingList)
        {
            frmWaitingList frc = new frmWaitingList(selectedWaitingList.orderBatchID);
            frc.ShowDialog();

            // Resets the view to active lists after the dialog, whichever view was showing before.
            showInactive = false;
            loadData();

        }
        private void addPatientToList(WaitingListViewModel selectedWaitingList)
        {
            // Without an active subscription, the message is shown and the method returns before
            // opening the dialog or reloading.
            if (CalnetecLocalSettings.subActive == false)
            {
                msgBox.Show(currentWindow, "Please create a subscription to Calnetec to continue your service.", MessageBoxButton.OK, false, "");
                return;
            }
            // The whole selected row is passed, not just its ID, with 0 as the second argument.
            frmPatientBatchOrder fpbo = new frmPatientBatchOrder(selectedWaitingList, 0);
            fpbo.ShowDialog();
            
            showInactive = false;
            loadData();
        }
        private void viewList(WaitingListViewModel selectedWaitingList)
        {
            frmPatientsOnList fpol = new frmPatientsOnList(selectedWaitingList.orderBatchID,"");
            fpol.ShowDialog();

            showInactive = false;
            loadData();

        }
        private void addList()
        {
            // An id of 0 opens the dialog as a new list: frmWaitingList passes it on as null,
            // which WaitingListPageViewModel treats as a record not yet saved.
            frmWaitingList frc = new frmWaitingList(0);
            frc.ShowDialog();

            showInactive = false;
            loadData();
        }
        private void help()
        {
            Utility.openURL("https://help.vendor.example/orderlisthelp/");
        }
        private void closeWindow()
        {
            currentWindow.Close();
        }
        public ICommand helpCommand { get; }
        public ICommand addListCommand { get; }
        public ICommand viewListCommand { get; }
        public ICommand addPatientToListCommand { get; }
        public ICommand closeWindowCommand { get; }
        public ICommand editWaitingListCommand { get; }
        public List<WaitingListViewModel> waitingLists
        {
            get { return _waitingLists; }
            set
            {
                // No equality check, so every assignment notifies, even of the same list.
                _waitingLists = value;
                RaisePropertyChanged("waitingLists");
            }
        }

        public Visibility ActiveColumnVis
        {
           get
            {
                // Collapsed while inactive lists are shown, Visible otherwise.
                if (showInactive)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
        }
        bool _showInactive;
        public bool showInactive
        {
            get { return _showInactive; }
            set
            {
                // The value is stored before loadData runs, because loadData reads showInactive to
                // choose the address; the three notifications then refresh the checkbox, the
                // column and the list.
                _showInactive = value;
                loadData();
                RaisePropertyChanged("showInactive");
                RaisePropertyChanged("ActiveColumnVis");
                RaisePropertyChanged("waitingLists");
            }
        }
    }
}
