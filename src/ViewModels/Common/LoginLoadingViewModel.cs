/*
 * Backs the login loading window. It picks one set of five captions once at construction and holds
 * five status values that the caller updates as loading goes on. The debug registry flag takes
 * priority; otherwise the theme chooses the Christmas, Easter or default set. Closing the window
 * requests cancellation of the given background worker before the window closes.
 */
using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.Common
{
    public class LoginLoadingViewModel : ViewModelBase
    {
        BackgroundWorker _backgroundWorker;
        Window curWindow;

        List<string> _loadingTexts;
        bool _CancelledLoading;
        /// <summary>
        /// Loading1Status and Loading3Status are nullable and start as false, so they can also hold
        /// null; the other three are plain bools.
        /// </summary>
        bool? _Loading1Status = false;
        bool _Loading2Status;
        bool? _Loading3Status = false;
        bool _Loading4Status;
        bool _Loading5Status;

        public LoginLoadingViewModel(Window _curWindow, BackgroundWorker backgroundWorker)
        {
            _backgroundWorker = backgroundWorker;
            this.curWindow = _curWindow;

            CloseCommand = new RelayCommand(CloseWindow);
            InitializeLoadingTexts();
        }

        /// <summary>
        /// Each caption indexes the chosen list directly, so every list needs at least five entries
        /// or reading Loading5 throws. The null check matters only if no list was assigned, and the
        /// constructor always assigns one.
        /// </summary>
        public string Loading1 { get { return _loadingTexts?[0]; } }
        public string Loading2 { get { return _loadingTexts?[1]; } }
        public string Loading3 { get { return _loadingTexts?[2]; } }
        public string Loading4 { get { return _loadingTexts?[3]; } }
        public string Loading5 { get { return _loadingTexts?[4]; } }

        private void InitializeLoadingTexts()
        {
            // Debug mode returns early, so the theme is not consulted.
            if (CalnetecLocalSettings.RegistryLevel.isDebug)
            {
                _loadingTexts = LoadingTextLists.DebugList;
                return;
            }
            switch (CalnetecLocalSettings.RegistryLevel.Theme)
            {
                case ThemeEnum.Christmas:
                    _loadingTexts = LoadingTextLists.ChristmasList;
                    break;
                case ThemeEnum.Easter:
                    _loadingTexts = LoadingTextLists.EasterList;
                    break;
                default:
                    _loadingTexts = LoadingTextLists.FunnyList;
                    break;
            }
        }

        /// <summary>
        /// Returns the shared static list itself, so changing it would change the captions for
        /// every later instance too.
        /// </summary>
        public List<string> LoadingTexts
        {
            get { return _loadingTexts; }
        }

        public ICommand CloseCommand { get; }
        /// <summary>
        /// CancelAsync only raises a request that the worker's own code must check. It throws if
        /// the worker was not created with WorkerSupportsCancellation set.
        /// </summary>
        private void CloseWindow()
        {
            _backgroundWorker.CancelAsync();
            curWindow.Close();
        }

        /// <summary>
        /// Set by the caller; CloseWindow does not change it.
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

        public bool? Loading1Status
        {
            get { return _Loading1Status; }
            set
            {
                _Loading1Status = value;
                RaisePropertyChanged("Loading1Status");
            }
        }

        public bool Loading2Status
        {
            get { return _Loading2Status; }
            set
            {
                _Loading2Status = value;
                RaisePropertyChanged("Loading2Status");
            }
        }

        public bool? Loading3Status
        {
            get { return _Loading3Status; }
            set
            {
                _Loading3Status = value;
                RaisePropertyChanged("Loading3Status");
            }
        }

        public bool Loading4Status
        {
            get { return _Loading4Status; }
            set
            {
                _Loading4Status = value;
                RaisePropertyChanged("Loading4Status");
            }
        }

        public bool Loading5Status
        {
            get { return _Loading5Status; }
            set
            {
                _Loading5Status = value;
                RaisePropertyChanged("Loading5Status");
            }
        }
    }
}
