/*
 * A WPF validation rule that accepts only non-blank text made entirely of the digits 0-9, and
 * raises an error notification when other characters appear.
 */
using SpecialOrders_Calnetec.ViewModels.Common;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;

namespace SpecialOrders_Calnetec.Classes.ValidationRules
{
    public class NumberOnly : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            string strValue = value as string;
            if (string.IsNullOrWhiteSpace(strValue))
            {
                return new ValidationResult(false, "Input is required");
            }

            // The pattern matches any character outside 0-9, so "12a", "-5" and "1.5" fail while
            // "007" passes; blank or non-string input was already rejected above without a
            // notification.
            Regex regex = new Regex(@"[^0-9]");
            if (regex.IsMatch(strValue))
            {
                ServiceManager.ShowNotification("This must be a number only.", Notification.Wpf.NotificationType.Error);
                return new ValidationResult(false, "Only numbers are allowed");
            }

            return ValidationResult.ValidResult;
        }
    }
}
