/*
 * Holds the editable fields of one SMS template for data binding: its ID, message text, name, days
 * ahead, scheduled flag, and a chosen hour and minutes. The first five setters raise a change
 * notification only when the value really changes, so assigning the same value again refreshes
 * nothing. SelectedMinutes and SelectedHour raise on every assignment, even an equal one. Each
 * notification passes the property name as a literal string, which must match the property for
 * bindings to refresh.
 */
using SpecialOrders_Calnetec.Classes;
using SpecialOrders_Calnetec.Models;

namespace SpecialOrders_Calnetec.ViewModels
{
    public class SMSTemplateViewModel : ViewModelBase
    {
        private int _smsTemplateID;
        private string _smsText;
        private string _smsTemplateName;
        /// <summary>
        /// Nullable, so null means "not set"; the inequality check on int? treats a move between
        /// null and a number as a change.
        /// </summary>
        private int? _DaysAhead;
        private bool _IsScheduled;
        /// <summary>
        /// Minutes are kept as a string while the hour is a nullable int.
        /// </summary>
        private string _SelectedMinutes;
        private int? _SelectedHour;

        public int SMSTemplateID
        {
            get => _smsTemplateID;
            set
            {
                if (_smsTemplateID != value)
                {
                    _smsTemplateID = value;
                    RaisePropertyChanged("SMSTemplateID");
                }
            }
        }

        public string SMSText
        {
            get => _smsText;
            set
            {
                if (_smsText != value)
                {
                    _smsText = value;
                    RaisePropertyChanged("SMSText");
                }
            }
        }

        public string SMSTemplateName
        {
            get => _smsTemplateName;
            set
            {
                if (_smsTemplateName != value)
                {
                    _smsTemplateName = value;
                    RaisePropertyChanged("SMSTemplateName");
                }
            }
        }

        public int? DaysAhead
        {
            get => _DaysAhead;
            set
            {
                if (_DaysAhead != value)
                {
                    _DaysAhead = value;
                    RaisePropertyChanged("DaysAhead");
                }
            }
        }

        public bool IsScheduled
        {
            get => _IsScheduled;
            set
            {
                if (_IsScheduled != value)
                {
                    _IsScheduled = value;
                    RaisePropertyChanged("IsScheduled");
                }
            }
        }

        public string SelectedMinutes { get => _SelectedMinutes; set { _SelectedMinutes = value; RaisePropertyChanged("SelectedMinutes"); } }
        public int? SelectedHour
        {
            get => _SelectedHour; set { _SelectedHour = value; RaisePropertyChanged("SelectedHour"); }
        }

    }
}
