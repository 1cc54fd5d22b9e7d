/*
 * Drives the pen toolbar, which hides itself 3 seconds after the mouse leaves unless a capture or
 * settings window holds focus on its behalf. Each button logs a usage event when statistics are
 * on, stops the timer, and opens a region capture, a full-screen capture, a new whiteboard, the
 * library, settings, or one of two programs whose paths come from the INI. Single windows are kept
 * in static fields of New_page and are reused or replaced there. Closing the toolbar clears its
 * own static reference so that it gets recreated.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 笔工具栏：截图、全屏截图、新建白板、笔记库、设置和两个快捷应用。
    /// </summary>
    public partial class SurpenPen : Window
    {
        /// <summary>
        /// Started when the mouse leaves and stopped when it enters or a button is used; after one
        /// tick it stops itself.
        /// </summary>
        public DispatcherTimer m_timerClose;
        // 按钮把焦点交给了截图或设置窗口；这时工具栏不自动隐藏，调用方交回焦点时清掉
        public bool m_changclick;
        // 设置窗口是从工具栏打开的，开着的时候工具栏不自动隐藏
        public bool m_isclick;

        /// <summary>
        /// Set by appgetico; empty when unset.
        /// </summary>
        private string m_apppath1 = "";
        private string m_apppath2 = "";

        public SurpenPen()
        {
            InitializeComponent();
            // 不用的时候过一会儿自动隐藏
            m_timerClose = new DispatcherTimer();
            m_timerClose.Interval = TimeSpan.FromMilliseconds(3000);
            m_timerClose.Tick += new EventHandler(timerClose_Tick);
            appgetico();
        }

        private void timerClose_Tick(object sender, EventArgs e)
        {
            m_timerClose.Stop();
            // Either flag keeps the toolbar up, and since the timer is already stopped it will not
            // try again until the mouse leaves again.
            if (m_changclick || m_isclick)
            {
                return;
            }
            Hide();
        }

        /// <summary>
        /// 截图保存之前：收起工具栏，状态回到初始。
        /// </summary>
        public void doclear()
        {
            m_timerClose.Stop();
            m_changclick = false;
            m_isclick = false;
            Hide();
        }

        /// <summary>
        /// 从配置（main 的 appic1、appic2）重新读两个快捷应用，按钮显示程序图标；没有设置的按钮隐藏。
        /// </summary>
        public void appgetico()
        {
            StringBuilder sb1 = new StringBuilder(260);
            // Same keys as API_GetAppPath; the path must also exist on disk for its button to
            // show.
            NoteAPI.API_GetPrivateProfileString("main", "appic" + 1, "", sb1);
            m_apppath1 = sb1.ToString();
            StringBuilder sb2 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appic" + 2, "", sb2);
            m_apppath2 = sb2.ToString();

            if (m_apppath1 != "" && File.Exists(m_apppath1))
            {
                ImageButtonApp1.NormalImage = NoteAPI.API_GetIcon(m_apppath1);
                ImageButtonApp1.Visibility = Visibility.Visible;
            }
            else
            {
                ImageButtonApp1.NormalImage = null;
                // Hidden rather than Collapsed, so the button keeps its space in the layout.
                ImageButtonApp1.Visibility = Visibility.Hidden;
            }
            if (m_apppath2 != "" && File.Exists(m_apppath2))
            {
                ImageButtonApp2.NormalImage = NoteAPI.API_GetIcon(m_apppath2);
                ImageButtonApp2.Visibility = Visibility.Visible;
            }
            else
            {
                ImageButtonApp2.NormalImage = null;
                ImageButtonApp2.Visibility = Visibility.Hidden;
            }
        }

        private void trackclick(string option)
        {
            // Events are sent only when the statistics setting is 1; the option name goes in the
            // first extra attribute and "1" in the second.
            if (WindowSetting.g_UserMun == 1)
            {
                string tmpcategory = "Toolbar";
                string tmpaction = "Tap_button_toolbar";
                string tmplable = "";
                string tmpvalue = "1";
                NoteAPI.API_trackEvent(tmpcategory, tmpaction, tmplable, 0, option, tmpvalue, null, null);
            }
        }

        private void SurpenPen_OnMouseEnter(object sender, MouseEventArgs e)
        {
            m_timerClose.Stop();
        }

        private void SurpenPen_OnMouseLeave(object sender, MouseEventArgs e)
        {
            m_timerClose.Start();
        }

        /// <summary>
        /// 工具栏被关掉（例如 Alt+F4）后不能再 Show：放掉引用，气泡下次点击时重新建一个。
        /// </summary>
        private void SurpenPen_OnClosed(object sender, EventArgs e)
        {
            m_timerClose.Stop();
            // Clears the shared reference only if it still points here, so a newer toolbar is not
            // lost.
            if (New_page.g_surpenypen == this)
            {
                New_page.g_surpenypen = null;
            }
        }

        /// <summary>
        /// 区域截图：工具栏先收起来，取消截图时 CaptureMenu 再把它显示出来。
        /// </summary>
        private void ImageButtonCapture_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("capture");
            m_timerClose.Stop();
            // Set here but not cleared here; doclear or the capture side resets it.
            m_changclick = true;
            Hide();
            Capturewin.m_caputer = new Capturewin(null);
            Capturewin.m_caputer.Show();
        }

        /// <summary>
        /// 全屏截图：FullCapturewin 闪一下边框，然后截下整个屏幕放进新的白板。
        /// </summary>
        private void ImageButtonFullScreen_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("fullscreen");
            m_timerClose.Stop();
            Hide();
            FullCapturewin fullwin = new FullCapturewin();
            fullwin.Show();
        }

        /// <summary>
        /// 新建白板。
        /// </summary>
        private void ImageButtonNew_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("new");
            m_timerClose.Stop();
            Hide();
            // Closing the old sketch runs its Closing handler, which saves that page before the
            // new board starts.
            if (New_page.g_skect != null)
            {
                New_page.g_skect.Close();
                New_page.g_skect = null;
            }
            MYAPI myapitest = new MYAPI();
            myapitest.ReleaseWhiteBoard();
            New_page.g_skect = new Sketch();
            New_page.g_skect.ShowSketch(0, 1);
        }

        /// <summary>
        /// 笔记库：已经开着就拿到前面。
        /// </summary>
        private void ImageButtonLibrary_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("library");
            m_timerClose.Stop();
            Hide();
            // Reuses the single library window kept in New_page.g_newpagewindow.
            if (New_page.g_newpagewindow == null)
            {
                New_page.g_newpagewindow = new New_page();
                New_page.g_newpagewindow.Show();
            }
            else
            {
                New_page.g_newpagewindow.Activate();
            }
        }

        /// <summary>
        /// 设置：只建一个设置窗口，已经有了就激活它。设置窗口关掉时把焦点交回工具栏。
        /// </summary>
        private void ImageButtonSetting_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("settings");
            m_timerClose.Stop();
            m_changclick = true;
            // Both flags keep the toolbar visible while settings is open; unlike the other
            // buttons, this one does not hide the toolbar.
            m_isclick = true;
            if (New_page.g_winsett == null)
            {
                New_page.g_winsett = new WindowSetting();
                New_page.g_winsett.Show();
            }
            else
            {
                New_page.g_winsett.Activate();
            }
        }

        private void ImageButtonApp1_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("app1");
            startapp(m_apppath1);
        }

        private void ImageButtonApp2_OnClick(object sender, RoutedEventArgs e)
        {
            trackclick("app2");
            startapp(m_apppath2);
        }

        private void startapp(string path)
        {
            m_timerClose.Stop();
            Hide();
            try
            {
                // Any exception is swallowed, so a failed launch shows no message.
                System.Diagnostics.Process.Start(path);
            }
            catch { }
        }
    }
}
