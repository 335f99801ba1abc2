/*
 * Lists schedules for viewing, opening and adding. loadData fetches the list with a flag derived
 * from the checkbox and sorts it by next date. Open and Add show ScheduleDetails modally and
 * reload when it closes. Ticking the checkbox swaps which column is visible and reloads.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class ScheduleControlListViewModel : ViewModelBase
    {
        Window currentWindow;

        private List<ScheduleViewModel> _ScheduleList;

        public ScheduleControlListViewModel(Window _currentWindow)
        {

            currentWindow = _currentWindow;

            OpenCommand = new RelayCommand<ScheduleViewModel>(Open);
            CloseCommand = new RelayCommand(CloseWindow);
            AddCommand = new RelayCommand(Add);
            loadData();
        }

        private void loadData()
        {
            // The request parameter is the negation of IsChecked_ShowDeactivated as text: "True"
            // when the box is clear, "False" when it is ticked.
            List<ScheduleViewModel> scheduleList = Automapper.Map<List<ScheduleViewModel>>(CalnetecApi.Select<List<Schedule>>(RestSharp.Method.Get, APICalls.Schedules.GetList, (!IsChecked_ShowDeactivated).ToString()));

            // Sorted by next schedule date, earliest first; a null result from the API leaves
            // ScheduleList null.
            ScheduleList = scheduleList?.OrderBy(x => x.nextScheduleDate).ToList(); 
        }

        public List<ScheduleViewModel> ScheduleList
        {
            get => _ScheduleList;
            set
            {
                if (_ScheduleList != value)
                {
                    _ScheduleList = value;
                    RaisePropertyChanged("ScheduleList");
                }
            }
        }

        public ICommand OpenCommand { get; }
        public ICommand CloseCommand { get; }
        public ICommand AddCommand { get; }

        private void CloseWindow()
        {
            currentWindow.Close();
        }

        private void Open(ScheduleViewModel SelectedSchedule)
        {
            // Open passes the selected schedule's ID, while Add uses the constructor with no
            // arguments; both wait for the modal dialog and then reload.
            ScheduleDetails frmScheduleDetails = new ScheduleDetails(SelectedSchedule.scheduleID);
            frmScheduleDetails.ShowDialog();
            loadData();
        }

        private void Add()
        {
            ScheduleDetails frmScheduleDetails = new ScheduleDetails();
            frmScheduleDetails.ShowDialog();
            loadData();
        }

        public bool IsChecked_ShowDeactivated
        {
            get { return _IsChecked_ShowDeactivated; }
            set
            {
                _IsChecked_ShowDeactivated = value;
                RaisePropertyChanged("IsChecked_ShowDeactivated");
                RaisePropertyChanged("Vis_DeletedCol");
                RaisePropertyChanged("Vis_NextSchedCol");

                // Every assignment reloads from the server, even one that sets the value it
                // already had.
                loadData();
            }
        }

        /// <summary>
        /// This column and Vis_NextSchedCol depend on the same flag in opposite ways, so exactly
        /// one of the two is visible at a time.
        /// </summary>
        public Visibility Vis_DeletedCol
        {
            get
            {
                if (IsChecked_ShowDeactivated)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }

        public Visibility Vis_NextSchedCol
        {
            get
            {
                if (!IsChecked_ShowDeactivated)
                    return Visibility.Visible;
                return Visibility.Collapsed;
            }
        }
        private bool _IsChecked_ShowDeactivated;
    }
}
