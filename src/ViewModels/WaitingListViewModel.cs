/*
 * Carries one waiting list for binding in both the list window and the edit dialog. Most
 * properties store the value and always raise a notification, with no equality check. itemName
 * also converts its input to title case on the way in. Several read-only strings derive display
 * values: trackCollectionsTick comes from its flag, and the three SMS...Modified properties
 * compare each custom SMS text with the pharmacy default for the matching SMSType in
 * CalnetecMasterSettings.
 */
using SpecialOrders_Calnetec.Models;
using System;
using System.Linq;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class WaitingListViewModel : ViewModelBase
    {
        /// <summary>
        /// Stays 0 on a list built in the dialog; WaitingListPageViewModel.CloseButtonText tests
        /// for that value.
        /// </summary>
        int _orderBatchID;
        public int orderBatchID
        {
            get => _orderBatchID;
            set
            {
                _orderBatchID = value;
                RaisePropertyChanged("orderBatchID");
            }
        }

        string _itemName;
        public string itemName
        {
            get => _itemName;
            set
            {
                // Converted before storing, so the getter and checkInputs in
                // WaitingListPageViewModel both see the title-cased text.
                value = value.ToTitleCase();
                _itemName = value;
                RaisePropertyChanged("itemName");
            }
        }

        string _supplier;
        public string supplier
        {
            get => _supplier;
            set
            {
                _supplier = value;
                RaisePropertyChanged("supplier");
            }
        }
        string _comments;
        public string comments
        {
            get => _comments;
            set
            {
                _comments = value;
                RaisePropertyChanged("comments");
            }
        }

        bool _active;
        public bool active
        {
            get => _active;
            set
            {
                _active = value;
                RaisePropertyChanged("active");
            }
        }

        /// <summary>
        /// Set by WaitingListPageViewModel.Insert just before the insert is posted.
        /// </summary>
        DateTime _dateCreated;
        public DateTime dateCreated
        {
            get => _dateCreated;
            set
            {
                _dateCreated = value;
                RaisePropertyChanged("dateCreated");
            }
        }
        /// <summary>
        /// Formatted from dateCreated with ToMySQLString on each read.
        /// </summary>
        public string dateCreatedString
        {
            get
            {
                return dateCreated.ToMySQLString();
            }
        }

        int _currentOrders;
        public int currentOrders
        {
            get => _currentOrders;
            set
            {
                _currentOrders = value;
                RaisePropertyChanged("currentOrders");
            }
        }

        int _totalQuantity;
        public int totalQuantity
        {
            get => _totalQuantity;
            set
            {
                _totalQuantity = value;
                RaisePropertyChanged("totalQuantity");
            }
        }
        bool _trackCollections;
        public bool trackCollections
        {
            get => _trackCollections;
            set
            {
                _trackCollections = value;
                RaisePropertyChanged("trackCollections");
            }
        }
        public string trackCollectionsTick
        {
            get
            {
                // false gives "" and true gives "check", as with the Tick properties on
                // CategoryViewModel.
                if (trackCollections == false)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }

        public string orderListAddedSMSModified
        {
            get
            {
                
                // Looks up the default WaitingListAdded text on every read; equal text gives "",
                // and any difference, including a null custom text against a non-null default,
                // gives "check".
                var defaultSMS = CalnetecMasterSettings.PharmacyCustomSMS.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListAdded)).FirstOrDefault().SMSText;
                if (customAddedSMS == defaultSMS)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        public string orderListReminderSMSModified
        {
            get
            {

                // Same comparison for the reminder text against the WaitingListReminder default.
                var defaultSMS = CalnetecMasterSettings.PharmacyCustomSMS.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListReminder)).FirstOrDefault().SMSText;
                if (customReminderSMS == defaultSMS)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }
        public string orderListArrivedSMSModified
        {
            get
            {

                // Same comparison for the arrival text against the WaitingListArrived default.
                var defaultSMS = CalnetecMasterSettings.PharmacyCustomSMS.Where(p => p.SMSTypeEnum.Equals(SMSType.WaitingListArrived)).FirstOrDefault().SMSText;
                if (customArrivedSMS == defaultSMS)
                {
                    return "";
                }
                else
                {
                    return "check";
                }
            }
        }

        int _ordersRemaining;
        public int ordersRemaining
        {
            get => _ordersRemaining;
            set
            {
                _ordersRemaining = value;
                RaisePropertyChanged("ordersRemaining");
            }
        }
        /// <summary>
        /// Compared with the default by orderListAddedSMSModified; setting it does not notify that
        /// property.
        /// </summary>
        string _customAddedSMS;
        public string customAddedSMS
        {
            get => _customAddedSMS;
            set
            {
                _customAddedSMS = value;
                RaisePropertyChanged("customAddedSMS");
            }
        }
        /// <summary>
        /// Compared with the default by orderListReminderSMSModified.
        /// </summary>
        string _customReminderSMS;
        public string customReminderSMS
        {
            get => _customReminderSMS;
            set
            {
                _customReminderSMS = value;
                RaisePropertyChanged("customReminderSMS");
            }
        }
        /// <summary>
        /// Compared with the default by orderListArrivedSMSModified.
        /// </summary>
        string _customArrivedSMS;
        public string customArrivedSMS
        {
            get => _customArrivedSMS;
            set
            {
                _customArrivedSMS = value;
                RaisePropertyChanged("customArrivedSMS");
            }
        }
    }
}
