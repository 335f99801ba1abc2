/*
 * Code-behind for the schedule details window. It builds its view model from an optional schedule
 * ID and target order and exposes the view model's new schedule ID. It also tidies input: name and
 * colour fields are title-cased when focus leaves, keystrokes in numeric fields are filtered, and
 * a day field is capped at 31.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

using SpecialOrders_Calnetec.ViewModels;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Interaction logic for ScheduleDetails.xaml
    /// </summary>
    public partial class ScheduleDetails : Window
    {
        private ScheduleDetailsViewModel vm;

        /// <summary>
        /// Unlike the other windows, InitializeComponent runs before the view model is created and
        /// assigned as DataContext.
        /// </summary>
        public ScheduleDetails(int? scheduleID = null, OrderViewModel ScheduleTarget = null)
        {
            InitializeComponent();
            vm = new ScheduleDetailsViewModel(this, scheduleID,ScheduleTarget);
            this.DataContext = vm;
        }

        /// <summary>
        /// Reads straight through to the view model's NewScheduleID.
        /// </summary>
        public int? ScheduleID
        {
            get
            {
                return vm.NewScheduleID;
            }
        }




        private void txtFirstName_LostFocus(object sender, RoutedEventArgs e)
        {
            var obj = (sender as TextBox);
            obj.Text = obj.Text.ToTitleCase();
        }

        private void txtLastName_LostFocus(object sender, RoutedEventArgs e)
        {
            var obj = (sender as TextBox);
            obj.Text = obj.Text.ToTitleCase();
        }

        private void OnlyAllowNumbers(object sender, TextCompositionEventArgs e)
        {
            // Setting Handled to true drops the typed text when Utility.IsTextAllowed rejects it
            // in "numbers" mode.
            e.Handled = !Utility.IsTextAllowed(e.Text, "numbers");
        }

        private void maxDate_TextChanged(object sender, TextChangedEventArgs e)
        {

            if (!string.IsNullOrEmpty(((TextBox)sender).Text))
            {
                int tempInt;

                // Non-numeric text or a value over 31 is replaced with "31"; for example "45" and
                // "ab" both become "31". Setting Text fires this handler again, but "31" parses
                // and passes, so it does not loop.
                if (!Int32.TryParse(((TextBox)sender).Text, out tempInt) || tempInt > 31)
                {
                    ((TextBox)sender).Text = "31";
                }
            }

        }

        private void txtColour_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            var obj = (sender as TextBox);
            obj.Text = obj.Text.ToTitleCase();
        }
    }
}
