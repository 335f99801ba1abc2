using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for frmCustomiseSMSTemplates.xaml
    /// </summary>
    public partial class frmCustomiseSMSTemplates : Window
    {
        public frmCustomiseSMSTemplates()
        {
            InitializeComponent();
            CustomiseSMSTemplatesViewModel vm = new(this);
            DataContext = vm;
        }

        private void AddText_Click(object sender, RoutedEventArgs e)
        {
            // Had to do it this way because when the buttons are clicked the focus switches and cursor is lost
            Button btn = (Button)sender;
            // The button name minus its first three characters becomes the placeholder, so a
            // button named btnName inserts "{Name} " with a trailing space.
            string _txt = "{" + btn.Name.Remove(0, 3) + "} ";
            
            int _pos = txtInput.SelectionStart;
            // Inserting at SelectionStart puts the placeholder at the caret, replacing nothing
            // even if text is selected.
            txtInput.Text = txtInput.Text.Insert(_pos, _txt);
            txtInput.Focus();
            // Moves the caret past the inserted text; with _pos 4 and "{Name} " it lands at 11.
            txtInput.SelectionStart = _pos + _txt.Length;
        }

        private void txtDaysAhead_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Typed input that is not numeric is marked handled and never reaches the box; pasted
            // text does not pass through this event.
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }
    }
}
