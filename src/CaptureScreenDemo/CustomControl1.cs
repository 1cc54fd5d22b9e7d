/*
 * A WPF control whose default look is the theme style keyed by its own type.
 */
using System.Windows;
using System.Windows.Controls;

namespace CaptureScreenDemo
{
    public class CustomControl1 : Control
    {
        static CustomControl1()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomControl1), new FrameworkPropertyMetadata(typeof(CustomControl1)));
        }
    }
}
