/*
 * Represents one patient order for selection and messaging, exposing the patient, item and contact
 * data that the IOrderSMSModel members need. Every setter stores its value and raises a change
 * notification without checking whether the value changed. Selection state, a repeat flag and two
 * result flags sit beside the SMS fields, and clearing IsSelected also clears isRepeat. Several
 * interface members return fixed values: chemOrderID is 0, isBackorder is false, and both dates
 * are null.
 */
using CommunityToolkit.Mvvm.Input;
using Notification.Wpf;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using System;
using System.Windows;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class PatientAllocationListViewModel : ViewModelBase, IOrderSMSModel
    {
        private bool _IsSelected;
        public bool IsSelected
        {
            get { return _IsSelected; }
            // Both notifications are raised on every assignment, even when isRepeat did not
            // change, so a bound repeat control always shows that deselecting clears it. Selecting
            // a row leaves isRepeat as it was.
            set { _IsSelected = value; if (!value) { isRepeat = false; } RaisePropertyChanged(nameof(IsSelected)); RaisePropertyChanged(nameof(isRepeat)); }
        }
        private bool _ReAddSuccess;
        public bool ReAddSuccess
        {
            get { return _ReAddSuccess; }
            set { _ReAddSuccess = value; RaisePropertyChanged(nameof(ReAddSuccess)); }
        }
        private bool _ContactSuccess;
        public bool ContactSuccess
        {
            get { return _ContactSuccess; }
            set { _ContactSuccess = value; RaisePropertyChanged(nameof(ContactSuccess)); }
        }
        #region SMS Model
        /// <summary>
        /// batchOrderID and orderBatchID are separate fields; setting one does not change the
        /// other.
        /// </summary>
        private int _batchOrderID;
        public int batchOrderID
        {
            get { return _batchOrderID; }
            set { _batchOrderID = value; RaisePropertyChanged(nameof(batchOrderID)); }
        }

        private string _firstName;
        public string firstName
        {
            get { return _firstName; }
            set { _firstName = value; RaisePropertyChanged(nameof(firstName)); }
        }

        private string _lastName;
        public string lastName
        {
            get { return _lastName; }
            set { _lastName = value; RaisePropertyChanged(nameof(lastName)); }
        }

        private string _itemName;
        public string itemName
        {
            get { return _itemName; }
            set { _itemName = value; RaisePropertyChanged(nameof(itemName)); }
        }

        private string _phone;
        public string phone
        {
            get { return _phone; }
            set { _phone = value; RaisePropertyChanged(nameof(phone)); }
        }

        private int _contactPrefID;
        public int contactPrefID
        {
            get { return _contactPrefID; }
            set { _contactPrefID = value; RaisePropertyChanged(nameof(contactPrefID)); }
        }

        private int _itemQuantity;
        public int itemQuantity
        {
            get { return _itemQuantity; }
            set { _itemQuantity = value; RaisePropertyChanged(nameof(itemQuantity)); }
        }

        private int _orderBatchID;
        public int orderBatchID
        {
            get { return _orderBatchID; }
            set { _orderBatchID = value; RaisePropertyChanged(nameof(orderBatchID)); }
        }

        private string _contactType;
        public string contactType
        {
            get { return _contactType; }
            set { _contactType = value; RaisePropertyChanged(nameof(contactType)); }
        }

        private bool _priorityPx;
        public bool priorityPx
        {
            get { return _priorityPx; }
            set { _priorityPx = value; RaisePropertyChanged(nameof(priorityPx)); }
        }

        /// <summary>
        /// Nullable, so this can hold null instead of a staff ID.
        /// </summary>
        private int? _staffID;
        public int? staffID
        {
            get { return _staffID; }
            set { _staffID = value; RaisePropertyChanged(nameof(staffID)); }
        }

        private bool _isRepeat;
        public bool isRepeat
        {
            get { return _isRepeat; }
            set { _isRepeat = value; RaisePropertyChanged(nameof(isRepeat)); }
        }

        /// <summary>
        /// Read-only and fixed at 0. There is no setter, so it cannot be assigned.
        /// </summary>
        public int chemOrderID
        {
            get
            {
                return 0;
            }
        }
        public bool isBackorder
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Derived from priorityPx and computed on each read: it returns "b" when the flag is set
        /// and an empty string otherwise. Setting priorityPx raises no notification for this
        /// property, so a binding to it refreshes only when something else raises one.
        /// </summary>
        public string priorityPxTick
        {
            get
            {
                if (priorityPx)
                {
                    return "b";
                }
                return "";
            }
        }

        /// <summary>
        /// Fixed at null, as is receivedDate; neither one has a backing field.
        /// </summary>
        public DateTime? etaMaxDate
        {
            get
            {
                return null;
            }
        }
        public DateTime? receivedDate
        {
            get
            {
                return null;
            }
        }
        #endregion
    }
}
