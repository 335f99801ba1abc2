/*
 * Backs the dialog for creating or editing one waiting list. The constructor decides the mode
 * once: with an orderBatchID it fetches that list from the API, and without one it starts a blank
 * list with trackCollections and active set. It then binds SaveCommand to Insert or Update and
 * DeactivateCommand to Deactivate or Reactivate to match. Insert and Update both validate through
 * checkInputs, map waitingList to their own request model, post it as JSON and close the window
 * only when the response reports success. Deactivate and Reactivate change active after a Yes
 * answer and save through Update.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class WaitingListPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Fixed in the constructor; SaveCommand, SaveButtonText and DeactivateVis all depend on
        /// it.
        /// </summary>
        bool NewRecord;

        public WaitingListPageViewModel(System.Windows.Window _currentWindow, int? orderBatchID = null)
        {
            // Set first, because Deactivate, Reactivate and CloseWindow all close or parent
            // dialogs on this window.
            currentWindow = _currentWindow;
            if (orderBatchID != null)
            {
                getWaitingList(orderBatchID.Value);
                NewRecord = false;
            }
            else
            {
                NewRecord = true;
                waitingList = new WaitingListViewModel()
                {
                    trackCollections = true,
                    active = true,
                };
            }

            CloseCommand = new RelayCommand(CloseWindow);
            SaveCommand = NewRecord ? new RelayCommand(Insert) : new RelayCommand(Update);
            // Reads waitingList.active as it is at this point, so one of the branches above must
            // already have filled waitingList; the command picked here is not replaced later.
            DeactivateCommand = waitingList.active == true ? new RelayCommand(Deactivate) : new RelayCommand(Reactivate);

            CustomiseSMSCommand = new RelayCommand(CustomiseSMS);
        }
        void getWaitingList(int orderBatchID)
        {
            // The ID goes to the GET call as a string; only response.waitingList is mapped into
            // the view model.
            string post = Utility.callCalnetecAPI(RestSharp.Method.Get, APICalls.WaitingLists.GetWaitingListData, orderBatchID.ToString());
            calnetecResponse response = Newtonsoft.Json.JsonConvert.DeserializeObject<calnetecResponse>(post);
            waitingList = Automapper.Map<WaitingListViewModel>(response.waitingList);
        }

        void Update()
        {
            if (!checkInputs())
            {
                return;
            }
            // The WaitingList_Update mapping decides which fields are sent; the JSON is posted
            // with an empty second argument.
            WaitingList_Update uwl = Automapper.Map<WaitingList_Update>(waitingList);
            string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(uwl, Newtonsoft.Json.Formatting.Indented);
            string post = Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.WaitingLists.UpdateWaitingList, "", jsonStr);
            calnetecResponse cResp = Newtonsoft.Json.JsonConvert.DeserializeObject<calnetecResponse>(post);
            // On failure the window stays open and waitingList keeps its edited values.
            if (cResp.Result == true)
            {
                ServiceManager.ShowNotification("Waiting List for " + waitingList.itemName + " has been successfully updated.", Notification.Wpf.NotificationType.Information);
                CloseWindow();
            }
            else
            {
                ServiceManager.ShowNotification("Failed to update waiting list.", Notification.Wpf.NotificationType.Warning);
            }

        }
        void Insert()
        {
            if (!checkInputs())
            {
                return;
            }
            // Stamped from the local clock just before mapping, so the insert carries the moment
            // of creation.
            waitingList.dateCreated = DateTime.Now;
            WaitingList_Insert uwl = Automapper.Map<WaitingList_Insert>(waitingList);
            string jsonStr = Newtonsoft.Json.JsonConvert.SerializeObject(uwl, Newtonsoft.Json.Formatting.Indented);
            string post = Utility.callCalnetecAPI(RestSharp.Method.Post, APICalls.WaitingLists.InsertWaitingList, "", jsonStr);
            calnetecResponse cResp = Newtonsoft.Json.JsonConvert.DeserializeObject<calnetecResponse>(post);
            if (cResp.Result == true)
            {
                ServiceManager.ShowNotification("Waiting List for " + waitingList.itemName + " has been successfully created.", Notification.Wpf.NotificationType.Information);
                CloseWindow();
            }
            else
            {
                ServiceManager.ShowNotification("Failed to create waiting list.", Notification.Wpf.NotificationType.Warning);
            }
        }
        void Deactivate()
        {
            string alert = "Are you sure you want to deactivate this Waiting List?";
            System.Windows.MessageBoxResult m = msgBox.Show(currentWindow, alert, System.Windows.MessageBoxButton.YesNo, false, "");
            if (m == System.Windows.MessageBoxResult.Yes)
            {
                // active is changed before Update so the posted model carries the new state;
                // Update still runs checkInputs first.
                waitingList.active = false;
                Update();
            }
        }
        void Reactivate()
        {
            string alert = "Are you sure you want to Reactivate this Waiting List?";
            System.Windows.MessageBoxResult m = msgBox.Show(currentWindow, alert, System.Windows.MessageBoxButton.YesNo, false, "");
            if (m == System.Windows.MessageBoxResult.Yes)
            {
                // Mirror of Deactivate: sets active back to true and saves through Update.
                waitingList.active = true;
                Update();
            }
        }
        bool checkInputs()
        {
            // itemName is the only required field; null or "" stops the save with a warning.
            if (string.IsNullOrEmpty(waitingList.itemName))
            {
                ServiceManager.ShowNotification("An Item Name is needed.", Notification.Wpf.NotificationType.Warning);
                return false;
            }
            return true;
        }

        void CustomiseSMS()
        {
            // Passes waitingList to the SMS dialog; nothing is posted here, and only Insert or
            // Update send data to the API.
            frmCustomiseWaitingListSMS cwlsms = new frmCustomiseWaitingListSMS(waitingList);
            cwlsms.ShowDialog();
        }

        public ICommand CloseCommand { get; }
        public ICommand SaveCommand { get; }
        public ICommand CustomiseSMSCommand { get; }
        public ICommand DeactivateCommand { get; }
        void CloseWindow() => currentWindow.Close();
        System.Windows.Window currentWindow { get; set; }

        private WaitingListViewModel _waitingList;
        public WaitingListViewModel waitingList
        {
            get => _waitingList;
            set
            {
                _waitingList = value;
                RaisePropertyChanged("waitingList");
            }
        }
        public string CloseButtonText
        {
            get
            {
                // A new list keeps the default orderBatchID of 0 and shows "Cancel"; any other ID
                // shows "Close".
                if (waitingList.orderBatchID == 0)
                {
                    return "Cancel";
                }
                return "Close";
            }
        }
        public string SaveButtonText
        {
            get
            {
                // Follows the mode chosen in the constructor, matching whether SaveCommand runs
                // Update or Insert.
                if (!NewRecord)
                {
                    return "Save and Close";
                }
                return "Create List";
            }
        }
        public string DeactivateButtonText
        {
            get
            {
                // Reads active on each get, so it gives "Deactivate" for an active list and
                // "Reactivate" otherwise.
                if (waitingList.active)
                {
                    return "Deactivate";
                }
                return "Reactivate";
            }
        }
        public System.Windows.Visibility DeactivateVis
        {
            get
            {
                // Deactivating only makes sense for a stored list, so the button is hidden while
                // creating one.
                if (!NewRecord)
                {
                    return System.Windows.Visibility.Visible;
                }
                return System.Windows.Visibility.Collapsed;
            }
        }
    }
}
