/*
 * Binding converter that maps true to Visible and false to Collapsed. ConvertBack returns true
 * only for Visible, so Hidden and Collapsed both map back to false.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace CaptureScreenDemo.Converters
{
    public class BoolToVisiualConverter : IValueConverter
    {
        #region IValueConverter 成员

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null value makes the unboxing throw NullReferenceException, and a non-bool value
            // makes it throw InvalidCastException.
            bool boolValue = (bool) value;
            return boolValue ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            Visibility visibility = (Visibility) value;
            return visibility == Visibility.Visible;
        }

        #endregion
    }
}
