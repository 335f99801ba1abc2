using CommunityToolkit.Mvvm.Input;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Common
{
    /// <summary>
    /// Progress window state for patient allocation; the worker that does the work is owned by the
    /// caller.
    /// </summary>
    public class PatientAllocationProgressViewModel : ViewModelBase
    {
        BackgroundWorker backgroundWorker;
        Window curWindow;

        bool _CancelledLoading;
        Int32 _ProgressValue;
        /// <summary>
        /// Variable1 to Variable4 are plain bound flags with no logic here; their meaning is set by
        /// the caller.
        /// </summary>
        bool _Variable1;
        bool _Variable2;
        bool _Variable3;
        bool _Variable4;
        string _ProgressLabel;

        public PatientAllocationProgressViewModel(Window _curWindow, BackgroundWorker _backgroundWorker)
        {
            backgroundWorker = _backgroundWorker;
            curWindow = _curWindow;

            CloseCommand = new RelayCommand(CloseWindow);
        }

        public ICommand CloseCommand { get; }
        /// <summary>
        /// Cancelling only requests a stop; the worker must check CancellationPending itself and
        /// may still be running after the window closes. CancelAsync throws if the worker was not
        /// created with WorkerSupportsCancellation.
        /// </summary>
        private void CloseWindow()
        {
            backgroundWorker.CancelAsync();
            curWindow.Close();
        }

        public bool CancelledLoading
        {
            get { return _CancelledLoading; }
            set
            {
                _CancelledLoading = value;
                RaisePropertyChanged("CancelledLoading");
            }
        }

        public Int32 ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        public bool Variable1
        {
            get { return _Variable1; }
            set
            {
                _Variable1 = value;
                RaisePropertyChanged("Variable1");
            }
        }

        public bool Variable2
        {
            get { return _Variable2; }
            set
            {
                _Variable2 = value;
                RaisePropertyChanged("Variable2");
            }
        }

        public bool Variable3
        {
            get { return _Variable3; }
            set
            {
                _Variable3 = value;
                RaisePropertyChanged("Variable3");
            }
        }

        public bool Variable4
        {
            get { return _Variable4; }
            set
            {
                _Variable4 = value;
                RaisePropertyChanged("Variable4");
            }
        }

        public string ProgressLabel
        {
            get { return _ProgressLabel; }
            set
            {
                _ProgressLabel = value;
                RaisePropertyChanged("ProgressLabel");
            }
        }
    }

    /// <summary>
    /// Same close and cancel behaviour as the allocation dialog, with only a value and a label.
    /// </summary>
    public class CircularProgressDialogViewModel : ViewModelBase
    {
        BackgroundWorker backgroundWorker;
        Window curWindow;

        bool _CancelledLoading;
        int _ProgressValue;
        string _ProgressLabel;

        public CircularProgressDialogViewModel(Window _curWindow, BackgroundWorker _backgroundWorker)
        {
            backgroundWorker = _backgroundWorker;
            curWindow = _curWindow;

            CloseCommand = new RelayCommand(CloseWindow);
        }

        public ICommand CloseCommand { get; }
        /// <summary>
        /// Asks the worker to stop, then closes without waiting for it to finish.
        /// </summary>
        private void CloseWindow()
        {
            backgroundWorker.CancelAsync();
            curWindow.Close();
        }

        public bool CancelledLoading
        {
            get { return _CancelledLoading; }
            set
            {
                _CancelledLoading = value;
                RaisePropertyChanged("CancelledLoading");
            }
        }

        public int ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        public string ProgressLabel
        {
            get { return _ProgressLabel; }
            set
            {
                _ProgressLabel = value;
                RaisePropertyChanged("ProgressLabel");
            }
        }
    }
}
