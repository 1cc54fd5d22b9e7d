/*
 * Shows a small sharing dialog that can be dragged around. The number passed to the constructor
 * picks which controls are visible. When the dialog loads, it scales its layout and fonts to the
 * screen. All four buttons close it, and the fourth one first calls Sharelist.LoginMode with
 * Sharelist.g_sharenum.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace CaptureScreenDemo
{
    /// <summary>
    /// SharingSettings.xaml 的交互逻辑
    /// </summary>
    public partial class SharingSettings : Window
    {
        public SharingSettings(int i)
        {
            InitializeComponent();
           
            // This runs after InitializeComponent because Chouse sets properties on named XAML
            // elements, and those elements exist only once InitializeComponent has built them.
            Chouse(i);
        }
        /// <summary>
        /// Every optional control is hidden first and then one set is shown, so only one group is
        /// ever visible. A value of 0 shows buttons 3 and 4 with Image3 and TextBlock3. Any other
        /// value, negative ones included, shows button 2 with Image2 and TextBlock2. Button 1,
        /// TextBlock1 and Image1 are not touched here.
        /// </summary>
        private void Chouse(int i)
        {
            ImageButton2.Visibility = Visibility.Hidden;
            ImageButton3.Visibility = Visibility.Hidden;
            ImageButton4.Visibility = Visibility.Hidden;
            TextBlock2.Visibility = Visibility.Hidden;
            TextBlock3.Visibility = Visibility.Hidden;
            Image2.Visibility = Visibility.Hidden;
            Image3.Visibility = Visibility.Hidden;


            if (i == 0)
            {
                ImageButton3.Visibility = Visibility.Visible;
                ImageButton4.Visibility = Visibility.Visible;
                Image3.Visibility = Visibility.Visible;
                TextBlock3.Visibility = Visibility.Visible;

            }
            else
            {
                TextBlock2.Visibility = Visibility.Visible;
                Image2.Visibility = Visibility.Visible;
                ImageButton2.Visibility = Visibility.Visible;
            }
        }

        private void ImageButton1_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImageButton2_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImageButton3_OnClick(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void ImageButton4_OnClick(object sender, RoutedEventArgs e)
        {
            // This is the only button that does more than close: it passes the current
            // Sharelist.g_sharenum to LoginMode before closing.
            Sharelist.LoginMode(Sharelist.g_sharenum);
            this.Close();
        }
        public void setofffontsize(TextBlock ui)//设置字体大小
        {
            double tmpScreenXRatio = NoteAPI.returnScreenXSN();  //计算的高和宽
            // The current size is multiplied by the screen ratio, so a size of 12 with a ratio of
            // 1.5 becomes 18.
            ui.FontSize = ui.FontSize * tmpScreenXRatio;
        }
        /// <summary>
        /// Every control goes through setCanvasNewWay. The buttons have their font multiplied
        /// inline, and the text blocks use setofffontsize, which does the same multiplication.
        /// </summary>
        private void SharingSettings_OnLoaded(object sender, RoutedEventArgs e)
        {

            double tmpScreenXRatio = NoteAPI.returnScreenXSN();  //计算的高和宽
            NoteAPI.setCanvasNewWay(Canvas1, 0);
            NoteAPI.setCanvasNewWay(ImageButton1, 1);
            ImageButton1.FontSize = ImageButton1.FontSize * tmpScreenXRatio;
            NoteAPI.setCanvasNewWay(ImageButton2, 1);
            ImageButton2.FontSize = ImageButton2.FontSize * tmpScreenXRatio;
            NoteAPI.setCanvasNewWay(ImageButton3, 1);
            ImageButton3.FontSize = ImageButton3.FontSize * tmpScreenXRatio;
            NoteAPI.setCanvasNewWay(ImageButton4, 1);
            ImageButton4.FontSize = ImageButton4.FontSize * tmpScreenXRatio;

            NoteAPI.setCanvasNewWay(TextBlock1, 1);
            setofffontsize(TextBlock1);
            NoteAPI.setCanvasNewWay(TextBlock2, 1);
            setofffontsize(TextBlock2);
            NoteAPI.setCanvasNewWay(TextBlock3, 1);
            setofffontsize(TextBlock3);

            NoteAPI.setCanvasNewWay(Image1, 0);
            NoteAPI.setCanvasNewWay(Image2, 1);
            NoteAPI.setCanvasNewWay(Image3, 1);


        }

        private void SharingSettings_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove needs the left button to be down, so other buttons are ignored.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }
    }
}
