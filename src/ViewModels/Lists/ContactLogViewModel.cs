/*
 * Loads and pages contact log entries for one of four search types set at construction. The All
 * type sends the date, last name and page number, and reads back the entries and the total page
 * count. The Order, WaitingList and ScriptNumber types each post the search ID to their own
 * endpoint and get one unpaged list back. loadData runs once from the constructor and again from
 * filter and the page commands, and the visibility properties hide search fields and columns that
 * do not apply to the chosen type.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ContactLogViewModel : ViewModelBase
    {
        System.Windows.Window curWindow;

        /// <summary>
        /// Only the Order, WaitingList and ScriptNumber searches send this; it defaults to an empty
        /// string.
        /// </summary>
        public string searchID;

        ContactLogSearchTypeEnum _logType;
        /// <summary>
        /// Defaults to seven days before the moment the view model is built, and with All it
        /// reaches the server through dateSearch.
        /// </summary>
        DateTime _dateSearchInput = DateTime.Now.AddDays(-7);
        string _lastName = string.Empty;

        List<ContactLogDataViewModel> _listData;
        string _pagesText;

        /// <summary>
        /// Page numbers start at 1. totalPages stays 1 for every type except All, so the page
        /// commands do nothing for the other types.
        /// </summary>
        private int pageNumber = 1;
        private int totalPages = 1;

        public ContactLogViewModel(System.Windows.Window _curWindow, ContactLogSearchTypeEnum _logType, string _searchID = "")
        {
            this.curWindow = _curWindow;
            this.logType = _logType;

            this.searchID = _searchID;

            // The first load runs before the commands are created and uses the log type and search
            // ID set just above.
            loadData();

            filterCommand = new RelayCommand(filter);
            closeCommand = new RelayCommand(closeWindow);
            pageRightCommand = new RelayCommand(pageRight);
            pageLeftCommand = new RelayCommand(pageLeft);
        }

        public ICommand filterCommand { get; }
        public ICommand closeCommand { get; }
        public ICommand pageRightCommand { get; }
        public ICommand pageLeftCommand { get; }

        private void closeWindow()
        {
            this.curWindow.Close();
        }

        private void filter()
        {
            // A new search starts again at its first page.
            pageNumber = 1;
            this.loadData();
        }

        private void pageLeft()
        {
            // Moves back only from page 2 or higher, so the page number never drops to 0.
            if(pageNumber >= 2)
            {
                pageNumber--;
                this.loadData();
            }
        }

        private void pageRight()
        {
            // For example, on page 3 of 3 nothing happens, while on page 2 of 3 page 3 is loaded.
            if (pageNumber < totalPages)
            {
                pageNumber++;
                this.loadData();
            }
        }

        private void loadData()
        {
            switch (logType)
            {
                // An unlisted type returns without loading and leaves listData as it was.
                default:
                    return;
                case ContactLogSearchTypeEnum.All:
                    Models.contactLogSearch req = new Models.contactLogSearch()
                    {
                        dateSearch = this.dateSearch,
                        pageNumber = this.pageNumber,
                        lastName = this.lastName
                    };
                    // The reply gives both this page's entries and the total page count that
                    // pageRight checks against.
                    var res = CalnetecApi.Select<Models.ContactLogResponse>(RestSharp.Method.Post, APICalls.ContactLog.GetAllData, "", req);
                    this.listData = Classes.Automapper.Map<List<ContactLogDataViewModel>>(res.contactLogList);
                    totalPages = res.totalPages;
                    // For example, page 2 of 5 shows "2 of 5"; only the All search sets this text.
                    pagesText = String.Format("{0} of {1}", pageNumber, totalPages);
                    break;
                case ContactLogSearchTypeEnum.Order:
                    Models.contactLogIDSeach reqOrder = new Models.contactLogIDSeach()
                    {
                        searchID = this.searchID
                    };
                    // The ID searches return a bare list with no paging data, so totalPages and
                    // pagesText keep their earlier values.
                    var resOrder = CalnetecApi.Select<List<Models.contactLogData>>(RestSharp.Method.Post, APICalls.ContactLog.GetOrderData, "", reqOrder);
                    this.listData = Classes.Automapper.Map<List<ContactLogDataViewModel>>(resOrder);
                    break;
                case ContactLogSearchTypeEnum.WaitingList:
                    Models.contactLogIDSeach reqWaiting = new Models.contactLogIDSeach()
                    {
                        searchID = this.searchID
                    };
                    var reqWaitingRes = CalnetecApi.Select<List<Models.contactLogData>>(RestSharp.Method.Post, APICalls.ContactLog.GetOrderBatchData, "", reqWaiting);
                    this.listData = Classes.Automapper.Map<List<ContactLogDataViewModel>>(reqWaitingRes);
                    break;
                case ContactLogSearchTypeEnum.ScriptNumber:
                    Models.contactLogIDSeach reqScriptNumber = new Models.contactLogIDSeach()
                    {
                        searchID = this.searchID
                    };
                    var reqScriptNumberRes = CalnetecApi.Select<List<Models.contactLogData>>(RestSharp.Method.Post, APICalls.ContactLog.GetByScriptNumber, "", reqScriptNumber);
                    this.listData = Classes.Automapper.Map<List<ContactLogDataViewModel>>(reqScriptNumberRes);
                    break;
            }
        }

        public ContactLogSearchTypeEnum logType
        {
            get { return _logType;}
            set 
            { 
                _logType = value;
                this.RaisePropertyChanged("logType");
                // searchDetailsVis is derived from logType, so it is notified here as well.
                this.RaisePropertyChanged("searchDetailsVis");
            }
        }

        public DateTime dateSearchInput
        {
            get { return _dateSearchInput; }
            set
            {
                _dateSearchInput = value;
                this.RaisePropertyChanged("dateSearchInput");
            }
        }

        /// <summary>
        /// Recomputed from dateSearchInput through ToMySQLString on every read, so the next load
        /// picks up a changed date without extra steps.
        /// </summary>
        public string dateSearch { get { return dateSearchInput.ToMySQLString(); } }

        public string lastName
        {
            get { return _lastName; }
            set
            {
                _lastName = value;
                this.RaisePropertyChanged("lastName");
            }
        }

        public List<ContactLogDataViewModel> listData
        {
            get { return _listData; }
            set
            {
                _listData = value;
                this.RaisePropertyChanged("listData");
            }
        }

        public string pagesText
        {
            get { return _pagesText; }
            set
            {
                _pagesText = value;
                this.RaisePropertyChanged("pagesText");
            }
        }

        public Visibility searchDetailsVis
        {
            get
            {
                switch (logType)
                {
                    case ContactLogSearchTypeEnum.All:
                        return Visibility.Visible;
                    default:
                        return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// Order and ScriptNumber searches hide the order number column; every other type shows it.
        /// </summary>
        public Visibility Vis_OrderNumCol
        {
            get
            {
                switch (logType)
                {
                    case ContactLogSearchTypeEnum.Order:
                    case ContactLogSearchTypeEnum.ScriptNumber:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// Only the ScriptNumber search hides the name columns.
        /// </summary>
        public Visibility Vis_NameCols
        {
            get
            {
                switch (logType)
                {
                    case ContactLogSearchTypeEnum.ScriptNumber:
                        return Visibility.Collapsed;
                    default:
                        return Visibility.Visible;
                }
            }
        }
    }
}
