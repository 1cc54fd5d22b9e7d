using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 截图时盖住整个屏幕的窗口，显示屏幕快照，承载 MaskCanvas。
    /// </summary>
    public partial class MaskWindow : Window
    {
        public static System.Drawing.Bitmap screenSnapshot;
        public bool m_alttabclos;

        public MaskWindow()
        {
            InitializeComponent();
        }

        public static BitmapSource CopyFromScreenSnapshot(Rect region) { throw new NotImplementedException(); }
        public static System.Drawing.Bitmap WpfBitmapSourceToBitmap(BitmapSource src) { throw new NotImplementedException(); }
        public static void Save(System.Drawing.Bitmap bmp, int mode) { throw new NotImplementedException(); }
    }
}
