/*
 * Turns a file name given as the binding's ConverterParameter into a BitmapImage taken from the
 * Images folder that matches LangUtils.Instance.LangIndex. The bound value itself is ignored, and
 * the class returns itself as a markup extension so XAML can use it inline.
 */
using System;
using System.Windows.Data;
using System.Globalization;
using System.Windows.Media.Imaging;
using System.Windows.Markup;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 这个价值器用于路径为word的静态资源；比如页面里用到一张图片
    /// <Image  Source="{Binding Converter={StaticResource converter}, ConverterParameter=preview.Png }" Grid.Column="0" Grid.Row="0" RenderTransformOrigin="0.5,0.5">
    /// </summary>
    public class ImageConverter : MarkupExtension, IValueConverter
    {
        public ImageConverter()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new BitmapImage(
                new Uri(
                    string.Format("pack://application:,,,/SuperPencil;component/Images/{1}/{0}", parameter, LangUtils.Instance.LangIndex), UriKind.Absolute));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The converter is one-way: an image cannot be mapped back to a value.
            throw new NotSupportedException();
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
