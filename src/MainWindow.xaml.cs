/*
 * Code-behind for the dashboard window. It binds to a DashboardViewModel and watches every key
 * press at window level for a barcode scan: one of two OEM prefix keys, exactly eleven digits,
 * then Enter. A completed scan is looked up through the API and opens the order dialog. IsLowRes
 * has no stored value, so the size and state handlers raise PropertyChanged to make bindings read
 * it again.
 */
using PH.Common.Integration.Dispense;
using RestSharp;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.Models.Enums;
using SpecialOrders_Calnetec.Properties;
using SpecialOrders_Calnetec.ViewModels;
using SpecialOrders_Calnetec.ViewModels.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace SpecialOrders_Calnetec
{
    //interaction logic for MainWindow.xaml
    public partial class MainWindow : Window, INotifyPropertyChanged
    {
        private DashboardViewModel vm;
        public event PropertyChangedEventHandler PropertyChanged;
        public bool IsLowRes
        {
            // True while the actual height is below 910 device-independent pixels; the value is
            // worked out again on every read.
            get { return ActualHeight < 910; }
        }
        private System.Text.StringBuilder _numericInput = new System.Text.StringBuilder();

        public MainWindow(DashboardValuesViewModel DBValues)
        {
            // DataContext is set before InitializeComponent so that bindings created while the
            // XAML loads resolve against the view model.
            vm = new DashboardViewModel(this, DBValues);
            DataContext = vm;

            InitializeComponent();
        }

        /// <summary>
        /// True from the prefix key until Enter completes the scan or another key ends it.
        /// </summary>
        private bool _isScanningBarcode = false;

        /// <summary>
        /// Preview events tunnel from the window before the focused control sees the key, so a
        /// handled scanner key never reaches a text box. An Enter that completes a scan never
        /// reaches the script-number KeyDown handlers.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Oem3 || e.Key == Key.Oem5)
            {
                _isScanningBarcode = true;
                _numericInput.Clear();
                e.Handled = true;
                ServiceManager.ShowNotification("Calnetec QuickCollect Scanning:", Notification.Wpf.NotificationType.Information, "");
            }
            else if (_isScanningBarcode)
            {
                // Essentially handles "0123456789" only.
                if ((e.Key >= Key.D0 && e.Key <= Key.D9) || (e.Key >= Key.NumPad0 && e.Key <= Key.NumPad9))
                {
                    if (_numericInput.Length < 11)
                    {
                        // D0–D9 and NumPad0–NumPad9 are each ten consecutive Key values, and
                        // NumPad0 lies 40 past D0, so modulo 10 gives the digit for both rows; for
                        // example, NumPad7 is 47 past D0, and 47 % 10 gives '7'.
                        char number = (char)(((int)'0') + ((((int)e.Key) - ((int)Key.D0)) % 10));
                        _numericInput.Append(number);
                        e.Handled = true;
                    }
                    else
                    {
                        // A twelfth digit ends the scan, and because this key is not marked
                        // handled it still reaches the focused control.
                        _isScanningBarcode = false;
                        _numericInput.Clear();
                    }
                }
                else if (e.Key == Key.Return)
                {
                    // Ignore the enter from the barcode scanner if it does not occur after an 11 digit entry
                    if (_numericInput.Length == 11)
                    {
                        ProcessBarcode(_numericInput.ToString());
                        _isScanningBarcode = false;
                        _numericInput.Clear();
                        e.Handled = true;
                    }
                    else
                    {
                        // An Enter after fewer than eleven digits ends the scan and passes through
                        // unhandled.
                        _isScanningBarcode = false;
                        _numericInput.Clear();
                    }
                }
                else
                {
                    // Anything else makes the barcode scan invalid to do not collect and reset
                    _isScanningBarcode = false;
                    _numericInput.Clear();
                }
            }
        }

        private void ProcessBarcode(string barcode)
        {
            // Leading zeros are removed before the lookup, so "00000012345" becomes "12345", and
            // this trimmed text is also what gets converted to the order number.
            string input = barcode.TrimStart(new char[] { '0' });
            Models.Order order = CalnetecApi.Select<Models.Order>(Method.Get, APICalls.Orders.Get, input, null, "");
            // Only null counts as not found.
            if (order != null)
            {
                frmOrderMaster frmOrderDetails = new frmOrderMaster(Convert.ToInt32(input), null, null);
                // The order dialog is modal, so key handling on the dashboard waits until it
                // closes.
                frmOrderDetails.ShowDialog();
            }
            else
            {
                ServiceManager.ShowNotification("Order not found", Notification.Wpf.NotificationType.Warning, "");
            }
        }

        private void txtOrderSearch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }

        private void txtNameSearch_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !Utility.IsTextAllowed(e.Text, "letters");
        }

        private void searchBoxes_LOSTFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            btnSearch.IsDefault = false;
        }

        private void searchBoxes_GOTFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            // While a search box has focus, the search button is the default button, so Enter
            // clicks it; losing focus turns this off.
            btnSearch.IsDefault = true;
        }

        private void txtScriptNumberSMS_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                // Enter here runs the view model's SMS speed scan and is marked handled, so it
                // goes no further.
                vm.SpeedScanSMS();
                e.Handled = true;
            }
        }

        private void txtScriptNumber_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Return)
            {
                vm.createSpeedScanOrder();

                e.Handled = true;
            }
        }

        private void CalnetecMain_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Only the notification is raised here; bound controls then read IsLowRes, which
            // reflects the new ActualHeight.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsLowRes"));
            }
        }

        private void CalnetecMain_StateChanged(object sender, EventArgs e)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs("IsLowRes"));
            }
        }
    }
}
