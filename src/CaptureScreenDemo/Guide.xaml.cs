/*
 * Runs a four-page user guide window that plays a clip for each page and reveals its captions
 * after a short delay. Left and right clicks move a page counter, and showguide swaps the
 * indicator images, the video source and the caption timers for the chosen page. The caption
 * colours and the LangUtils image index are set once at construction and again whenever Windows
 * user preferences change, such as a switch into high contrast. The preference handler is
 * subscribed in the constructor and removed in Window_Closed, and on_load scales the layout and
 * fonts to the screen.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using System.Windows.Media.Effects;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Guide.xaml 的交互逻辑
    /// </summary>
    public partial class Guide : Window
    {
        /// <summary>
        /// Caption timer for page 0. It is created only in mediaguide_Loaded and restarted by
        /// showguide(0), so that page relies on the media element having loaded first.
        /// </summary>
        private DispatcherTimer timer;

        /// <summary>
        /// Caption timers for pages 1, 2 and 3. Each is replaced by a new instance on every visit
        /// to its page and stays null until that page is first shown, which is why showguide checks
        /// them for null before stopping them.
        /// </summary>
        private DispatcherTimer timer1;

        private DispatcherTimer timer2;

        private DispatcherTimer timer3;

        /// <summary>
        /// Click counters for the two arrow buttons. Only their difference matters, and both are
        /// reset to zero when the window is closed through either close handler.
        /// </summary>
        int lefttime;

        int righttime;

        /// <summary>
        /// Current page index, computed as righttime minus lefttime.
        /// </summary>
        int m_num;
        /// <summary>
        /// Applies the contrast-dependent colours straight away, because the preference event fires
        /// only on later changes.
        /// </summary>
        public Guide()
        {
            InitializeComponent();
            Microsoft.Win32.SystemEvents.UserPreferenceChanged += UserPreferenceChanged;
            ChouseBorW();
        }


        public void UserPreferenceChanged(Object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            ChouseBorW(); //如果用户喜好的属性发生改变了，比如设置了高对比，则执行ChouseBorW
        }


        /// <summary>
        /// Sets LangUtils.Instance.LangIndex, which ImageConverter uses as the image folder number,
        /// and recolours the captions to match the desktop background. The index is 0 without high
        /// contrast, 1 for a pure black desktop (0,0,0) and 2 for a pure white one (255,255,255).
        /// </summary>
        public void ChouseBorW()
        {
            bool isOpen = System.Windows.Forms.SystemInformation.HighContrast;   //测试系统是否打开高对比度设置，具体用法请参考SystemInformation的用法
            if (isOpen)
            {
                System.Windows.Media.Color backColor = SystemColors.DesktopColor;   //获得桌面颜色
                uint backR = backColor.R;    //获得背景色RGB值中的R值
                uint backG = backColor.G;	//获得背景色RGB值中的G值
                uint backB = backColor.B;	//获得背景色RGB值中的B值

                // Only exact pure black or pure white desktops are matched. With high contrast on
                // and any other desktop colour, neither branch runs, so the index and the colours
                // keep their previous values.
                if ((backR == 0) && (backG == 0) && (backB == 0))    //通过查看背景色的RGB值是不是黑色
                {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
                }
                else if ((backR == 255) && (backG == 255) && (backB == 255))	//通过查看背景色的RGB值是不是白色
                {
                    LangUtils.Instance.LangIndex = 2;
                    changeWhite();
                }
            }
            else
            {
                // High contrast is off, so the default image set and the orange caption colour are
                // used.
                LangUtils.Instance.LangIndex = 0;
                changeinit();
            }
        }


        private void changeinit() {
            // Opaque orange brush (RGB 240,142,37), shared by the four highlighted caption blocks.
            SolidColorBrush m_mycolor = new SolidColorBrush(Color.FromArgb(255, 240, 142, 37));
            guide2.Foreground = m_mycolor;
            guide4.Foreground = m_mycolor;
            guide5.Foreground = m_mycolor;
            guide6.Foreground = m_mycolor;
            donebutton.Foreground = Brushes.White;
        }


        /// <summary>
        /// Only the done button is recoloured here, so the captions keep whatever foreground they
        /// had before.
        /// </summary>
        private void changeWhite()
        {
            
            donebutton.Foreground = Brushes.White;
        }

        private void changeBlack()
        {
            guide1.Foreground = Brushes.Black;
            donebutton.Foreground = Brushes.Black;
        }
        /// <summary>
        /// Closes the guide, reports a "Close_user guide" event when WindowSetting.g_UserMun is 1,
        /// and resets the page counters. Button_Click below does the same work.
        /// </summary>
        private void closebutton_Click(object sender, RoutedEventArgs e)
        {
            Close();
            // The tracking call is made only when this global flag equals 1. Any other value
            // closes the window without reporting.
            if (WindowSetting.g_UserMun == 1)
            {
                String m_eventCategory = "User guide";               //事件种类
                String m_eventActionsString = "Close_user guide";              //事件
                String m_eventLabels = "";  //关于时间的标签
                NoteAPI.API_trackEvent(m_eventCategory, m_eventActionsString, m_eventLabels, 0, null, null, null, null);

            }
            lefttime = 0;
            righttime = 0;
        }

        /// <summary>
        /// Starts page 0: it plays the first clip and arms the one-second timer that reveals guide1
        /// and guide2.
        /// </summary>
        private void mediaguide_Loaded(object sender, RoutedEventArgs e)
        {
            mediaguide.Source = new Uri("1-Dev.avi", UriKind.Relative);
            mediaguide.Play();
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(1000);
            timer.Tick += timer_Tick;
            timer.Start();
        }


        private void mediaguide_MediaEnded(object sender, RoutedEventArgs e)
        {
        }

        
        

        private void ImageButton_Click(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Steps back one page. Because the left button is hidden on page 0 and on_load hides it at
        /// start, m_num stays within 0 to 3 here.
        /// </summary>
        private void left_click(object sender, RoutedEventArgs e)
        {
            lefttime++;
            // Worked example: three right clicks and one left click give 3 - 1 = 2, so page 2 is
            // shown and the right button becomes visible again.
            m_num = righttime - lefttime;
            if (m_num == 0)
            {
                showguide(0);
                // On the first page there is nothing further to go back to, so the left arrow is
                // hidden.
                leftbutton.Visibility = Visibility.Hidden;
            }
            if (m_num == 1)
            {
                showguide(1);
            }
            if (m_num == 2)
            {
                showguide(2);
                rightbutton.Visibility = Visibility.Visible;
            }
            if (m_num == 3)
            {
                showguide(3);
            }
            
        }

        /// <summary>
        /// Steps forward one page. Reaching page 1 shows the left arrow, and reaching page 3 hides
        /// the right arrow so the counter cannot pass 3.
        /// </summary>
        private void right_click(object sender, RoutedEventArgs e)
        {
            
            righttime++;
            m_num = righttime - lefttime;
            if (m_num == 1)
            {
                showguide(1);
                leftbutton.Visibility = Visibility.Visible;
            }
            if (m_num == 2)
            {
                showguide(2);
            }
            if (m_num == 3)
            {
                showguide(3);
                rightbutton.Visibility = Visibility.Hidden;
                return;
            }
        }


        /// <summary>
        /// Switches the window to page num (0 to 3). Each branch sets the eight indicator images,
        /// hides every caption, loads and plays that page's clip, stops the other pages' timers,
        /// and starts the timer that later reveals that page's captions. Values outside 0 to 3
        /// change nothing.
        /// </summary>
        private void showguide( int num)
        {
            if (num == 0)
            {
                num1.Visibility = Visibility.Visible;
                num2.Visibility = Visibility.Hidden;
                num3.Visibility = Visibility.Hidden;

                num4.Visibility = Visibility.Visible;
                num5.Visibility = Visibility.Hidden;
                num6.Visibility = Visibility.Visible;

                num7.Visibility = Visibility.Hidden;
                num8.Visibility = Visibility.Visible;

                guide1.Visibility = Visibility.Hidden;
                guide2.Visibility = Visibility.Hidden;
                guide4.Visibility = Visibility.Hidden;
                guide5.Visibility = Visibility.Hidden;
                guide51.Visibility = Visibility.Hidden;
                guide6.Visibility = Visibility.Hidden;
                // The clip name is a relative URI, as is the case for the other three pages.
                mediaguide.Source = new Uri("1-Dev.avi", UriKind.Relative);
                mediaguide.Play();
                // The other pages' timers are stopped so that a pending tick cannot reveal
                // captions from a page the user has already left.
                if (timer1 != null)
                {
                    timer1.Stop();
                }
                if (timer2 != null)
                {
                    timer2.Stop();
                }
                if (timer3 != null)
                {
                    timer3.Stop();
                }
                
                // The existing page 0 timer is restarted rather than recreated, so it must already
                // exist from mediaguide_Loaded.
                timer.Start();
            }

            if (num == 1)
            {
                num1.Visibility = Visibility.Hidden;
                num2.Visibility = Visibility.Visible;
                num3.Visibility = Visibility.Visible;

                num4.Visibility = Visibility.Hidden;
                num5.Visibility = Visibility.Hidden;
                num6.Visibility = Visibility.Visible;

                num7.Visibility = Visibility.Hidden;
                num8.Visibility = Visibility.Visible;

                guide1.Visibility = Visibility.Hidden;
                guide2.Visibility = Visibility.Hidden;
                guide4.Visibility = Visibility.Hidden;
                guide5.Visibility = Visibility.Hidden;
                guide51.Visibility = Visibility.Hidden;
                guide6.Visibility = Visibility.Hidden;
                mediaguide.Source = new Uri("2-Dev.avi", UriKind.Relative);
                mediaguide.Play();
                if (timer != null)
                {
                    timer.Stop();
                }
                if (timer2 != null)
                {
                    timer2.Stop();
                }
                if (timer3 != null)
                {
                    timer3.Stop();
                }
                // Page 1 reveals guide4 after 800 ms.
                timer1 = new DispatcherTimer();
                timer1.Interval = TimeSpan.FromMilliseconds(800);
                timer1.Tick += timer1_Tick;
                timer1.Start();
            }
            if (num == 2)
            {
                num1.Visibility = Visibility.Hidden;
                num2.Visibility = Visibility.Visible;
                num3.Visibility = Visibility.Hidden;

                num4.Visibility = Visibility.Visible;
                num5.Visibility = Visibility.Visible;
                num6.Visibility = Visibility.Hidden;

                num7.Visibility = Visibility.Hidden;
                num8.Visibility = Visibility.Visible;

                guide1.Visibility = Visibility.Hidden;
                guide2.Visibility = Visibility.Hidden;
                guide4.Visibility = Visibility.Hidden;
                guide5.Visibility = Visibility.Hidden;
                guide51.Visibility = Visibility.Hidden;
                guide6.Visibility = Visibility.Hidden;
                mediaguide.Source = new Uri("3-Dev.avi", UriKind.Relative);
                mediaguide.Play();
                if (timer != null)
                {
                    timer.Stop();
                }
                if (timer1 != null)
                {
                    timer1.Stop();
                }
                if (timer3 != null)
                {
                    timer3.Stop();
                }
                timer2 = new DispatcherTimer();
                // Page 2 reveals guide5 and guide51 together after 1500 ms.
                timer2.Interval = TimeSpan.FromMilliseconds(1500);
                timer2.Tick += timer2_Tick;
                timer2.Start();
            }
            if (num == 3)
            {
                
                    num1.Visibility = Visibility.Hidden;
                    num2.Visibility = Visibility.Visible;
                    num3.Visibility = Visibility.Hidden;

                    num4.Visibility = Visibility.Visible;
                    num5.Visibility = Visibility.Hidden;
                    num6.Visibility = Visibility.Visible;

                    num7.Visibility = Visibility.Visible ;
                    num8.Visibility = Visibility.Hidden;

                    guide1.Visibility = Visibility.Hidden;
                    guide2.Visibility = Visibility.Hidden;
                    guide4.Visibility = Visibility.Hidden;
                    guide5.Visibility = Visibility.Hidden;
                    guide51.Visibility = Visibility.Hidden;
                    guide6.Visibility = Visibility.Hidden;
                    mediaguide.Source = new Uri("4-Dev.avi", UriKind.Relative);
                    mediaguide.Play();
                    if (timer != null)
                    {
                        timer.Stop();
                    }
                    if (timer1 != null)
                    {
                        timer1.Stop();
                    }
                    if (timer2 != null)
                    {
                        timer2.Stop();
                    }
                    // Page 3 reveals guide6 after 1500 ms.
                    timer3 = new DispatcherTimer();
                    timer3.Interval = TimeSpan.FromMilliseconds(1500);
                    timer3.Tick += timer3_Tick;
                    timer3.Start();
                
            }
            
        }

        /// <summary>
        /// Each handler stops its own timer, so captions show once per page visit.
        /// </summary>
        private void timer3_Tick(object sender, EventArgs e)
        {
            guide6.Visibility = Visibility.Visible;
            timer3.Stop();
        }
        private void timer2_Tick(object sender, EventArgs e)
        {
            guide5.Visibility = Visibility.Visible;
            guide51.Visibility = Visibility.Visible;
            timer2.Stop();
        }

        /// <summary>
        /// Reveals the two page 0 captions.
        /// </summary>
        private void timer_Tick(object sender, EventArgs e)
        {
            guide1.Visibility = Visibility.Visible;
            guide2.Visibility = Visibility.Visible;
            timer.Stop();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            guide4.Visibility = Visibility.Visible;
            timer1.Stop();
        }

        /// <summary>
        /// Close handler for the second close control, with the same tracking condition and counter
        /// reset as closebutton_Click.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
            if (WindowSetting.g_UserMun == 1)
            {
                String m_eventCategory = "User guide";               //事件种类
                String m_eventActionsString = "Close_user guide";              //事件
                String m_eventLabels = "";  //关于时间的标签
                NoteAPI.API_trackEvent(m_eventCategory, m_eventActionsString, m_eventLabels, 0, null, null, null, null);
            }
            lefttime = 0;
            righttime = 0;

        }
        /// <summary>
        /// Multiplies the TextBlock's current font size by the screen factor from
        /// NoteAPI.returnScreenXSN. For example, 14 with a factor of 1.5 gives 21. The scaling
        /// builds on whatever size the block already has, so each call compounds it.
        /// </summary>
        public void setofffontsize(TextBlock ui)
        {
            double xsn = NoteAPI.returnScreenXSN();
            ui.FontSize = ui.FontSize * xsn;
        }

        /// <summary>
        /// Repositions every element through NoteAPI.setCanvasNewWay and scales each caption font
        /// once, when the window loads.
        /// </summary>
        private void on_load(object sender, RoutedEventArgs e)
        {

            double xsn = NoteAPI.returnScreenXSN();
            NoteAPI.setCanvasNewWay(grid1, 0);
            NoteAPI.setCanvasNewWay(bk, 0);
            NoteAPI.setCanvasNewWay(Image2, 1);
            NoteAPI.setCanvasNewWay(ImageButtonclo, 1);
            NoteAPI.setCanvasNewWay(closebutton, 1);

            NoteAPI.setCanvasNewWay(leftbutton, 1);
            NoteAPI.setCanvasNewWay(rightbutton, 1);
            NoteAPI.setCanvasNewWay(num1, 1);
            NoteAPI.setCanvasNewWay(num2, 1);
            NoteAPI.setCanvasNewWay(num3, 1);
            NoteAPI.setCanvasNewWay(num4, 1);
            NoteAPI.setCanvasNewWay(num5, 1);
            NoteAPI.setCanvasNewWay(num6, 1);
            NoteAPI.setCanvasNewWay(num7, 1);
            NoteAPI.setCanvasNewWay(num8, 1);

            NoteAPI.setCanvasNewWay(guide1, 1);
            setofffontsize(guide1);
            NoteAPI.setCanvasNewWay(guide2, 1);
            setofffontsize(guide2);
            NoteAPI.setCanvasNewWay(guide4, 1);
            setofffontsize(guide4);
            NoteAPI.setCanvasNewWay(guide5, 1);
            NoteAPI.setCanvasNewWay(guide51, 1);
            setofffontsize(guide5);
            setofffontsize(guide51);
            NoteAPI.setCanvasNewWay(guide6, 1);
            setofffontsize(guide6);
            NoteAPI.setCanvasNewWay(mediaguide1, 1);
            NoteAPI.setCanvasNewWay(donebutton, 1);
            // The done button is not a TextBlock, so its font is scaled directly instead of
            // through setofffontsize.
            donebutton.FontSize = donebutton.FontSize * xsn;

            // The guide opens on page 0, where there is no previous page to go back to.
            leftbutton.Visibility = Visibility.Hidden;
        }

        
        /// <summary>
        /// Lets the user drag the window by pressing the left mouse button anywhere on it. DragMove
        /// requires the left button to be held down.
        /// </summary>
        private void Guide_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                DragMove();    //窗口全屏状态，需要对拖动窗口做相应的修改
            }
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // SystemEvents is a static event source, so without this unsubscription it would keep
            // a reference to the closed window and keep calling UserPreferenceChanged on it.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= UserPreferenceChanged; 
        }
    }
}
