/*
 * Static helpers that link WPF imaging with GDI+ and Win32: reading raw pixels, loading image
 * files into frozen images, saving PNG files, turning a BitmapSource into a GDI+ Bitmap through
 * PNG, extracting icons, drawing the eraser cursor, scaling layout by screen width, and trimming
 * memory. The methods do not depend on each other, except that setCanvasNewWay uses
 * returnScreenXSN and SetCursor reads the g_xpwidth table.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// NoteAPI 中用到 WPF、GDI+ 和 user32 的部分。
    /// </summary>
    public static partial class NoteAPI
    {
        /// <summary>
        /// Fills pt with the cursor position in screen coordinates and returns false on failure.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT pt);

        [DllImport("user32.dll")]
        public static extern bool SetDisplayAutoRotationPreferences(int pref);

        /// <summary>
        /// Used by FlushMemory to trim the process's working set.
        /// </summary>
        [DllImport("kernel32.dll")]
        private static extern bool SetProcessWorkingSetSize(IntPtr process, IntPtr minSize, IntPtr maxSize);

        /// <summary>
        /// 图片的 BGRA32 像素，每行 width*4 字节。
        /// </summary>
        public static byte[] api_bitmaptobytes(BitmapSource bmp)
        {
            // Other formats are converted first; an opaque source such as Bgr24 gets alpha 255.
            BitmapSource src = bmp.Format == PixelFormats.Bgra32 ? bmp : new FormatConvertedBitmap(bmp, PixelFormats.Bgra32, null, 0);
            // Rows are packed with no padding: a 100x50 image gives 400 bytes per row and 20000
            // bytes in all.
            int stride = src.PixelWidth * 4;
            byte[] bytes = new byte[stride * src.PixelHeight];
            src.CopyPixels(bytes, stride, 0);
            return bytes;
        }

        /// <summary>
        /// 读入图片（读完即放开文件）；w、h 为 0 时保持原大小，否则缩放到 w x h。文件不存在时返回 null。
        /// </summary>
        public static BitmapSource api_PathToImgControl(string path, int w, int h)
        {
            if (!File.Exists(path))
            {
                return null;
            }
            BitmapImage bmp = new BitmapImage();
            bmp.BeginInit();
            // OnLoad decodes during EndInit, so the stream is not needed afterwards.
            bmp.CacheOption = BitmapCacheOption.OnLoad;
            // Reading the file into memory means the image never holds the file open.
            bmp.StreamSource = new MemoryStream(File.ReadAllBytes(path));
            if (w > 0)
            {
                // With only one of w and h set, the other side keeps the aspect ratio; with both
                // set, the image is stretched to w x h.
                bmp.DecodePixelWidth = w;
            }
            if (h > 0)
            {
                bmp.DecodePixelHeight = h;
            }
            bmp.EndInit();
            // Freezing makes the image read-only and usable from other threads.
            bmp.Freeze();
            return bmp;
        }

        /// <summary>
        /// 存为 PNG；没有图或路径（文字贴图）时什么也不做。
        /// </summary>
        public static void api_SaveBitmapSource(BitmapSource bmp, string path)
        {
            if (bmp == null || string.IsNullOrEmpty(path))
            {
                return;
            }
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bmp));
            // FileMode.Create overwrites an existing file.
            using (FileStream fs = new FileStream(path, FileMode.Create))
            {
                encoder.Save(fs);
            }
        }

        /// <summary>
        /// The round trip through PNG keeps the alpha channel.
        /// </summary>
        public static System.Drawing.Bitmap WpfBitmapSourceToBitmap(BitmapSource src)
        {
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(src));
            using (MemoryStream ms = new MemoryStream())
            {
                encoder.Save(ms);
                using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(ms))
                {
                    // 复制一份，不再依赖已关闭的流
                    return new System.Drawing.Bitmap(bmp);
                }
            }
        }

        /// <summary>
        /// 程序的图标；文件不存在时返回 null。
        /// </summary>
        public static ImageSource API_GetIcon(string exePath)
        {
            if (!File.Exists(exePath))
            {
                return null;
            }
            // For a file that is not a program, ExtractAssociatedIcon gives the icon of the
            // program associated with it.
            using (System.Drawing.Icon icon = System.Drawing.Icon.ExtractAssociatedIcon(exePath))
            {
                // Int32Rect.Empty takes the whole icon.
                BitmapSource src = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                src.Freeze();
                return src;
            }
        }

        /// <summary>
        /// 橡皮光标：尺寸 1-3 的橡皮大小的圆，热点在圆心。
        /// </summary>
        public static Cursor SetCursor(int size)
        {
            // Size is clamped to 1..3 before the lookup, so 0 acts as 1 and 5 acts as 3; g_xpwidth
            // gives the diameter d.
            int d = g_xpwidth[Math.Max(1, Math.Min(3, size))];
            // The bitmap is one pixel larger than d so that the outline drawn up to x = d and y =
            // d fits.
            using (System.Drawing.Bitmap bitMap = new System.Drawing.Bitmap(d + 1, d + 1))
            {
                using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitMap))
                using (System.Drawing.Pen pen = new System.Drawing.Pen(System.Drawing.Color.Gray, 1.0f))
                {
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    // The fill comes first so the gray outline stays on top.
                    graphics.FillEllipse(System.Drawing.Brushes.White, 0, 0, d, d);
                    graphics.DrawEllipse(pen, 0, 0, d, d);
                }
                return BitmapCursor.CreateBmpCursor(bitMap);
            }
        }

        /// <summary>
        /// 界面按 2880 宽的屏幕设计，返回主屏宽度与之的比例（同 CaptureMenu.getxsnew）。
        /// </summary>
        public static double returnScreenXSN()
        {
            // Example: a 1920-wide screen gives 0.6667 and a 2880-wide screen gives 1.
            return SystemParameters.PrimaryScreenWidth / 2880.0;
        }

        /// <summary>
        /// 按屏幕比例缩放元素（同 CaptureMenu.setnewsize）：mode 0 只缩放容器的大小，
        /// mode 1 缩放子元素的大小和位置（Canvas.Left/Top 或 Margin）。
        /// </summary>
        public static void setCanvasNewWay(FrameworkElement ui, int mode)
        {
            double tempset = returnScreenXSN();
            // An unset (NaN) Width falls back to ActualWidth, which is 0 before layout.
            double width = double.IsNaN(ui.Width) ? ui.ActualWidth : ui.Width;
            double height = double.IsNaN(ui.Height) ? ui.ActualHeight : ui.Height;
            // The current size is scaled on every call, so two calls apply the ratio twice: 300
            // becomes 200 and then 133.3 at a ratio of 0.6667.
            ui.Width = width * tempset;
            ui.Height = height * tempset;
            if (mode == 1)
            {
                double cleft = Canvas.GetLeft(ui);
                double ctop = Canvas.GetTop(ui);
                // An unset Canvas position stays unset.
                if (!double.IsNaN(cleft))
                {
                    Canvas.SetLeft(ui, cleft * tempset);
                }
                if (!double.IsNaN(ctop))
                {
                    Canvas.SetTop(ui, ctop * tempset);
                }
                var left = ui.Margin.Left * tempset;
                var top = ui.Margin.Top * tempset;
                var right = ui.Margin.Right * tempset;
                var bottom = ui.Margin.Bottom * tempset;
                FrameworkElement uiParent = ui.Parent as FrameworkElement;
                // Inside a Canvas the four margins are scaled as they are; for other parents,
                // right and bottom are recomputed.
                if (uiParent != null && !(uiParent is Canvas))
                {
                    // 同 setnewsize：右、下边距取父元素剩下的部分，元素就停在 left、top
                    double pw = double.IsNaN(uiParent.Width) ? uiParent.ActualWidth : uiParent.Width;
                    double ph = double.IsNaN(uiParent.Height) ? uiParent.ActualHeight : uiParent.Height;
                    // Example at ratio 0.5: margin left 40 becomes 20 and width 200 becomes 100;
                    // in a parent 600 wide, right = 600 - 20 - 100 = 480. The parent's size is not
                    // scaled here.
                    right = pw - left - ui.Width;
                    bottom = ph - top - ui.Height;
                }
                ui.Margin = new Thickness(left, top, right, bottom);
            }
        }

        /// <summary>
        /// 回收垃圾并把工作集交还系统。
        /// </summary>
        public static void FlushMemory()
        {
            GC.Collect();
            // Waiting for finalizers lets the objects they release be collected as well.
            GC.WaitForPendingFinalizers();
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // Passing -1 for both sizes asks Windows to trim as much of the working set as it
                // can.
                SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, (IntPtr)(-1), (IntPtr)(-1));
            }
        }
    }
}
