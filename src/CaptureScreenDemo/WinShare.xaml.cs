/*
 * Runs a movable window for choosing a share target. Each target-mark click handler stores a
 * number in m_chousenum and swaps which of the paired mark images is visible, so one target in the
 * active set shows as chosen. On load, the en-US interface hides the four-target set, shows a
 * two-target set instead and preselects target 3. The two close buttons only close the window, and
 * GetPictureName builds a name from the current time.
 */
using System;
using System.Windows;
using System.Windows.Input;
using CaptureScreenDemo.Controls;


namespace CaptureScreenDemo
{
    /// <summary>
    /// WinShare.xaml 的交互逻辑
    /// </summary>
    public partial class WinShare
    {


        /// <summary>
        /// Selected share target. 1 is the default and matches the XAML, where of the four
        /// non-en-US marks only the wb mark starts hidden. The non-en-US set uses 1, 2, 5 and 6,
        /// and the en-US set uses 3 and 4.
        /// </summary>
        public int m_chousenum = 1;
        public double m_left;
        public double m_top;
        private Sharelist m_sharelt;
        public WinShare()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Multiplies the block's current font size by the factor from NoteAPI.returnScreenXSN. The
        /// result builds on the existing size, so each further call on the same block compounds: at
        /// factor 1.5, a size of 12 becomes 18, then 27.
        /// </summary>
        public void setofffontsize(System.Windows.Controls.TextBlock ui)
        {
            double a = NoteAPI.returnScreenXSN();
            ui.FontSize = (ui.FontSize) * a;
        }


        private void WinShare_OnLoaded(object sender, RoutedEventArgs e)
        {

            // The set of services is swapped only for the en-US interface.
            if (App.g_islangen == true)
            {
                inEN();
            }



        }

