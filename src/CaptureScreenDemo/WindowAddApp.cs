/*
 * Lists the added applications beyond the first five and keeps its text colour in step with the
 * system high-contrast setting. The constructor reads the app count from the profile and rebuilds
 * the shared WindowSetting.m_app rows from WindowSetting.myldata. The grid stays collapsed until
 * the Loaded handler has scaled the window and its rows.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Input;

namespace CaptureScreenDemo
{
    /// <summary>
    /// WindowAddApp.xaml 的交互逻辑
    /// </summary>
    public partial class WindowAddApp
    {
        public WindowAddApp()
        {
            InitializeComponent();
            // SystemEvents is static and keeps a reference to this window until Window_Closed
            // removes the handler.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            ChouseBorW();

            StringBuilder builder = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", builder);
            // Convert.ToInt32 throws if the stored value is not an integer; g_appnum must not
            // exceed the length of m_app or myldata.
            WindowSetting.g_appnum = Convert.ToInt32(builder.ToString());//添加列数

            // Every row is recreated, but only indices 5 and up are added to this panel; rows 0 to
            // 4 are built and stored without being shown here.
            Array.Clear(WindowSetting.m_app, 0, WindowSetting.m_app.Length);
            for (int i = 0; i < WindowSetting.g_appnum; i++)
            {
                WindowSetting.m_app[i] = new WindowApp(WindowSetting.myldata[i]);
                if (i >= 5) {
                    StackPanel1.Children.Add(WindowSetting.m_app[i]);
                }
            }
            Grid1.Visibility = System.Windows.Visibility.Collapsed;
        }

        public void UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }

        /// <summary>
        /// 系统三色选择translate
        /// </summary>
        public void ChouseBorW()
        {
            // In high contrast, a black desktop colour selects index 1 and white selects index 2;
            // any other desktop colour leaves the index and text colour unchanged.
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                System.Windows.Media.Color c = System.Windows.SystemColors.DesktopColor;
                uint r = c.R;
                uint g = c.G;
                uint b = c.B;

                if (r == 0 && g == 0 && b == 0)
                {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
                    return;
                }
                else if (r == 255 && g == 255 && b == 255)
                {
                    LangUtils.Instance.LangIndex = 2;
                    changeWhite();
                    return;
                }

            }
            else
            {
                LangUtils.Instance.LangIndex = 0;
                changeinit();
            }
        }

        private void changeinit()
        {
            TextBlock112.Foreground = System.Windows.Media.Brushes.Black;
        }
        private void changeWhite()
        {
            TextBlock112.Foreground = System.Windows.Media.Brushes.White; //textblock字体
        }

        private void changeBlack()
        {
            TextBlock112.Foreground = System.Windows.Media.Brushes.Black;
        }

        /// <summary>
        /// 设置窗口加载后的位置与大小
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void WindowAddApp_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Sizes and font are multiplied by the factor from NoteAPI.returnScreenXSN; e.g. a
            // factor of 1.5 turns a 400-wide window into 600.
            var translateFactor = NoteAPI.returnScreenXSN();
               this.Width = this.Width * translateFactor;
                this.Height = this.Height * translateFactor;

                NoteAPI.setCanvasNewWay(TextBlock112, 1);
                TextBlock112.FontSize = TextBlock112.FontSize * translateFactor;
                NoteAPI.setCanvasNewWay(addAppclose, 1);
                NoteAPI.setCanvasNewWay(addAppclose1, 1);
                NoteAPI.setCanvasNewWay(top_bg, 1);
                NoteAPI.setCanvasNewWay(ScrollViewer1, 1);

                // Starts at 5 to match the rows added to StackPanel1 in the constructor.
                for (int i = 5; i < WindowSetting.g_appnum; i++)
                {
                    WindowSetting.m_app[i].SetNewPosition();
                }
            Grid1.Visibility = System.Windows.Visibility.Visible;
        }

        private void WindowAddApp_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, hence the check.
            if (e.ChangedButton == MouseButton.Left)
            {
                this.DragMove();
            }
        }

        private void addAppclose_Click(object sender, RoutedEventArgs e)
        {
           this.Close();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
        }


    }
}
