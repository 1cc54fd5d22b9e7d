using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// NoteAPI 中用到 WPF、GDI+ 和 user32 的部分。
    /// </summary>
    public static partial class NoteAPI
    {
        [DllImport("user32.dll")]
        public static extern bool GetCursorPos(out POINT pt);

        [DllImport("user32.dll")]
        public static extern bool SetDisplayAutoRotationPreferences(int pref);

        public static byte[] api_bitmaptobytes(BitmapSource bmp) { throw new NotImplementedException(); }
        public static BitmapSource api_PathToImgControl(string path, int w, int h) { throw new NotImplementedException(); }
        public static void api_SaveBitmapSource(BitmapSource bmp, string path) { throw new NotImplementedException(); }
        public static System.Drawing.Bitmap WpfBitmapSourceToBitmap(BitmapSource src) { throw new NotImplementedException(); }
        public static ImageSource API_GetIcon(string exePath) { throw new NotImplementedException(); }
        public static Cursor SetCursor(int size) { throw new NotImplementedException(); }
        public static double returnScreenXSN() { throw new NotImplementedException(); }
        public static void setCanvasNewWay(FrameworkElement ui, int mode) { throw new NotImplementedException(); }
        public static void FlushMemory() { throw new NotImplementedException(); }
    }
}
