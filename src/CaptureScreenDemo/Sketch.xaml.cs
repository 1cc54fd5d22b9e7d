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

        /// <summary>
        /// 截图用 showType 2 和图片打开，保存过的笔记用它的 id 和类型，新白板用 (0, 1)。
        /// </summary>
        public void ShowSketch(int noteId, int showType, BitmapSource bs = null, string path = null)
        {
            RootLayout.Children.Add(new WhiteBoard(this, noteId, showType, bs, path));
            Show();
            Activate();
        }

        /// <summary>
        /// 打开笔记和截图时气泡被藏起来了，白板关掉后放回桌面；关掉是为了打开另一个白板时不放回。
        /// </summary>
        private void Sketch_OnClosed(object sender, EventArgs e)
        {
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (New_page.g_qipao != null && (New_page.g_skect == null || New_page.g_skect == this))
                {
                    New_page.g_qipao.Show();
                }
            }));
        }
    }
}
