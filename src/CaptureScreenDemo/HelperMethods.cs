using System;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 屏幕快照和 GDI+ 位图到 WPF 图片的转换。
    /// </summary>
    public static class HelperMethods
    {
        public static System.Drawing.Bitmap GetScreenSnapshot() { throw new NotImplementedException(); }
        public static BitmapSource ToBitmapSource(System.Drawing.Bitmap bmp) { throw new NotImplementedException(); }
        public static BitmapSource ToBitmapSourcerect(System.Drawing.Bitmap bmp) { throw new NotImplementedException(); }
    }
}
