/*
 * Lets the user edit an SMS message in a dialog. After it closes, callers read result to see
 * whether Save was clicked and smsMessage for the edited text.
 */
using System.Windows;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmSMSEdit.xaml
/// </summary>
public partial class frmSMSEdit : Window
{
    private string _smsMessage;
    public string smsMessage { get => _smsMessage; set => _smsMessage = value; }
    private bool _result;
    public bool result { get => _result; set => _result = value; }
    private bool warnCancel;
    public frmSMSEdit(string smsMessage, bool _warnCancel = false)
    {
        InitializeComponent();
        txtInput.Text = smsMessage;
        warnCancel = _warnCancel;
    }

    private void btnSaveSMS_Click(object sender, RoutedEventArgs e)
    {
        // Only Save copies the text back to smsMessage.
        _smsMessage = txtInput.Text;
        _result = true;
        Close();
    }

    private void btnCancel_Click(object sender, RoutedEventArgs e)
    {
        // With warnCancel set, answering No to the warning leaves the dialog open and result
        // unchanged.
        if (warnCancel && msgBox.Show(this, "Cancelling this will NOT send an SMS.  DO you want to cancel?", MessageBoxButton.YesNo) == MessageBoxResult.No)
            return;
        _result = false;
        Close();
    }
}
