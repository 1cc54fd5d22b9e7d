using System;
using System.Windows;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 白板窗口，承载 WhiteBoard。
    /// </summary>
    public partial class Sketch : Window
    {
        public Sketch()
        {
            InitializeComponent();
        }

        public void ShowSketch(int noteId, int showType, BitmapSource bs = null, string path = null) { throw new NotImplementedException(); }
    }
}
