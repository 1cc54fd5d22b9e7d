/*
 * Shows a short copy notice window that closes itself two seconds after loading, and picks its two
 * text colors from the system's high-contrast state. The constructor applies colors once and
 * subscribes to system preference changes, so ChouseBorW runs again whenever the user changes
 * display settings. Window_Loaded starts the timer. Its first Tick closes the window, discards the
 * timer and unsubscribes from the system event.
 */
using Microsoft.Win32;
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;

namespace CaptureScreenDemo
{
    /// <summary>
    /// CopyMessageWin.xaml の相互作用ロジック
    /// </summary>
    public partial class CopyMessageWin : Window
    {
        /// <summary>
        /// 表示時間の管理タイマー
        /// </summary>
        public DispatcherTimer m_timer = null;


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public CopyMessageWin()
        {
            InitializeComponent();
            Microsoft.Win32.SystemEvents.UserPreferenceChanged
                += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            // Runs before the window is shown, so the first look already matches the current
            // contrast setting.
            ChouseBorW();

            m_timer = new DispatcherTimer();
            // The two seconds count from the Start in Window_Loaded, not from construction.
            m_timer.Interval = TimeSpan.FromMilliseconds(2000);
            m_timer.Tick += ClosedMessage;
        }

        public void UserPreferenceChanged(
          object sender,
          UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }

        /// <summary>
        /// ハイコントラストかどうかで加工を変更
        /// </summary>
        public void ChouseBorW()
        {
            // Only an exactly black (0,0,0) or exactly white (255,255,255) desktop color is
            // matched. Any other high-contrast desktop color leaves LangIndex and both text colors
            // as they were.
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                // 背景色の判定
                System.Windows.Media.Color color = SystemColors.DesktopColor;
                uint R = color.R;
                uint G = color.G;
                uint B = color.B;

                if (R == 0 && G == 0 && B == 0)
                {
                    //背景黒
                    LangUtils.Instance.LangIndex = 1;
                    this.changeBlack();
                }
                else if (R == 255 && G == 255 && B == 255)
                {
                    //背景白
                    LangUtils.Instance.LangIndex = 2;
                    this.changeWhite();
                }
            }
            else
            {
                // Outside high contrast, LangIndex 0 goes with the default colors from changeinit.
                LangUtils.Instance.LangIndex = 0;
                this.changeinit();
            }
        }

        private void ClosedMessage(object sender, EventArgs e)
        {
            this.Close();
            // Stopping prevents a second Tick; the field is then nulled, which Window_Loaded
            // checks before starting. The closed notice leaves the system preference event.
            m_timer.Stop();
            m_timer = null;
            // A new delegate for the same method on the same instance compares equal, so this
            // removes the handler the constructor added.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged
                -= new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);

        }

        private void changeinit()
        {
            // The text is near-white (255, 254, 254) rather than pure white, and the second
            // element is mid-gray (149, 149, 149).
            SolidColorBrush white = new SolidColorBrush(Color.FromArgb(255, 255, 254, 254)); // 白
            copymsg2.Foreground = white;
            SolidColorBrush gray = new SolidColorBrush(Color.FromArgb(255, 149, 149, 149));
            TextBlock112.Foreground = gray;

        }

        private void changeWhite()
        {
            copymsg2.Foreground = Brushes.White;
            TextBlock112.Foreground = Brushes.White;
        }

        private void changeBlack()
        {
            copymsg2.Foreground = Brushes.Black;
            TextBlock112.Foreground = Brushes.Black;
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // After a Tick the field is null, so loading again does not restart anything.
            if (m_timer != null)
            {
                m_timer.Start();
            }
        }
    }
}
