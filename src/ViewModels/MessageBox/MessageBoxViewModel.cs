/*
 * Drives a custom message box window. The caller passes the message, title, owning window, a
 * standard MessageBoxButton set, a bug-report flag and optional text for a third button. The label
 * and visibility getters derive everything from ButtonType, so the same three button slots show
 * OK, OK/Cancel, Yes/No or Yes/No/Cancel. Each button command stores a MessageBoxResult in Result
 * and closes the window, and the caller reads Result afterward. If the window closes without a
 * button press, Result keeps its default value, MessageBoxResult.None.
 */
using CommunityToolkit.Mvvm.Input;
using System;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec.ViewModels.MessageBox
{
    public class MessageBoxViewModel : ViewModelBase
    {

        /// <summary>
        /// Every button command closes this window.
        /// </summary>
        public Window currentWindow;
        /// <summary>
        /// These flags and the third-button text are fixed at construction, so the getters that
        /// read them never need change notification.
        /// </summary>
        private bool IsBugReport;
        private bool isTriplicate;
        private string Text_Triplicate;


        public MessageBoxViewModel(string message, Window _currentWindow, MessageBoxButton _btnType, bool _IsBugReport, string _title, string TriplicateButton)
        {
                Text_Triplicate = TriplicateButton;
                // A non-empty TriplicateButton turns the right slot into a labelled third button
                // whatever ButtonType is. Null or empty text leaves ButtonType in control of that
                // slot.
                isTriplicate = !string.IsNullOrEmpty(Text_Triplicate);

                currentWindow = _currentWindow;
                ButtonType = _btnType;
                QuestionMessage = message;
                IsBugReport = _IsBugReport;
                MessageBoxTitle = _title;

            CenterButtonCommand = new RelayCommand(CenterButton);
            RightButtonCommand = new RelayCommand(RightButton);
            LeftButtonCommand = new RelayCommand(LeftButton);

            ReportBugCommand = new RelayCommand(ReportBug);

        }
        private void ReportBug()
        {
            // Opens a fixed bug-report form address through Utility.openURL. The message box
            // itself stays open.
            Utility.openURL("https://forms.gle/BUG_REPORT_FORM_ID");
        }

        /// <summary>
        /// The bug-report button is shown only when the caller asked for a bug-report message.
        /// </summary>
        public Visibility BugButtonVisibility
        {
            get
            {
               if (IsBugReport == false)
               {
                    return Visibility.Collapsed;
               }
                else
                {
                    return Visibility.Visible;
                }
          
            }
            
        }

        #region Buttons Pressed
        /// <summary>
        /// Left is the affirmative slot: it gives OK for OK and OKCancel, and Yes for YesNo and
        /// YesNoCancel. Any other value leaves Result unchanged, but the window still closes.
        /// </summary>
        private void LeftButton()
        {

            switch (this.ButtonType)
            {
                case MessageBoxButton.OK:
                    Result = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.OKCancel:
                    Result = MessageBoxResult.OK;
                    break;
                case MessageBoxButton.YesNoCancel:
                    Result = MessageBoxResult.Yes;
                    break;
                case MessageBoxButton.YesNo:
                    Result = MessageBoxResult.Yes;
                    break;
                default:
                    break;
            }
           

            currentWindow.Close();
        }

        /// <summary>
        /// The right slot always reports Cancel, including when it carries the caller's
        /// third-button text. A caller that supplies that text therefore gets Cancel back when it
        /// is pressed.
        /// </summary>
        private void RightButton()
        {
            Result = MessageBoxResult.Cancel;
            currentWindow.Close();
        }

        /// <summary>
        /// The centre slot is visible for YesNo and YesNoCancel, the two standard sets that label
        /// it No, so it reports No.
        /// </summary>
        private void CenterButton()
        {
            Result = MessageBoxResult.No;
            currentWindow.Close();
        }
        #endregion

        #region Properties
        string _MessageBoxTitle;
        string _questionMessage;
        MessageBoxResult _result;
        MessageBoxButton _buttonType;
        public string MessageBoxTitle
        {
            get
            {
                return _MessageBoxTitle;
            }
            set
            {
                _MessageBoxTitle = value;
                RaisePropertyChanged("MessageBoxTitle");
            }
        }

        /// <summary>
        /// Collapses the title area when the title passed in was null or empty.
        /// </summary>
        public Visibility Vis_Title
        {
            get
            {
                if (string.IsNullOrEmpty(MessageBoxTitle))
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Returns "No" for YesNo and YesNoCancel. For OK and OKCancel it returns an empty string,
        /// and CenterButtonVisibility collapses the slot.
        /// </summary>
        public string CenterButtonContent
        {
            get
            {
                string result;

                
                switch (ButtonType)
                {
                    case MessageBoxButton.YesNo:
                        result = "No";
                        break;
                    case MessageBoxButton.YesNoCancel:
                        result = "No";
                        break;
                    default:
                        result = String.Empty;
                        break;
                }

              
                return result;
            }

        }

         public string RightButtonContent
        {
           
            get
            {
                // Third-button text takes priority over the ButtonType label. For example, OK plus
                // a third-button label shows OK on the left and that label on the right.
                if (this.isTriplicate == true)
                {
                    return this.Text_Triplicate;
                }

                string result;

                switch (ButtonType)
                {
                    case MessageBoxButton.OKCancel:
                        result = "Cancel";
                        break;
                    case MessageBoxButton.YesNoCancel:
                        result = "Cancel";
                        break;
                    default:
                        result = String.Empty;
                        break;
                }
                return result;
            }

        }

        /// <summary>
        /// Gives a label for each of the four standard button sets, so the left slot always has
        /// text for them.
        /// </summary>
        public string LeftButtonContent
        {
            get
            {
                string result;

                switch (ButtonType)
                {
                    case MessageBoxButton.OK:
                        result = "OK";
                        break;
                    case MessageBoxButton.OKCancel:
                        result = "OK";
                        break;
                    case MessageBoxButton.YesNoCancel:
                        result = "Yes";
                        break;
                    case MessageBoxButton.YesNo:
                        result = "Yes";
                        break;
                    default:
                        result = String.Empty;
                        break;
                }

                return result;
            }

        }
        public Visibility CenterButtonVisibility
        {
            get
            {
                switch (ButtonType)
                {
                    case MessageBoxButton.OK:
                        return Visibility.Collapsed;
                    case MessageBoxButton.OKCancel:
                        return Visibility.Collapsed;
          
                    default:
                        return Visibility.Visible;
                }
                
            }

        }
        /// <summary>
        /// Visible when there is a third button, or for OKCancel and YesNoCancel. For example,
        /// YesNo with no third-button text shows only Yes and No.
        /// </summary>
        public Visibility RightButtonVisibility
        {
            get
            {
                if (this.isTriplicate == true)
                {
                    return Visibility.Visible;
                }

 
                switch (ButtonType)
                {
                    case MessageBoxButton.OKCancel:
                        return Visibility.Visible;
                    case MessageBoxButton.YesNoCancel:
                        return Visibility.Visible;
                   
                    default:
                        return Visibility.Collapsed;
                }
                
            }

        }
        public string QuestionMessage
        {
            get
            {
                return _questionMessage;
            }
            set
            {
                // Change notification is raised only when the text actually differs.
                if (_questionMessage != value)
                {
                    _questionMessage = value;
                    RaisePropertyChanged("QuestionMessage");
                }
            }
        }
        /// <summary>
        /// Set only by the button commands and read by the caller after the window closes. No
        /// notification is raised.
        /// </summary>
        public MessageBoxResult Result
        {
            get
            {
                return _result;
            }
            set
            {
                _result = value;
            }
        }
        /// <summary>
        /// ButtonType must be set before the window binds. The label and visibility getters read
        /// it, and setting it later raises nothing for them.
        /// </summary>
        public MessageBoxButton ButtonType
        {
            get
            {
                return _buttonType;
            }
            set
            {
                _buttonType = value;
            }
        }
        public ICommand LeftButtonCommand { get; }
        public ICommand RightButtonCommand { get; }
        public ICommand CenterButtonCommand { get; }

        public ICommand ReportBugCommand { get; }

        #endregion
    }
}
