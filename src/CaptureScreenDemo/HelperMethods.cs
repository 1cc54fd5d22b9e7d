/*
 * Captures the primary screen into a 32-bit ARGB GDI+ bitmap and turns GDI+ bitmaps into WPF
 * BitmapSource objects in two ways. One way locks the bitmap's pixel memory and copies it. The
 * other goes through a GDI HBITMAP handle and deletes that handle afterwards.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 屏幕快照和 GDI+ 位图到 WPF 图片的转换。
    /// </summary>
    public static class HelperMethods
    {
        /// <summary>
        /// GetHbitmap creates a separate GDI object that the managed Bitmap does not free, so
        /// ToBitmapSourcerect deletes it here.
        /// </summary>
        [DllImport("gdi32.dll")]
        private static extern bool DeleteObject(IntPtr hObject);

        /// <summary>
        /// 整个主屏幕的快照，单位是设备像素（WPF 进程感知 DPI，Bounds 就是物理像素）。
        /// </summary>
        public static Bitmap GetScreenSnapshot()
        {
            // The screen's X and Y are the source origin; they are copied to 0,0 in the bitmap.
            System.Drawing.Rectangle bounds = System.Windows.Forms.Screen.PrimaryScreen.Bounds;
            // The caller owns the returned Bitmap and must dispose it.
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            using (Graphics g = Graphics.FromImage(bitmap))
            {
                g.CopyFromScreen(bounds.X, bounds.Y, 0, 0, bounds.Size);
            }
            return bitmap;
        }

        /// <summary>
        /// 复制成 Bgra32、96 dpi 的图片，像素大小与 bmp 相同，之后 bmp 可以释放。
        /// </summary>
        public static BitmapSource ToBitmapSource(Bitmap bmp)
        {
            // Asking for Format32bppArgb makes GDI+ hand over that layout even when bmp has
            // another format; its bytes are in B,G,R,A order in memory, which is why Bgra32 is
            // passed to Create.
            BitmapData data = bmp.LockBits(new System.Drawing.Rectangle(0, 0, bmp.Width, bmp.Height),
                ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            try
            {
                return BitmapSource.Create(bmp.Width, bmp.Height, 96, 96, PixelFormats.Bgra32, null,
                    data.Scan0, data.Stride * bmp.Height, data.Stride);
            }
            finally
            {
                // Unlocking is in finally, so it runs even if Create throws; Create has already
                // copied the buffer before Scan0 becomes invalid.
                bmp.UnlockBits(data);
            }
        }

        /// <summary>
        /// 通过 HBITMAP 取出整幅位图的矩形区域；图片复制了像素，之后 bmp 可以释放。
        /// </summary>
        public static BitmapSource ToBitmapSourcerect(Bitmap bmp)
        {
            IntPtr hBitmap = bmp.GetHbitmap();
            try
            {
                // IntPtr.Zero means no palette is passed.
                return Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero,
                    new Int32Rect(0, 0, bmp.Width, bmp.Height), BitmapSizeOptions.FromEmptyOptions());
            }
            finally
            {
                // Deleting in finally releases the handle on every call, including when the
                // conversion throws.
                DeleteObject(hBitmap);
            }
        }
    }
}
