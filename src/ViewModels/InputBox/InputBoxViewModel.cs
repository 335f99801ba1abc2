using CommunityToolkit.Mvvm.Input;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.InputBox
{
    /// <summary>
    /// Represents the ViewModel class responsible for managing the logic and behavior of the input box.
    /// This class is associated with the input box window and acts as an intermediary between the view and the data model.
    /// It provides properties and commands to handle the input values and user interactions within the input box window.
    /// </summary>
    public class InputBoxViewModel : ViewModelBase
    {
        public Window currentWindow;
        /// <summary>
        /// type is accepted but not stored, so every box behaves as plain text input.
        /// </summary>
        public InputBoxViewModel(string message, Window _currentWindow, string currentText = "", InputBoxType type = InputBoxType.Text) 
        {
            this.currentWindow = _currentWindow;
            this.Message = message;
            this.Answer = currentText;

            this.OkButtonCommand = new RelayCommand(OkButton);
            this.CancelButtonCommand = new RelayCommand(CancelButton);
        }

        private string _message;
        public string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    RaisePropertyChanged("Message");
                }
            }
        }

        /// <summary>
        /// Callers read Result after the window closes to tell OK from Cancel.
        /// </summary>
        public MessageBoxResult Result { get; set; }

        private string _answer;
        public string Answer
        {
            get { return _answer; }
            set
            {
                if (_answer != value)
                {
                    _answer = value;
                    RaisePropertyChanged("Answer");
                }
            }
        }

        public ICommand OkButtonCommand { get; }
        public ICommand CancelButtonCommand { get; }

        private void OkButton()
        {
            // An empty answer keeps the window open, so OK always comes with a non-empty Answer.
            if (string.IsNullOrEmpty(Answer))
            {
                ViewModels.Common.ServiceManager.ShowNotification("Please input an answer before pressing ok, or press Cancel instead.", Notification.Wpf.NotificationType.Warning);
            }
            else
            {
                this.Result = MessageBoxResult.OK;
                currentWindow.Close();
            }

        }

        private void CancelButton()
        {
            this.Result = MessageBoxResult.Cancel;
            // Cleared so a caller that reads Answer without checking Result gets an empty string.
            Answer = string.Empty;
            currentWindow.Close();
        }
    }
}
