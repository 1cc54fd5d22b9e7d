/*
 * Hosts a WhiteBoard and ties its lifetime to the window. ShowSketch adds the board and brings the
 * window up. Closing saves and releases every WhiteBoard child and drops its system-settings
 * subscription, and after closing the bubble and the desktop-note panel are restored.
 */
using System;
using System.ComponentModel;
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
        /// 打开别的笔记、新建或截图时白板被直接关掉，先把这一页存好（没改过就什么也不存）；
        /// 不管怎么关，存完都放掉页面的各层缓冲，并退掉系统设置的订阅，关掉的白板不再占着内存。
        /// </summary>
        private void Sketch_OnClosing(object sender, CancelEventArgs e)
        {
            foreach (UIElement ui in RootLayout.Children)
            {
                WhiteBoard whi = ui as WhiteBoard;
                if (whi != null)
                {
                    whi.SaveData(false);
                    whi.m_project.CloseProject();
                    Microsoft.Win32.SystemEvents.UserPreferenceChanged -= whi.UserPreferenceChanged;
                }
            }
        }

        /// <summary>
        /// 打开笔记和截图时气泡被藏起来了，白板关掉后放回桌面（关掉是为了打开另一个白板时不放回）；
        /// 钉便签时停用的桌面便签也恢复。
        /// </summary>
        private void Sketch_OnClosed(object sender, EventArgs e)
        {
            // Deferred so that code which closed this window can first register its replacement in
            // g_skect, as the toolbar's New button does; the bubble then shows only if no other
            // sketch has taken over.
            Dispatcher.BeginInvoke(new Action(() =>
            {
                if (New_page.g_qipao != null && (New_page.g_skect == null || New_page.g_skect == this))
                {
                    New_page.g_qipao.Show();
                }
            }));
            if (New_page.g_showdesk != null)
            {
                New_page.g_showdesk.showdesky.IsEnabled = true;
            }
        }
    }
}
