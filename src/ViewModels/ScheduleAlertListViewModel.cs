/*
 * Lists schedules that are due today or overdue and lets the user act on each one. loadData
 * fetches the alert schedules, filters and sorts them, and maps them to ScheduleViewModel rows.
 * Create opens an order form prefilled from the schedule, and Skip moves the schedule to its next
 * date on the server. Both actions reload the list afterwards, so the rows reflect the change.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class ScheduleAlertListViewModel : ViewModelBase
    {
        Window currentWindow;
        private List<ScheduleViewModel> _ScheduleList = new List<ScheduleViewModel>();

        public ScheduleAlertListViewModel(Window _currentWindow)
        {
            currentWindow = _currentWindow;

            CreateCommand = new RelayCommand<ScheduleViewModel>(Create);
            SkipCommand = new RelayCommand<ScheduleViewModel>(Skip);
            CloseCommand = new RelayCommand(CloseWindow);

            loadData();
        }

        private void loadData()
        {
            List<ScheduleViewModel> scheduleList = new List<ScheduleViewModel>();

            List<Schedule> list = CalnetecApi.Select<List<Schedule>>(RestSharp.Method.Get, APICalls.Schedules.GetAlertList, "");

            // Only schedules due today or overdue, sorted by last name then first name. A schedule
            // with no nextScheduleDate is left out. A null list leaves the screen empty.
            if (list != null)
                scheduleList = Automapper.Map<List<ScheduleViewModel>>(list.OrderBy(x => x.lastName).ThenBy(x => x.firstName).Where(x => x.nextScheduleDate?.Date <= DateTime.Today));

            ScheduleList = scheduleList; 
        }

        public List<ScheduleViewModel> ScheduleList
        {
            get => _ScheduleList;
            set
            {
                // Compares references; loadData always builds a new list, so every reload raises
                // the change.
                if (_ScheduleList != value)
                {
                    _ScheduleList = value;
                    RaisePropertyChanged("ScheduleList");
                }
            }
        }

        public ICommand CreateCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand SkipCommand { get; }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void Create(ScheduleViewModel SelectedSchedule)
        {
            // Warns when the order count has reached the limit. A count of 3 with a limit of 3
            // warns; a limit of 0 never warns.
            if(SelectedSchedule.OrderCount == SelectedSchedule.OrderLimit && SelectedSchedule.OrderLimit > 0)
            {
                msgBox.Show(currentWindow, "This is the final request for this patient prior to the schedule being deactivated", System.Windows.MessageBoxButton.OK);
            }

            // The schedule is mapped into a new order for the form; the form is modal, so loadData
            // runs only after it closes.
            OrderViewModel order = Automapper.Map<OrderViewModel>(SelectedSchedule);
            frmOrderMaster frmOrder = new frmOrderMaster(null, null, null, order);
            frmOrder.ShowDialog();
            loadData();
        }

        private void Skip(ScheduleViewModel SelectedSchedule)
        {
            // A once-off schedule has no later date to move to, so it is refused with a notice.
            if(SelectedSchedule.ScheduleType == Models.ScheduleTypes.OnceOff)
            {
                SpecialOrders_Calnetec.ViewModels.Common.ServiceManager.ShowNotification("You cannot advance a Once Off schedule. Please delete instead", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
                return;
            }

            // nextScheduleDate always has a value here, because loadData drops rows without one.
            DateTime newDate = ScheduleCalculator.GetNextDate(SelectedSchedule.ScheduleType, SelectedSchedule.nextScheduleDate.Value, SelectedSchedule.Frequency);

            Models.Requests.ScheduleUpdateNextDate schedUpdate = new Models.Requests.ScheduleUpdateNextDate
            {
                nextScheduleDateString = newDate.ToMySQLString(),
                scheduleID = SelectedSchedule.scheduleID.Value
            };

            // The new date is sent as a ToMySQLString string with the schedule ID. The list
            // reloads whatever the result, so a skipped schedule drops off once its new date is
            // after today.
            if (CalnetecApi.Update(APICalls.Schedules.UpdateNextDate, schedUpdate))
            {
                SpecialOrders_Calnetec.ViewModels.Common.ServiceManager.ShowNotification("Updated next Schedule date to " + newDate.ToShortDateString(), Notification.Wpf.NotificationType.Information, "", Models.Enums.NotificationLayout.Default);
            }
            else
            {
                SpecialOrders_Calnetec.ViewModels.Common.ServiceManager.ShowNotification("Failed to update Schedule to next date", Notification.Wpf.NotificationType.Warning, "", Models.Enums.NotificationLayout.Default);
            }

            loadData();
        }
    }
}
