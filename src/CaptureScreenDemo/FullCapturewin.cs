/*
 * Flashes a full-screen border, then captures the primary screen, saves it as a PNG, copies it to
 * the clipboard and opens it in a new sketch window. The constructor sizes the window to the
 * primary screen and starts a 30 ms DispatcherTimer. CaptureDH animates the border on the first
 * nine ticks. On the tenth it stops the timer, closes this window and does the capture work. A
 * capture from a display turned to 90 or 270 degrees is rotated before use, and a static counter
 * decides whether the copy notice window is shown.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CaptureScreenDemo.Controls;


namespace CaptureScreenDemo
{
    /// <summary>
    /// FullCapturewin.xaml 的交互逻辑
    /// </summary>
    public partial class FullCapturewin : Window
    {
        /// <summary>
        /// Counts timer ticks to drive the border animation; reset to 0 when the capture runs.
        /// </summary>
        private int m_slmun;
        private int m_thickness = 5;
        public DispatcherTimer m_timercapture;
        /// <summary>
        /// Decides whether CopyMessageWin is shown; the value written to the profile is the count
        /// before this capture's increment.
        /// </summary>
        public static int g_showcopywin;
        public static int g_juxingcopywin;
        private int m_munt;

        public FullCapturewin()
        {
            InitializeComponent();
            this.Height = SystemParameters.PrimaryScreenHeight;
            this.Width = SystemParameters.PrimaryScreenWidth;

            this.Top = 0;
            this.Left = 0;
            m_timercapture = new DispatcherTimer();
            m_timercapture.Interval = TimeSpan.FromMilliseconds(30);
            m_timercapture.Tick += new EventHandler(CaptureDH);
            m_timercapture.Start();

            WACOMDLL.api_setTicks(299);
        }

        void CaptureDH(object sender, EventArgs e)
        {
            m_slmun++;
            WACOMDLL.api_setTicks(299);

            // Ticks 1 to 4 grow the border from 5 to 10, 15, 20 and 25; ticks 5 to 9 shrink it to
            // 20, 15, 10, 5 and 0; the tenth tick, about 300 ms in, falls through to the capture.
            if (m_slmun < 5)
            {
                Myborder.BorderThickness = new Thickness(m_thickness = m_thickness + 5);
                return;
            }

            if (m_slmun >= 5 && m_slmun < 10)           //结束标识
            {
                Myborder.BorderThickness = new Thickness(m_thickness = m_thickness - 5);
                return;
            }

            // Resets the animation and stops the timer first, so no later tick can start a second
            // capture while this one opens windows and writes files.
            m_thickness = 5;
            m_slmun = 0;
            // 释放定时器
            if (m_timercapture != null)
            {
                m_timercapture.Stop();
                m_timercapture.IsEnabled = false;
                m_timercapture = null;
            }
            this.Close();
            MYAPI api = new MYAPI();
            int orientation = api.GetScreenOrientation();

            Bitmap bitmap = HelperMethods.GetScreenSnapshot();
            BitmapSource image = HelperMethods.ToBitmapSourcerect(bitmap);
            bitmap.Dispose();

            // For Angle90 the image is redrawn into a bitmap with width and height swapped. The
            // group moves the image centre to the origin, rotates it, then moves it to the new
            // centre; e.g. a 1920x1080 capture goes into 1080x1920, shifted by (-960, -540),
            // rotated, then shifted by (540, 960).
            if (orientation == (int)System.Windows.Forms.ScreenOrientation.Angle90)
            {
                RenderTargetBitmap bmp = new RenderTargetBitmap(image.PixelHeight, image.PixelWidth, 96, 96, PixelFormats.Pbgra32);
                double w = image.PixelHeight, h = image.PixelWidth;
                var drawingVisual = new DrawingVisual();
                using (var dc = drawingVisual.RenderOpen())
                {
                    TranslateTransform t1 = new TranslateTransform(-image.PixelWidth / 2, -image.PixelHeight / 2);
                    RotateTransform rt = new RotateTransform(-90);
                    TranslateTransform t2 = new TranslateTransform(image.PixelHeight / 2, image.PixelWidth / 2);
                    //创建旋转容器，旋转容器中的对象都会旋转
                    TransformGroup rotateGroup = new TransformGroup();
                    rotateGroup.Children.Add(t1);
                    rotateGroup.Children.Add(rt);
                    rotateGroup.Children.Add(t2);

                    dc.PushTransform(rotateGroup);
                    // The rectangle is the source's own size (PixelWidth by PixelHeight); the
                    // pushed transform, not the rectangle, does the rotation.
                    dc.DrawImage(image, new Rect(0, 0, h, w));

                    dc.Pop();
                }
                bmp.Render(drawingVisual);

                image = bmp;
            }
            else if (orientation == (int)System.Windows.Forms.ScreenOrientation.Angle270)
            {
                // Same steps as the Angle90 branch, but rotating by +90 degrees instead of -90.
                RenderTargetBitmap bmp = new RenderTargetBitmap(image.PixelHeight, image.PixelWidth, 96, 96, PixelFormats.Pbgra32);
                double w = image.PixelHeight, h = image.PixelWidth;
                var drawingVisual = new DrawingVisual();
                using (var dc = drawingVisual.RenderOpen())
                {
                    TranslateTransform t1 = new TranslateTransform(-image.PixelWidth / 2, -image.PixelHeight / 2);
                    RotateTransform rt = new RotateTransform(90);
                    TranslateTransform t2 = new TranslateTransform(image.PixelHeight / 2, image.PixelWidth / 2);
                    //创建旋转容器，旋转容器中的对象都会旋转
                    TransformGroup rotateGroup = new TransformGroup();
                    rotateGroup.Children.Add(t1);
                    rotateGroup.Children.Add(rt);
                    rotateGroup.Children.Add(t2);

                    dc.PushTransform(rotateGroup);
                    dc.DrawImage(image, new Rect(0, 0, h, w));

                    dc.Pop();
                }
                bmp.Render(drawingVisual);

                image = bmp;
            }
            // Only one sketch window is held in New_page.g_skect; any previous one is closed and
            // replaced.
            if (New_page.g_skect != null)
            {
                New_page.g_skect.Close();
                New_page.g_skect = null;
            }
            New_page.g_skect = new Sketch();
            var sbpath = new StringBuilder(260);
            NoteAPI.API_GetPicSavePath(sbpath);
            String picturesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            String picSavePath = null;
            // When the configured folder is the user's Pictures folder, captures go into a
            // SuperPencil_capture subfolder created on demand; any other configured folder is used
            // as is. A failed creation only shows a message box.
            if (picturesPath == sbpath.ToString())
            {
                if (!Directory.Exists(sbpath + "\\SuperPencil_capture"))
                {
                    try
                    {
                        Directory.CreateDirectory(sbpath + "\\SuperPencil_capture");
                    }
                    catch (IOException ioe)
                    {
                        MessageBox.Show(ioe.Message);
                    }
                }
                picSavePath = sbpath + "\\SuperPencil_capture";
            }
            else
            {
                picSavePath = sbpath.ToString();
            }
            // If the chosen folder does not exist, including after a failed creation above, this
            // falls back to Pictures\SuperPencil_capture and stores that as the configured path.
            if (!Directory.Exists(picSavePath))
            {
                picSavePath = picturesPath + "\\SuperPencil_capture";
                if (!Directory.Exists(picturesPath + "\\SuperPencil_capture"))
                {
                    try
                    {
                        Directory.CreateDirectory(picturesPath + "\\SuperPencil_capture");
                    }
                    catch (IOException ioe)
                    {
                        MessageBox.Show(ioe.Message);
                    }
                }
                NoteAPI.API_SetPicSavePath(picSavePath);
            }
            // The file name is the current time's default string with '/', ':' and spaces removed,
            // so its form depends on the current culture; other separator characters are kept.
            string date1 = DateTime.Now.ToString();
            string photoname = null;
            foreach (char c in date1)
            {
                switch (c)
                {
                    case '/':
                        continue;
                    case ':':
                        continue;
                    default:
                        if (c != ' ')
                        {
                            photoname = photoname + c;
                        }
                        break;
                }
            }
            System.Drawing.Bitmap bitmap1;
            bitmap1 = NoteAPI.WpfBitmapSourceToBitmap(image);
            bitmap1.Save(picSavePath + "\\" + photoname + ".png", System.Drawing.Imaging.ImageFormat.Png);
            bitmap1.Dispose();
            Clipboard.SetImage(image);
            New_page.g_skect.ShowSketch(0, 2, image, null);

            // The notice shows only while the counter is below 2; at 2 or more the counter is
            // pinned to 2 before being written and incremented, so the stored value stays 2.
            if (g_showcopywin < 2)
            {
                NoteAPI.API_WritePrivateProfileString("main", "CopyMessMun", g_showcopywin.ToString());
                var copywin = new CopyMessageWin();
                copywin.Owner = New_page.g_skect;
                copywin.Show();
            }
            else 
            {
                g_showcopywin = 2;
                NoteAPI.API_WritePrivateProfileString("main", "CopyMessMun", g_showcopywin.ToString());
            }

            g_showcopywin = g_showcopywin + 1;
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // CaptureDH clears m_timercapture before closing, so this only stops the timer when
            // the window closes before the animation ends.
            if (m_timercapture != null)
            {
                m_timercapture.Stop();
                m_timercapture = null;
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void timer_Tick(object sender, EventArgs e)
        {
        }
    }
}
