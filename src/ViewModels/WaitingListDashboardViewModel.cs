/*
 * Holds a bindable list of waiting-list view models for a dashboard; the constructor loads
 * nothing, so waitingLists stays null until assigned, and every assignment raises a change notice.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class WaitingListDashboardViewModel : ViewModelBase, INotifyPropertyChanged
    {
        public Window currentWindow;

        private List<WaitingListViewModel> _waitingLists;

        public WaitingListDashboardViewModel()
        {

        }

        #region Properties        
        public List<WaitingListViewModel> waitingLists
        {
            get { return _waitingLists; }
            set
            {
                _waitingLists = value;
                RaisePropertyChanged("waitingLists");
            }
        }       
        #endregion Properties
    }
}
