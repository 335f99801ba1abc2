/*
 * Provides two bindable progress dialog models that share one pattern. Each holds its dialog
 * window and the background worker doing the work, and its close command requests cancellation on
 * that worker and then closes the window. The patient allocation model adds four step flags to the
 * progress value and label, while the circular model has only a value and a label. Every setter
 * raises PropertyChanged on each assignment, even when the value is unchanged, and nothing here
 * sets these values itself.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Common
{
    public class PatientAllocationProgressViewModel : ViewModelBase
    {
        /// <summary>
        /// The worker whose CancelAsync the close command calls; it must support cancellation or
        /// that call throws.
        /// </summary>
        BackgroundWorker backgroundWorker;
        Window curWindow;

        bool _CancelledLoading;
        Int32 _ProgressValue;
        /// <summary>
        /// SMSSent to ReAddSMSSent are plain bound flags with no logic here; the caller sets each one
        /// as that step of a patient's allocation is done.
        /// </summary>
        bool _SMSSent;
        bool _OrderAllocated;
        bool _PatientReAdded;
        bool _ReAddSMSSent;
        string _ProgressLabel;

        public PatientAllocationProgressViewModel(Window _curWindow, BackgroundWorker _backgroundWorker)
        {
            backgroundWorker = _backgroundWorker;
            curWindow = _curWindow;

            CloseCommand = new RelayCommand(CloseWindow);
        }

        public ICommand CloseCommand { get; }
        /// <summary>
        /// Cancellation is only requested: the worker keeps running until its own code checks
        /// CancellationPending, while the window closes at once.
        /// </summary>
        private void CloseWindow()
        {
            backgroundWorker.CancelAsync();
            curWindow.Close();
        }

        /// <summary>
        /// CloseWindow never sets this; the caller owns the flag.
        /// </summary>
        public bool CancelledLoading
        {
            get { return _CancelledLoading; }
            set
            {
                _CancelledLoading = value;
                RaisePropertyChanged("CancelledLoading");
            }
        }

        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public Int32 ProgressValue
        {
            get { return _ProgressValue; }
            set
            {
                _ProgressValue = value;
                RaisePropertyChanged("ProgressValue");
            }
        }

        public bool SMSSent
        {
            get { return _SMSSent; }
            set
            {
                _SMSSent = value;
                RaisePropertyChanged("SMSSent");
            }
        }

        public bool OrderAllocated
        {
            get { return _OrderAllocated; }
            set
            {
                _OrderAllocated = value;
                RaisePropertyChanged("OrderAllocated");
            }
        }

        public bool PatientReAdded
        {
            get { return _PatientReAdded; }
            set
            {
                _PatientReAdded = value;
                RaisePropertyChanged("PatientReAdded");
            }
        }

        public bool ReAddSMSSent
        {
            get { return _ReAddSMSSent; }
            set
            {
                _ReAddSMSSent = value;
                RaisePropertyChanged("ReAddSMSSent");
            }
        }

        /// <summary>
        /// Free text shown with the progress; it stays null until the caller sets it.
        /// </summary>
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
    /// Follows the same close and cancellation rules as the patient allocation model above, without
    /// the step flags.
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
