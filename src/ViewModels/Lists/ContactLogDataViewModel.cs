/*
 * A bindable row for one contact-log entry. Each stored value sits in a field behind a property
 * that raises change notification when set. Two read-only properties derive display text from
 * those values: one describes where the order came from, and the other formats the contact time.
 */
using System.Collections.Generic;
using System.Windows;
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;
using System;

namespace SpecialOrders_Calnetec.ViewModels.Lists
{
    public class ContactLogDataViewModel : ViewModelBase
    {
        private string _messageType;
        private string _firstName;
        private string _lastName;
        private long _orderID;
        /// <summary>
        /// This is nullable, and contactlogOrderDetails treats null like zero or a negative value.
        /// The lifted comparison `null &gt; 0` is false, so that branch is skipped.
        /// </summary>
        private long? _chemOrderID;
        private string _logMessageText;
        private string _logMessageID;
        private bool _contacted;
        private string _contactLog;
        private int _contactType;
        private string _scriptNumber;
        private string _contactReference;
        private DateTime _contactDateTime;
        /// <summary>
        /// This is also nullable, and it is read only after chemOrderID fails its test in
        /// contactlogOrderDetails. Null and zero both fall through to the last case.
        /// </summary>
        private int? _waitingListOrderID;
        /// <summary>
        /// Each setter in this class raises its notification on every assignment, even when the
        /// value is unchanged. The name is passed as a string literal, which must match the
        /// property name exactly or bound controls will not refresh.
        /// </summary>
        public string messageType
        {
            get => _messageType;
            set
            {
                _messageType = value;
                RaisePropertyChanged("messageType");
            }
        }
        public string firstName
        {
            get => _firstName;
            set
            {
                _firstName = value;
                RaisePropertyChanged("firstName");
            }
        }
        public string lastName
        {
            get => _lastName;
            set
            {
                _lastName = value;
                RaisePropertyChanged("lastName");
            }
        }
        public long orderID
        {
            get => _orderID;
            set
            {
                _orderID = value;
                RaisePropertyChanged("orderID");
            }
        }
        public long? chemOrderID
        {
            get => _chemOrderID;
            set
            {
                _chemOrderID = value;
                RaisePropertyChanged("chemOrderID");
            }
        }
        public int? waitingListOrderID
        {
            get => _waitingListOrderID;
            set
            {
                _waitingListOrderID = value;
                RaisePropertyChanged("waitingListOrderID");
            }
        }
        public string logMessageText
        {
            get => _logMessageText;
            set
            {
                _logMessageText = value;
                RaisePropertyChanged("logMessageText");
            }
        }
        public string logMessageID
        {
            get => _logMessageID;
            set
            {
                _logMessageID = value;
                RaisePropertyChanged("logMessageID");
            }
        }
        public bool contacted
        {
            get => _contacted;
            set
            {
                _contacted = value;
                RaisePropertyChanged("contacted");
            }
        }
        public string contactLog
        {
            get => _contactLog;
            set
            {
                _contactLog = value;
                RaisePropertyChanged("contactLog");
            }
        }
        public int contactType
        {
            get => _contactType;
            set
            {
                _contactType = value;
                RaisePropertyChanged("contactType");
            }
        }
        public string scriptNumber
        {
            get => _scriptNumber;
            set
            {
                _scriptNumber = value;
                RaisePropertyChanged("scriptNumber");
            }
        }
        public string contactReference
        {
            get => _contactReference;
            set
            {
                _contactReference = value;
                RaisePropertyChanged("contactReference");
            }
        }
        public DateTime contactDateTime
        {
            get => _contactDateTime;
            set
            {
                _contactDateTime = value;
                RaisePropertyChanged("contactDateTime");
            }
        }

        /// <summary>
        /// Display text for the order column, worked out on every read from chemOrderID and
        /// waitingListOrderID. No setter raises a notification for this property, so a binding
        /// shows a new value only when it reads the property again.
        /// </summary>
        public string contactlogOrderDetails
        {
            get
            {
                // chemOrderID wins when it is positive. For example, chemOrderID 4521 returns
                // "4521" whatever waitingListOrderID holds.
                if (chemOrderID > 0)
                {
                    return chemOrderID.ToString();
                }
                // This is reached only when chemOrderID is null or not positive. With chemOrderID
                // null and waitingListOrderID 7, the result is "Waiting List". With both null or
                // zero, the result is "Speed Scan SMS".
                if (waitingListOrderID > 0)
                {
                    return "Waiting List";
                }
                return "Speed Scan SMS";
            }
        }
        /// <summary>
        /// Formats contactDateTime through the ToMySQLString extension. Like
        /// contactlogOrderDetails, it gets no change notification of its own when contactDateTime
        /// is set.
        /// </summary>
        public string contactDateTimeString
        {
            get
            {
                return contactDateTime.ToMySQLString();
            }
        }
    }
}
