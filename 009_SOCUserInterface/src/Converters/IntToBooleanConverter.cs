using System;
using System.Globalization;
using System.Windows.Data;

namespace SOCUserInterface.Converters
{
    /// <summary>
    /// Shows a 0/1 flag as a check state: 1 is checked. Back, checked gives 1 and unchecked 0.
    /// </summary>
    public class IntToBooleanConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is int flag && flag == 1;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool isChecked && isChecked ? 1 : 0;
        }
    }
}
