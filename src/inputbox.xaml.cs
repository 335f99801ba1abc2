/*
 * Prompts for one answer through a bound view model that receives the message, the window, the
 * initial text and the input type. After the window closes, callers read Answer and Result from
 * that model. For the Number type, the window also filters what is typed into its text box.
 */
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.ViewModels.InputBox;
using System.Windows;
using System.Windows.Input;

namespace SpecialOrders_Calnetec {
    /// <summary>
    /// Interaction logic for inputbox.xaml
    /// </summary>
    public partial class inputbox : Window
    {
        InputBoxViewModel vm;
        InputBoxType type;
        public inputbox(string message, string currentText = "", InputBoxType _type = InputBoxType.Text)
        {
            vm = new InputBoxViewModel(message, this, currentText, _type);
            // Kept locally so the preview handlers can decide on filtering without asking the view
            // model.
            type = _type;
            this.DataContext = vm;
            InitializeComponent();
        }
        public string Answer { get { return vm.Answer; } }
        public MessageBoxResult Result { get { return vm.Result; } }

        private void txtanswer_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (type == InputBoxType.Number)
            {
                // Marking the event handled discards the typed text, so only text that
                // Utility.IsTextAllowed accepts under the numbers rule reaches the box.
                e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
            }
        }
        private void txtanswer_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (type == InputBoxType.Number)
            {
                // Space is blocked at key-down because WPF text boxes do not pass it through
                // PreviewTextInput.
                if (e.Key == Key.Space)
                {
                    e.Handled = true;
                }
            }
        }
    }
}
