using System;
using System.Globalization;
using System.Windows.Data;

namespace SpecialOrders_Calnetec
{
    /// <summary>
    /// Binds a RadioButton's IsChecked to an enum property: checked when the value's name equals
    /// ConverterParameter; checking the button sets the property to that member.
    /// </summary>
    public class EnumToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && value.ToString() == parameter as string;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking a button leaves the property alone; the newly checked button sets it.
            if (value is bool isChecked && isChecked)
                return Enum.Parse(targetType, (string)parameter);

            return Binding.DoNothing;
        }
    }
}
