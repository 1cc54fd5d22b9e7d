/*
 * About window that hides on a mouse press, can be dragged with the left button, and on load
 * passes its elements to NoteAPI.setCanvasNewWay and scales two text blocks by a screen factor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CaptureScreenDemo
{
    /// <summary>
    /// WindowSettingAbout.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSettingAbout : Window
    {
        public WindowSettingAbout()
        {
            InitializeComponent();
        }

 

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Hide keeps the instance alive so it can be shown again, which a closed WPF window
            // cannot.
            Hide();
        }

        private void WindowSettingAbout_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so both checks guard it.
            if (e.ButtonState == MouseButtonState.Pressed)
            {
                if (e.ChangedButton == MouseButton.Left)
                {
                    DragMove();
                }
            }
            
        }

        public void setofffontsize(TextBlock ui)
        {
            double offset = NoteAPI.returnScreenXSN();
            // Multiplies the current size, so repeated calls compound: 12 with factor 1.5 gives
            // 18, then 27.
            ui.FontSize = ui.FontSize * offset;
        }

        private void WindowSettingAbout_OnLoaded(object sender, RoutedEventArgs e)
        {
            NoteAPI.setCanvasNewWay(Canvas1, 0);
            NoteAPI.setCanvasNewWay(Image1, 0);

            NoteAPI.setCanvasNewWay(TextBlock1, 1);
            NoteAPI.setCanvasNewWay(TextBlock2, 1);
            NoteAPI.setCanvasNewWay(Image2, 1);
            setofffontsize(TextBlock1);
            setofffontsize(TextBlock2);
        }
    }
}
