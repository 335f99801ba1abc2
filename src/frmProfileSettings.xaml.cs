/*
 * Edits the chemist profile through a bound view model, and filters keystrokes in several text
 * boxes so each box accepts only one class of characters.
 */
using System.Windows;
using System.Windows.Input;

using SpecialOrders_Calnetec.ViewModels.Settings.Chemist_Profile;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmProfileSettings.xaml
/// </summary>
public partial class frmProfileSettings : Window
{
    public frmProfileSettings()
    {
        ChemistProfilePageViewModel vm = new(this);
        DataContext = vm;
        InitializeComponent();
    }
    private void txtPostcode_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        // Setting Handled to true stops the typed text from reaching the box, so anything
        // Utility.IsTextAllowed rejects under the "numbers" rule is dropped.
        e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
    }
    private void txtSuburb_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        e.Handled = !Utility.IsTextAllowed(e.Text, "letters");
    }
    private void txtphone_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
    }

    private void txtPharmSMSName_PreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        e.Handled = !Utility.IsTextAllowed(e.Text, "lettersAndNumbers");
    }
}
