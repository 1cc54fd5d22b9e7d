/*
 * Static brushes and thickness shared by the capture UI: an opaque selection border brush and a
 * partly transparent black mask with alpha 0x64 of 0xFF. CaptureMenu uses both brushes.
 */
using System.Windows;
using System.Windows.Media;
using Brush = System.Windows.Media.Brush;
using FontFamily = System.Windows.Media.FontFamily;

namespace CaptureScreenDemo
{
    internal static class Config
    {
        public static Brush SelectionBorderBrush =
            new SolidColorBrush(System.Windows.Media.Color.FromArgb(0xFF, 0xFF, 0x9E, 0x36));

        public static Thickness SelectionBorderThickness = new Thickness(2);

        public static Brush MaskWindowBackground =
            new SolidColorBrush(System.Windows.Media.Color.FromArgb(0x64, 0, 0, 0));
    }
}