        private void WinShare_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is pressed, so other buttons are filtered out
            // here.
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();
            }
        }

        /// <summary>
        /// Chooses target 2. Each target has two images: the Imagebuxuan one is shown for the
        /// chosen target and the Imagexuan one for the others. This makes rr the chosen one and
        /// resets wb, yd and en to unchosen, whatever was chosen before.
        /// </summary>
        private void Imagexuanrr_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 2;

            Imagebuxuanwb.Visibility = Visibility.Hidden;
            Imagebuxuanyd.Visibility = Visibility.Hidden;
            Imagebuxuanen.Visibility = Visibility.Hidden;
            Imagebuxuanrr.Visibility = Visibility.Visible;
            Imagexuanwb.Visibility = Visibility.Visible;
            Imagexuanyd.Visibility = Visibility.Visible;
            Imagexuanen.Visibility = Visibility.Visible;
            Imagexuanrr.Visibility = Visibility.Hidden;
        }


        /// <summary>
        /// Hides every text, logo and mark of the four-target set, then shows the fb and tw texts,
        /// logos and marks.
        /// </summary>
        private void inEN()
        {

            TextBlockwb.Visibility = Visibility.Hidden;
            TextBlockrr.Visibility = Visibility.Hidden;
            TextBlockyd.Visibility = Visibility.Hidden;
            TextBlocken.Visibility = Visibility.Hidden;

            Imagebuxuanwb.Visibility = Visibility.Hidden;
            Imagexuanwb.Visibility = Visibility.Hidden;
            Imagexuanrr.Visibility = Visibility.Hidden;
            Imagebuxuanrr.Visibility = Visibility.Hidden;
            Imagebuxuanyd.Visibility = Visibility.Hidden;
            Imagexuanyd.Visibility = Visibility.Hidden;
            Imagebuxuanen.Visibility = Visibility.Hidden;
            Imagexuanen.Visibility = Visibility.Hidden;

            // fb is the initial choice, matching the marks below: Imagebuxuanfb is shown, and for
            // tw the unchosen Imagexuantw is shown.
            m_chousenum = 3;

            Imagewb.Visibility = Visibility.Hidden;
            Imagerr.Visibility = Visibility.Hidden;
            Imageyd.Visibility = Visibility.Hidden;
            Imageen.Visibility = Visibility.Hidden;

            TextBlockfb.Visibility = Visibility.Visible;
            TextBlocktw.Visibility = Visibility.Visible;
            Imagebuxuanfb.Visibility = Visibility.Visible;
            Imagexuanfb.Visibility = Visibility.Hidden;
            Imagexuantw.Visibility = Visibility.Visible;
            Imagebuxuantw.Visibility = Visibility.Hidden;

            Imagefb.Visibility = Visibility.Visible;
            Imagetw.Visibility = Visibility.Visible;


        }
        /// <summary>
        /// Chooses target 1, using the same swap as the rr handler with wb as the chosen one.
        /// </summary>
        private void Imagexuanwb_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 1;
            Imagebuxuanrr.Visibility = Visibility.Hidden;
            Imagebuxuanyd.Visibility = Visibility.Hidden;
            Imagebuxuanen.Visibility = Visibility.Hidden;
            Imagebuxuanwb.Visibility = Visibility.Visible;
            Imagexuanrr.Visibility = Visibility.Visible;
            Imagexuanyd.Visibility = Visibility.Visible;
            Imagexuanen.Visibility = Visibility.Visible;
            Imagexuanwb.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Chooses fb (3) and shows tw as unchosen. Only the fb and tw marks are touched, so the
        /// four-target marks stay as inEN left them.
        /// </summary>
        private void Imagexuanfb_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 3;
            Imagebuxuanfb.Visibility = Visibility.Visible;
            Imagexuanfb.Visibility = Visibility.Hidden;

            Imagexuantw.Visibility = Visibility.Visible;
            Imagebuxuantw.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Chooses tw (4), the mirror image of the fb handler.
        /// </summary>
        private void Imagexuantw_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 4;
            Imagebuxuanfb.Visibility = Visibility.Hidden;
            Imagexuanfb.Visibility = Visibility.Visible;

            Imagexuantw.Visibility = Visibility.Hidden;
            Imagebuxuantw.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Closes without acting on m_chousenum.
        /// </summary>
        private void ImageButton1_OnClick(object sender, RoutedEventArgs e)
        {

            Close();

        }
        /// <summary>
        /// Keeps every character of DateTime.Now.ToString() except '/', ':' and spaces, so a time
        /// part such as 13:04:09 contributes 130409. The text depends on the current culture, and
        /// other separators such as '-' or '.' are kept. _strFileName starts as null, but appending
        /// a char to null gives a string, so the result is never null.
        /// </summary>
        public string GetPictureName()
        {
            string _currTime = DateTime.Now.ToString();
            string _strFileName = null;
            foreach (var t in _currTime)
            {
                switch (t)
                {
                    case '/':
                        continue;
                    case ':':
                        continue;
                    case ' ':
                        continue;
                }
                _strFileName += t;
            }
            return _strFileName;
        }
        private void ImageButton1_OnShare(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Same as ImageButton1: closes the window with no other effect.
        /// </summary>
        private void ImageButton3_OnClick(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Chooses target 6 with the en marks as the chosen pair.
        /// </summary>
        private void Imagexuanen_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 6;

            Imagebuxuanrr.Visibility = Visibility.Hidden;
            Imagebuxuanyd.Visibility = Visibility.Hidden;
            Imagebuxuanwb.Visibility = Visibility.Hidden;
            Imagebuxuanen.Visibility = Visibility.Visible;
            Imagexuanrr.Visibility = Visibility.Visible;
            Imagexuanyd.Visibility = Visibility.Visible;
            Imagexuanwb.Visibility = Visibility.Visible;
            Imagexuanen.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Chooses target 5 with the yd marks as the chosen pair.
        /// </summary>
        private void Imagexuanyd_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            m_chousenum = 5;

            Imagebuxuanrr.Visibility = Visibility.Hidden;
            Imagebuxuanwb.Visibility = Visibility.Hidden;
            Imagebuxuanen.Visibility = Visibility.Hidden;
            Imagebuxuanyd.Visibility = Visibility.Visible;
            Imagexuanrr.Visibility = Visibility.Visible;
            Imagexuanwb.Visibility = Visibility.Visible;
            Imagexuanen.Visibility = Visibility.Visible;
            Imagexuanyd.Visibility = Visibility.Hidden;
        }
    }
}
