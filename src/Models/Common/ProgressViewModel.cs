/*
 * Holds progress-display state for WPF binding: a percentage, an optional message and a
 * show-percentage flag. It also offers Visibility properties derived from the message, from the
 * flag and from a cancel option that is fixed off. Setters ignore unchanged values and notify both
 * the property and any Visibility computed from it.
 */
using System;
using System.Windows;
using PH.Common.Extensions;

namespace SpecialOrders_Calnetec.Models.Common
{
    public class ProgressViewModel : BaseViewModel
    {
        private int _progress;
        private string _message;
        private bool _showPercentage
 = true;

        public int Progress
        {
            get => _progress;
            set
            {
                // Clamps before comparing, so -5 stores 0 and 150 stores 100; a clamped value
                // equal to the current one raises no notification.
                int val = value < 0 ? 0 : value > 100 ? 100 : value;

                if (val == _progress) return;

                _progress = val;
                OnPropertyChanged(nameof(Progress));
            }
        }

        public string Message
        {
            get => _message; set
            {
                if (value == _message) return;

                _message = value;
                OnPropertyChanged(nameof(Message));
                // MessageVisibility is computed from Message, so without this notification the
                // view would keep a stale visibility.
                OnPropertyChanged(nameof(MessageVisibility));
            }
        }

        public bool CanCancel
        {
            // Fixed at false, so CancelVisibility is always Collapsed.
            get { return false; }
        }

        public bool ShowPercentage
        {
            get { return _showPercentage; }
            set
            {
                if (value == _showPercentage) return;

                _showPercentage = value;
                OnPropertyChanged(nameof(ShowPercentage));
                OnPropertyChanged(nameof(ShowPercentageVisibility));
            }
        }

        public Visibility CancelVisibility
        {
            get => CanCancel ? Visibility.Visible : Visibility.Collapsed;
        }

        public Visibility MessageVisibility
        {
            get => string.IsNullOrEmpty(Message) ? Visibility.Collapsed : Visibility.Visible;
        }

        public Visibility ShowPercentageVisibility
        {
            get => !ShowPercentage ? Visibility.Collapsed : Visibility.Visible;
        }
    }
}
