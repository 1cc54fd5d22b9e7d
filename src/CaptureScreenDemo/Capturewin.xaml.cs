/*
 * Starts the screen capture from a window placed off-screen. While the window exists it sets a
 * display auto-rotation preference of 1, and on load it asks Windowm.screenCaputre to begin
 * capturing with the last selection size. A one-second timer and the Closed handler both set the
 * preference back to 0.
 */
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Capturewin.xaml 的交互逻辑
    /// </summary>
    public partial class Capturewin : Window
    {
        /// <summary>
        /// Cleared in Window_Closed, and also by CaptureMenu.Cancel after it closes the window.
        /// </summary>
        public static Capturewin m_caputer;
        private System.Windows.Threading.DispatcherTimer timer = new System.Windows.Threading.DispatcherTimer();

        public Capturewin(Size? latst)
        {
            InitializeComponent();
            Left = -1000;
            Top = -1000;
            m_lastSize = latst;
            NoteAPI.SetDisplayAutoRotationPreferences(1);
        }

        private Size? m_lastSize;

        private void Window_Loaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Blocks the UI thread for 300 ms before StartCaputre is called with 30, the stored
            // size and 1.
            System.Threading.Thread.Sleep(300);
            Windowm.screenCaputre.StartCaputre(30, m_lastSize, 1);
            timer.Tick += new System.EventHandler(timer_Tick);
            timer.Interval = System.TimeSpan.FromMilliseconds(1000);
            timer.Start();

        }

        /// <summary>
        /// One-shot timer: it stops itself after the first tick.
        /// </summary>
        private void timer_Tick(object sender, System.EventArgs e)     
          {
            NoteAPI.SetDisplayAutoRotationPreferences(0);
            if (timer != null)
            {
                timer.Stop();
            }
        }

        private void Window_Closed(object sender, System.EventArgs e)
        {
            if (timer != null)
            {
                timer.Stop();
            }
            if (m_caputer != null)
            {
                m_caputer = null;
            }
            NoteAPI.SetDisplayAutoRotationPreferences(0);
        }
       
    }
}
