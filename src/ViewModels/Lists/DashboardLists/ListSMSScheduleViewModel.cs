/*
 * Lists scheduled SMS messages and lets the user delete a selected one. The list view model
 * fetches schedules from the API, with ShowCompleted choosing which ones come back, and maps each
 * into an SMSScheduleViewModel row. Toggling ShowCompleted reloads at once and switches the delete
 * column. Delete asks for confirmation, sends a deactivate request for the selected row's ID and
 * reloads on success.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Models.Requests;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists.DashboardLists
{
    public class ListSMSScheduleViewModel : ViewModelBase
    {
        public Window currentWindow;
        private List<SMSScheduleViewModel> _scheduledList;
        private List<SMSScheduleViewModel> _filteredList;
        private SMSScheduleViewModel _selectedSchedule;
        private bool _showCompleted;

        /// <summary>
        /// Data loads in the constructor while ShowCompleted is still false, so the first list
        /// comes from a "True" request.
        /// </summary>
        public ListSMSScheduleViewModel(Window _currentWindow)
        {
            this.currentWindow = _currentWindow;
            this.LoadData();
            this.CloseWindowCommand = new RelayCommand(this.CloseWindow);
            this.DeleteCommand = new RelayCommand(this.Delete);
        }

        private void LoadData()
        {
            // The flag is sent inverted as text: with ShowCompleted false the request carries
            // "True", and with it true the request carries "False".
            var res = CalnetecApi.Select<List<Models.Lists.SMSSchedule>>(RestSharp.Method.Get, APICalls.SMS.GetListSMSScheduleV223, (!this.ShowCompleted).ToString());
            // Each load builds a new list, so the reference check in the ScheduledList setter
            // always raises the change.
            this.ScheduledList = Classes.Automapper.Map<List<SMSScheduleViewModel>>(res);
        }

        private void Delete()
        {
            // With no row selected, the command does nothing and shows no message.
            if (SelectedSchedule != null)
            {
                if (msgBox.Show(this.currentWindow, "Are you sure you want to delete this scheduled SMS?", MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    var req = new Models.Requests.SMSSchedule_Deactivate()
                    {
                        SMSScheduleID = SelectedSchedule.SMSScheduleID
                    };
                    // On success the list is fetched again rather than edited in place, so the
                    // removed row drops out as the server now reports it.
                    if (CalnetecApi.Update(APICalls.SMS.DeleteSMSScheduleV223, req))
                    {
                        this.LoadData();
                    }
                    else
                    {
                        ViewModels.Common.ServiceManager.ShowNotification("Failed to delete the SMS schedule.", Notification.Wpf.NotificationType.Error);
                    }
                }
            }
        }

        private void CloseWindow()
        {
            this.currentWindow.Close();
        }

        public List<SMSScheduleViewModel> ScheduledList
        {
            get { return _scheduledList; }
            set
            {
                if (_scheduledList != value)
                {
                    this._scheduledList = value;
                    this.RaisePropertyChanged("ScheduledList");
                }
            }
        }

        public List<SMSScheduleViewModel> FilteredList
        {
            get { return _filteredList; }
            set
            {
                if (_filteredList != value)
                {
                    this._filteredList = value;
                    this.RaisePropertyChanged("FilteredList");
                }
            }
        }

        /// <summary>
        /// Set by the view's selection; Delete reads it and ignores the command while it is null.
        /// </summary>
        public SMSScheduleViewModel SelectedSchedule
        {
            get { return _selectedSchedule; }
            set
            {
                if (_selectedSchedule != value)
                {
                    this._selectedSchedule = value;
                    this.RaisePropertyChanged("SelectedSchedule");
                }
            }
        }

        /// <summary>
        /// Reloads from the API on every assignment, even when the value is unchanged, and notifies
        /// DeleteColumnVisibility because that property depends on this flag.
        /// </summary>
        public bool ShowCompleted
        {
            get { return _showCompleted; }
            set 
            { 
                _showCompleted = value;
                this.RaisePropertyChanged("ShowCompleted");
                this.RaisePropertyChanged("DeleteColumnVisibility");
                this.LoadData();
            }
        }

        /// <summary>
        /// Visible only while completed schedules are hidden, so deletion is offered just for the
        /// list that a false ShowCompleted returns.
        /// </summary>
        public Visibility DeleteColumnVisibility 
        {
            get
            {
                if(ShowCompleted == false)
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
        }

        public ICommand CloseWindowCommand { get; }
        public ICommand DeleteCommand { get; }
    }

    /// <summary>
    /// One bound row per schedule; each setter raises PropertyChanged only when the value actually
    /// changes.
    /// </summary>
    public class SMSScheduleViewModel : ViewModelBase
    {
        public SMSScheduleViewModel() { }

        private int _SMSScheduleID;
        public int SMSScheduleID
        {
            get { return _SMSScheduleID; }
            set
            {
                if (_SMSScheduleID != value)
                {
                    _SMSScheduleID = value;
                    this.RaisePropertyChanged("SMSScheduleID");
                }
            }
        }

        private DateTime _SMSscheduleDateTime;
        public DateTime SMSscheduleDateTime
        {
            get { return _SMSscheduleDateTime; }
            set 
            {
                if (_SMSscheduleDateTime != value)
                {
                    _SMSscheduleDateTime = value;
                    this.RaisePropertyChanged("SMSscheduleDateTime");
                }
            }
        }

        private string _FirstName;
        public string firstName
        {
            get { return _FirstName; }
            set 
            {
                if (_FirstName != value)
                {
                    _FirstName = value;
                    this.RaisePropertyChanged("firstName");
                }
            }
        }

        private string _LastName;
        public string lastName
        {
            get { return _LastName; }
            set 
            {
                if (_LastName != value)
                {
                    _LastName = value;
                    this.RaisePropertyChanged("lastName");
                }
            }
        }

        private string _MessageText;
        public string messageText
        {
            get { return _MessageText; }
            set 
            {
                if (_MessageText != value)
                {
                    _MessageText = value;
                    this.RaisePropertyChanged("messageText");
                }
            }
        }

        private SMSScheduleStatus _Status;
        public SMSScheduleStatus Status 
        {
            get { return _Status; }
            set 
            {
                if (_Status != value)
                {
                    _Status = value;
                    this.RaisePropertyChanged("Status");
                }
            }
        }

        /// <summary>
        /// Computed from Status on each read, giving the enum member's name.
        /// </summary>
        public string StatusString
        {
            get { return Status.ToString(); }
        }
    }
}
