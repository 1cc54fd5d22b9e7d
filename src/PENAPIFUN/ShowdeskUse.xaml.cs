/*
 * Implements a desktop widget for one note, identified by m_id. A double-click or the Open menu
 * item opens that note in a fresh Sketch window. The close button and the Close menu item ask the
 * shared g_showdesk to delete the widget by id, and the Settings item opens or activates the
 * shared settings window. The widget also follows the Windows high-contrast setting: the
 * constructor and each UserPreferenceChanged event set LangUtils.Instance.LangIndex from the
 * desktop colour, and the handler is removed on Unloaded. The double-click and close-button paths
 * record a tracking event only when WindowSetting.g_UserMun is 1. The file also declares MyRDItem,
 * which holds a path, an id and optional image data.
 */
using System.Windows;

namespace PENAPIFUN
{
    public partial class ShowdeskUse : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// This is the note id shown by this widget. It is assigned from outside, and a value of 0
        /// or less makes the open actions skip loading a note.
        /// </summary>
        public int m_id;
        public ShowdeskUse()
        {
            this.InitializeComponent();
            // Any exception from subscribing is swallowed, so the control still finishes building
            // and picks its colour mode below.
            try
            {
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            }
            catch
            { }
            ChouseBorW();
        }
        public void UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }
        // ShowToWin rebuilds its widgets each time, so a removed widget leaves the event.
        private void ShowdeskUse_OnUnloaded(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
        }
        /// <summary>
        /// LangIndex becomes 0 outside high contrast, 1 for a pure black desktop and 2 for pure
        /// white. Any other high-contrast desktop colour leaves the current value unchanged; for
        /// example, a desktop colour of (255, 255, 255) gives 2.
        /// </summary>
        public void ChouseBorW()
        {
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                System.Windows.Media.Color tmpcolor = System.Windows.SystemColors.DesktopColor;
                uint red = tmpcolor.R;
                uint green = tmpcolor.G;
                uint blue = tmpcolor.B;
                if (red == 0 && green == 0 && blue == 0)//black
                {
                    CaptureScreenDemo.LangUtils.Instance.LangIndex = 1;
                }
                else if (red == 255 && green == 255 && blue == 255)//white
                {
                    CaptureScreenDemo.LangUtils.Instance.LangIndex = 2;
                }
            }
            else
            {
                CaptureScreenDemo.LangUtils.Instance.LangIndex = 0;
            }
        }
        private void ShowdeskUse_OnMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Only a double click does anything; single clicks pass through with no effect.
            if (e.ClickCount == 2)
            {
                if (CaptureScreenDemo.WindowSetting.g_UserMun == 1)
                {
                    string tmpcategory = "Widget";
                    string tmpaction = "Tap_button_vidget";
                    string tmplable = "";
                    string tmpoption = "doubleclick";
                    string tmpvalue = "1";
                    CaptureScreenDemo.NoteAPI.API_trackEvent(tmpcategory, tmpaction, tmplable, 0, tmpoption, tmpvalue, null, null);
                }
                // The previous Sketch is closed and cleared before ReleaseWhiteBoard runs and a
                // new Sketch is created, so New_page.g_skect holds only one Sketch at a time.
                if (CaptureScreenDemo.New_page.g_skect != null)
                {
                    CaptureScreenDemo.New_page.g_skect.Close();
                    CaptureScreenDemo.New_page.g_skect = null;
                }
                CaptureScreenDemo.MYAPI myapitest = new CaptureScreenDemo.MYAPI();
                myapitest.ReleaseWhiteBoard();
                CaptureScreenDemo.New_page.g_skect = new CaptureScreenDemo.Sketch();
                // When the id is not valid, the new Sketch is still created but is never shown
                // with a note.
                if (m_id > 0)
                {
                    // The note is made active before its info is read and before the Sketch is
                    // shown with it.
                    CaptureScreenDemo.NoteAPI.API_SetActiveNote(m_id);
                    int[] mTmpw = new int[10];
                    CaptureScreenDemo.NoteAPI.API_GetInfo(m_id, mTmpw);
                    // The info array is read by position: index 1 is the show type. Indexes 0 and
                    // 2 are skipped, and 3 and 4 hold the colour values, which are not needed here.
                    int position = 0;
                    position++;
                    int showtype = mTmpw[position++];
                    position++;
                    CaptureScreenDemo.New_page.g_skect.ShowSketch(m_id, showtype);
                }
                // The shared g_qipao window is hidden rather than closed, so the instance stays in
                // New_page.g_qipao.
                if(CaptureScreenDemo.New_page.g_qipao!=null)
                {
                    CaptureScreenDemo.New_page.g_qipao.Hide();
                }

            }
        }

        private void ShowdeskUse_OnMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            CloseButton.Visibility = Visibility.Visible;
        }

        private void ShowdeskUse_OnMouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            CloseButton.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// This does the same removal as MenuItemClose_Click, plus a tracking event with the option
        /// "close".
        /// </summary>
        private void CloseButton_OnClick(object sender, RoutedEventArgs e)
        {
            if (CaptureScreenDemo.WindowSetting.g_UserMun == 1)
            {
                string tmpcategory = "Widget";
                string tmpaction = "Tap_button_vidget";
                string tmplable = "";
                string tmpoption = "close";
                string tmpvalue = "1";
                CaptureScreenDemo.NoteAPI.API_trackEvent(tmpcategory, tmpaction, tmplable, 0, tmpoption, tmpvalue, null, null);
            }
            if (CaptureScreenDemo.New_page.g_showdesk != null)
            {
                CaptureScreenDemo.New_page.g_showdesk.DeltPicbyid(m_id);
            }
            // This runs whether or not g_showdesk existed, after any removal by id.
            CaptureScreenDemo.ShowToWin.WriteShowdeskId();
        
        }

        /// <summary>
        /// This follows the same steps as the double-click handler, but on a single menu choice and
        /// without a tracking event.
        /// </summary>
        private void MenuItemOpen_Click(object sender, RoutedEventArgs e)
        {
            if (CaptureScreenDemo.New_page.g_skect != null)
            {
                CaptureScreenDemo.New_page.g_skect.Close();
                CaptureScreenDemo.New_page.g_skect = null;
            }
            CaptureScreenDemo.MYAPI myapitest = new CaptureScreenDemo.MYAPI();
            myapitest.ReleaseWhiteBoard();
            CaptureScreenDemo.New_page.g_skect = new CaptureScreenDemo.Sketch();
            if (m_id > 0)
            {
                CaptureScreenDemo.NoteAPI.API_SetActiveNote(m_id);
                int[] mTmpw = new int[10];
                CaptureScreenDemo.NoteAPI.API_GetInfo(m_id, mTmpw);
                int position = 0;
                position++;
                int showtype = mTmpw[position++]; position++;
                CaptureScreenDemo.New_page.g_skect.ShowSketch(m_id, showtype);
            }
            if (CaptureScreenDemo.New_page.g_qipao != null)
            {
                CaptureScreenDemo.New_page.g_qipao.Hide();
            }

        }

        private void MenuItemClose_Click(object sender, RoutedEventArgs e)
        {
            if (CaptureScreenDemo.New_page.g_showdesk != null)
            {
                CaptureScreenDemo.New_page.g_showdesk.DeltPicbyid(m_id);
            }
            CaptureScreenDemo.ShowToWin.WriteShowdeskId();

        }

        private void MenuItemSeting_Click(object sender, RoutedEventArgs e)
        {
            // Only one settings window is kept in New_page.g_winsett: the first call creates and
            // shows it, and later calls only bring the existing one forward.
            if (CaptureScreenDemo.New_page.g_winsett == null)
            {
                CaptureScreenDemo.New_page.g_winsett = new CaptureScreenDemo.WindowSetting();
                CaptureScreenDemo.New_page.g_winsett.Show();
            }
            else
            {
                CaptureScreenDemo.New_page.g_winsett.Activate();
            }
            if (CaptureScreenDemo.New_page.g_qipao != null)
            {
                CaptureScreenDemo.New_page.g_qipao.Hide();
            }
        }
    }
}

namespace CaptureScreenDemo
{
    /// <summary>
    /// Pairs a note id with its path; m_backimg starts null and is not set by the constructor.
    /// </summary>
    public class MyRDItem
    {
        public System.Windows.Media.Imaging.BitmapSource m_backimg;
        public string m_path;
        public int m_id;
        /// <summary>
        /// This constructor leaves m_backimg and m_tc at null; the four-argument constructor below
        /// sets all fields.
        /// </summary>
        public MyRDItem(string mpath, int _id)
        {
            this.m_path = mpath;
            this.m_id = _id;

        }

        // 白板的撤销记录：m_backimg 是画笔前的页面，m_tc 是改动的贴图
        public PENAPIFUN.MyTC m_tc;
        public MyRDItem(string mpath, System.Windows.Media.Imaging.BitmapSource back, PENAPIFUN.MyTC tc, int _id)
        {
            this.m_path = mpath;
            this.m_backimg = back;
            this.m_tc = tc;
            this.m_id = _id;
        }
    }
}
