/*
 * Full-screen capture window. The static screenSnapshot must be set before the window is
 * constructed, because the constructor turns it into the background brush. A timer started in the
 * constructor cancels the capture if there is still no selection when it fires; Esc also cancels,
 * and both go through MaskCanvas.Cancel. Closing is refused until m_alttabclos is true; once
 * closed, the window stops its timer and closes Capturewin.m_caputer. Static helpers crop the
 * snapshot, convert it to GDI+, and save PNG files into the capture folder.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 截图时盖住整个屏幕的窗口，显示屏幕快照，承载 MaskCanvas。
    /// </summary>
    public partial class MaskWindow : Window
    {
        /// <summary>
        /// Read by the constructor and by CopyFromScreenSnapshot; both need it set first.
        /// </summary>
        public static System.Drawing.Bitmap screenSnapshot;
        /// <summary>
        /// 为 true 时才允许关闭（CaptureMenu 先设它再 Close），Alt+F4 等其他方式关不掉。
        /// </summary>
        public bool m_alttabclos;
        private DispatcherTimer m_timer;

        public MaskWindow(int timeoutSeconds, Size? defaultSize)
        {
            InitializeComponent();
            // Size in WPF units, the same units as MaskCanvas coordinates.
            Width = SystemParameters.PrimaryScreenWidth;
            Height = SystemParameters.PrimaryScreenHeight;
            Cursor = BitmapCursor.CreateCrossCursor();
            // ToBitmapSource copies the pixels, so the brush does not depend on screenSnapshot
            // afterwards.
            m_snapshotBrush.ImageSource = HelperMethods.ToBitmapSource(screenSnapshot);
            m_canvas.m_defaultSize = defaultSize;

            // 到时还没有选区就取消截图
            m_timer = new DispatcherTimer();
            m_timer.Interval = TimeSpan.FromSeconds(timeoutSeconds);
            m_timer.Tick += (s, e) =>
            {
                // Stopping first makes the timer fire only once.
                m_timer.Stop();
                // A selection of at least 1x1 at that moment keeps the window open with no further
                // timeout.
                if (MaskCanvas.selectrect.Width < 1 || MaskCanvas.selectrect.Height < 1)
                {
                    m_canvas.Cancel();
                }
            };
            m_timer.Start();
        }

        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                m_canvas.Cancel();
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (!m_alttabclos)
            {
                // Cancelling here blocks Alt+F4 and Close calls alike while the flag is false.
                e.Cancel = true;
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Stopping the timer means that its Tick can no longer call Cancel after the window
            // has closed.
            m_timer.Stop();
            // 截图结束（保存或取消），屏幕外的 Capturewin 也关掉
            if (Capturewin.m_caputer != null)
            {
                Capturewin.m_caputer.Close();
                // Setting the field to null lets later checks see that there is no capture window.
                Capturewin.m_caputer = null;
            }
        }

        /// <summary>
        /// 从屏幕快照中裁出 region（快照的像素，CaptureMenu.save 已乘以屏幕缩放）。
        /// </summary>
        public static BitmapSource CopyFromScreenSnapshot(Rect region)
        {
            // The whole snapshot is converted on each call before cropping; the casts drop
            // fractions, so 10.7 becomes 10.
            return new CroppedBitmap(HelperMethods.ToBitmapSource(screenSnapshot),
                new Int32Rect((int)region.X, (int)region.Y, (int)region.Width, (int)region.Height));
        }

        public static System.Drawing.Bitmap WpfBitmapSourceToBitmap(BitmapSource src)
        {
            return NoteAPI.WpfBitmapSourceToBitmap(src);
        }

        /// <summary>
        /// 存成 PNG，放在截图文件夹，文件名取当前时间（与 FullCapturewin 全屏截图相同）。mode：调用者都传 1。
        /// </summary>
        public static void Save(System.Drawing.Bitmap bmp, int mode)
        {
            // The native call writes the configured save path into this buffer.
            var sbpath = new StringBuilder(260);
            NoteAPI.API_GetPicSavePath(sbpath);
            String picturesPath = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures);
            String picSavePath = sbpath.ToString();
            // 截图路径是“图片”文件夹时放在它下面的 SuperPencil_capture；路径不存在时改用这个文件夹并记下
            if (picturesPath == picSavePath)
            {
                picSavePath = picturesPath + "\\SuperPencil_capture";
            }
            else if (!Directory.Exists(picSavePath))
            {
                picSavePath = picturesPath + "\\SuperPencil_capture";
                NoteAPI.API_SetPicSavePath(picSavePath);
            }
            // CreateDirectory does nothing when the folder exists and creates any missing parent
            // folders.
            Directory.CreateDirectory(picSavePath);
            // The name comes from the current culture's date format with slashes, colons and
            // spaces removed; it has one-second resolution, so two saves in the same second use
            // the same file name.
            string photoname = DateTime.Now.ToString().Replace("/", "").Replace(":", "").Replace(" ", "");
            bmp.Save(picSavePath + "\\" + photoname + ".png", System.Drawing.Imaging.ImageFormat.Png);
        }
    }
}
