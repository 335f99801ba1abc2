/*
 * Edits a speed-scan order built from a script. SpeedScanViewModel holds the order and the success
 * flag, and the window's handlers only tidy input: they title-case names and the item, keep the
 * phone box to digits, default an empty ETA and switch the ETA off for backorders.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SpecialOrders_Calnetec.Models;
using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
	/// <summary>
	/// Interaction logic for frmSpeedScan.xaml
	/// </summary>
	public partial class frmSpeedScan : Window
	{
		SpeedScanViewModel vm;
		/// <summary>
		/// fromFred goes unchanged to the view model; the view model is the data context before the
		/// XAML loads.
		/// </summary>
		public frmSpeedScan(Script script, bool fromFred = false)
		{
			vm = new SpeedScanViewModel(this, script, fromFred);
			this.DataContext = vm;
			this.InitializeComponent();
		}

		private void txtFirstName_LostFocus(object sender, RoutedEventArgs e)
		{
			txtFirstName.Text = txtFirstName.Text.ToTitleCase();
		}

		private void txtLastName_LostFocus(object sender, RoutedEventArgs e)
		{
			txtLastName.Text = txtLastName.Text.ToTitleCase();
		}

		private void txtItem_LostFocus(object sender, RoutedEventArgs e)
		{
			txtItem.Text = txtItem.Text.ToTitleCase();
		}

		/// <summary>
		/// A space press is stopped here because WPF text boxes do not send spaces through
		/// PreviewTextInput.
		/// </summary>
		private void txtPhone_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Space)
			{
				e.Handled = true;
			}
		}

		private void txtPhone_PreviewTextInput(object sender, TextCompositionEventArgs e)
		{
			// A typed character is blocked whenever Utility.IsTextAllowed rejects it for
			// "numbers".
			e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
		}

		private void datePickerETA_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			// An empty box falls back to today plus the chemist's default days; with 7, a date a
			// week ahead.
			if (string.IsNullOrEmpty(this.datePickerETA.Text))
			{
				this.datePickerETA.SelectedDate = DateTime.Today.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays);
			}
		}

		/// <summary>
		/// Backorders carry no ETA, so the date is cleared and the picker disabled. Unchecking sets
		/// DateTime.Now plus the default days, which keeps the current time of day, unlike the
		/// midnight date from DateTime.Today above.
		/// </summary>
		private void isBackorder_Checked(object sender, RoutedEventArgs e)
		{
			// reset order.etaMaxDate properties

			if (this.chkIsBackorder.IsChecked == true)
			{
				vm.speedScanOrder.etaMaxDate = null;
				this.datePickerETA.IsEnabled = false;
			}
			else
			{
				this.datePickerETA.IsEnabled = true;
				vm.speedScanOrder.etaMaxDate = (DateTime.Now.AddDays(CalnetecMasterSettings.chemistProfile.etaDefaultDays));
			}
		}

		/// <summary>
		/// Read after the dialog closes to learn whether the view model finished successfully.
		/// </summary>
		public bool success { get => vm.success; }
	}
}
