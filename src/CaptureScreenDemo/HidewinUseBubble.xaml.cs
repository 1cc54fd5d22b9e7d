/*
 * Hosts an invisible window that does two things. Once loaded, it opens the WinBubble at the mouse
 * cursor as its owned child, and a ten-second timer checks for a weekly update window, launching
 * the updater executable at most once each time that window opens.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Threading;
using Newtonsoft.Json;

namespace CaptureScreenDemo
{
    /// <summary>
    /// HidewinUseBubble.xaml 的交互逻辑
    /// </summary>
    public partial class HidewinUseBubble : Window
    {
        /// <summary>
        /// A System.Timers.Timer with no synchronizing object, so updatajiancge runs on a thread
        /// pool thread rather than on the UI thread.
        /// </summary>
        private System.Timers.Timer m_timerUpdate;
        
        /// <summary>
        /// Set to 1 once the updater has been launched during the current window, and cleared once
        /// that hour passes minute 10.
        /// </summary>
        private int m_shownetimeupdata = 0;
        public HidewinUseBubble()
        {
            InitializeComponent();
            // The window is placed far off screen, so it exists to own the bubble without ever
            // being seen.
            Top = -10000;
            Left = -100000;

            m_timerUpdate = new System.Timers.Timer();
            m_timerUpdate.Interval = 10000;
            m_timerUpdate.Elapsed += new System.Timers.ElapsedEventHandler(updatajiancge);
            m_timerUpdate.Start();
            
        
        }
        /// <summary>
        /// Every ten seconds, checks whether it is Friday during 15:00 to 15:10. Inside that
        /// window, and only while the flag is 0, it asks UpdateVersion.updataxianshi and launches
        /// Updata.exe from the application folder if the answer is 1. If the answer is anything
        /// else, the flag stays 0 and the check repeats on the next tick.
        /// </summary>
        private void updatajiancge(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (DateTime.Now.DayOfWeek == DayOfWeek.Friday )
            {
                
                if (DateTime.Now.Hour == 15)
                {
                    if (DateTime.Now.Minute >= 0 && DateTime.Now.Minute <= 10)
                    {
                        if (m_shownetimeupdata == 0)
                        {
                            if (new updateversion.UpdateVersion().updataxianshi() == 1)
                            {
                                m_shownetimeupdata++;
                                string fileName = AppDomain.CurrentDomain.BaseDirectory + "Updata.exe";
                                if (System.IO.File.Exists(fileName))
                                {
                                    try
                                    {
                                        // Any failure to start the process is swallowed, and the
                                        // flag has already been set, so there is no retry in that
                                        // window.
                                        System.Diagnostics.Process.Start(fileName);
                                    }
                                    catch { }
                                }
                            }
                        }

                    }
                    else 
                    {
                        // Runs only from minute 11 to 59 of hour 15 on Fridays, so the flag is
                        // reset before the next week's window.
                        m_shownetimeupdata = 0;
                    
                    }
                }
                
            }
        }
        
        

        private void Hide_OnLoaded(object sender, RoutedEventArgs e)
        {
            // The cursor position is in device pixels, and dividing it by App.returnScreenXS
            // converts it to the units passed to WinBubble. For example, a cursor at (300, 150)
            // with a factor of 1.5 places the bubble at (200, 100).
            NoteAPI.POINT point = new NoteAPI.POINT();
            NoteAPI.GetCursorPos(out point);
            double screenxs = App.returnScreenXS();
            New_page.g_qipao = new WinBubble( point.X / screenxs, point.Y / screenxs);
            // Making this hidden window the owner ties the bubble's lifetime to it. The bubble is
            // also kept in the static New_page.g_qipao so that other code can reach it.
            New_page.g_qipao.Owner = this;
            New_page.g_qipao.Show();
        }
    }

   
}
