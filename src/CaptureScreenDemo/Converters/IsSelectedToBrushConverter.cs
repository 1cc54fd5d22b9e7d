/*
 * One-way binding converter that gives a blue brush for true and a transparent brush for false.
 * Converting back throws NotSupportedException.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;

namespace CaptureScreenDemo.Converters
{
    public class IsSelectedToBrushConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a bool; null or any other type makes the unboxing cast throw.
            bool boolv = (bool) value;
            return boolv ? Brushes.Blue : Brushes.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
