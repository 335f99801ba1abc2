/*
 * Lets the user customise SMS text. The templates are fetched from the API into shared settings
 * before the view model is bound, and token buttons insert placeholders at the caret.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using RestSharp;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec;

/// <summary>
/// Interaction logic for frmCustomiseSMS.xaml
/// </summary>
public partial class frmCustomiseSMS : Window
{
    public frmCustomiseSMS()
    {
        InitializeComponent();
        loadData();
    }

    private void loadData()
    {
        Models.CalnetecMasterSettings.PharmacyCustomSMS = CalnetecApi.Select<List<CustomSMS>>(Method.Get,
                                                                                      APICalls.SMS.Get);
        CustomiseSMSViewModel vm = new(this);
        DataContext = vm;
    }

    private void AddText_Click(object sender, RoutedEventArgs e)
    {
        Button btn = (Button)sender;
        // The token is the button name minus its first three characters, wrapped in braces, so a
        // button named btnAbc inserts "{Abc} ".
        string text = "{" + btn.Name.Remove(0, 3) + "} ";

        var selectionIndex = txtInput.SelectionStart;
        txtInput.Text = txtInput.Text.Insert(selectionIndex, text);
        txtInput.Focus();
        // Assigning Text resets the caret, so it is moved just past the inserted token.
        txtInput.SelectionStart = selectionIndex + text.Length;
    }
}
