/*
 * A WPF user control that shares the current note's image with web services or local note apps,
 * and pins the note to a desktop window. Each button logs a tracking event when
 * WindowSetting.g_UserMun is 1, then calls LoginMode, which gets the image path and a timestamp
 * name and sends them by mode number to one routine per service. Web routines keep static login
 * windows between calls, so a window that is already logged in is reused; results go through
 * Chousemesbox to a success or failure dialog. Pinning runs a 20 ms timer animation that shrinks
 * the image along a parabola and then adds the note id to the ShowToWin window. High-contrast
 * detection sets LangUtils.Instance.LangIndex at construction and whenever system preferences
 * change.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Resources;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Threading;
using PrimaryScreen = System.Windows.Forms.Screen;
using Microsoft.Win32;
using WinForms = System.Windows.Forms;
using Interop = System.Windows.Interop;
using LinqToTwitter;


using System.Net.Http;

using System.Net.Http.Headers;
using HttpClient = System.Net.Http.HttpClient;
namespace CaptureScreenDemo
{
    public partial class Sharelist : UserControl
    {
        int m_id = 0;
        /// <summary>
        /// Reference height for setYoff, which scales margins by m_h / 1080; set by the
        /// two-argument constructor and by Get_Id_height.
        /// </summary>
        double m_h = 0;
        public static int asd = 0;




        public SinaWeiboClient _SinaWeiboClient;
        public bool _loginOKXinlang = false;
        public int testnum = 0;

        /// <summary>
        /// These windows are static, so they are shared by every Sharelist instance and survive
        /// between shares; each click routine reuses one that exists.
        /// </summary>
        public static WebRenRen _WebRenRen;
        public static WebFacebookWin _WedFacebookWin;
        public static WebTwitterWin _WebTwitterWin;
        public static WebXinlangWin _WebXinlangWin;
        public bool _loginOKRenren = false;
        /// <summary>
        /// Mode number last passed to LoginMode: 1 Sina, 2 RenRen, 3 Facebook, 4 Twitter, 5 Youdao,
        /// 6 Evernote.
        /// </summary>
        public static int g_sharenum;

        /// <summary>
        /// Share buttons set this to 1 before LoginMode, and each web routine resets it to 0 at its
        /// end; clickrenren uploads only while it is 1.
        /// </summary>
        public static int g_isshare = 0;

        /// <summary>
        /// Number of ticks in the pin animation; at the 20 ms interval, 30 ticks last about 600 ms.
        /// </summary>
        const int m_maxmun = 30;
        public DispatcherTimer m_timerping;
        /// <summary>
        /// Where the animation ends, in New_page.g_skect.RootLayout coordinates; set in
        /// ButtonSharedesk_OnClick.
        /// </summary>
        Point m_endpointmu;
        /// <summary>
        /// Centre of the image when the animation starts, in canvas coordinates.
        /// </summary>
        Point m_startpointmu;
        /// <summary>
        /// Ticks elapsed in the current pin animation; PinDeskDH sets it back to 0 on the last
        /// tick.
        /// </summary>
        int m_uncout = 0;
        /// <summary>
        /// Width and height removed from the image on each tick, worked out before the timer
        /// starts.
        /// </summary>
        double m_sizWidth = 0.0f;
        double m_sizHeight = 0.0f;



        /// <summary>
        /// This constructor creates no timer; ButtonSharedesk_OnClick creates one on demand.
        /// </summary>
        public Sharelist()
        {
            InitializeComponent();

            // Any exception from subscribing is ignored, so the control still builds; it then just
            // won't follow theme changes.
            try
            {
                SystemEvents.UserPreferenceChanged += UserPreferenceChanged;
            }
            catch { }
            // Applies the current theme right away, without waiting for a preference change.
            ChouseBorW();
        }

        public Sharelist(int id, double mh)
        {
            InitializeComponent();

            try
            {
                SystemEvents.UserPreferenceChanged += UserPreferenceChanged;
            }
            catch { }
            ChouseBorW();
            // Creates the pin timer here, without starting it; ButtonSharedesk_OnClick starts it.
            if (m_timerping == null)
            {
                m_timerping = new DispatcherTimer();
                m_timerping.Interval = TimeSpan.FromMilliseconds(20);
                m_timerping.Tick += PinDeskDH;
            }

            m_h = mh;

        }

        /// <summary>
        /// SystemEvents is static and holds this handler, which keeps the control alive;
        /// UserControl_Unloaded removes it.
        /// </summary>
        public void UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }

        /// <summary>
        /// In high contrast, a pure black desktop colour gives LangIndex 1 and pure white gives 2.
        /// Any other high-contrast colour leaves the index as it is. Outside high contrast the
        /// index is 0.
        /// </summary>
        public void ChouseBorW()
        {
            if (WinForms.SystemInformation.HighContrast)
            {
                Color high = System.Windows.SystemColors.DesktopColor;
                uint rs = high.R;
                uint gs = high.G;
                uint bs = high.B;
                if (rs == 0 && gs == 0 && bs == 0)
                {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
                }
                else if (rs == 255 && gs == 255 && bs == 255)
                {
                    LangUtils.Instance.LangIndex = 2;
                    changeWhite();
                }
            }
            else
            {
                LangUtils.Instance.LangIndex = 0;
                changeinit();
            }
        }

        /// <summary>
        /// Only the height is stored. Call it before the control loads, because setYoff reads m_h
        /// in UserControl_Loaded.
        /// </summary>
        public void Get_Id_height(int id, double mh)
        {
            m_h = mh;
        }

        /// <summary>
        /// Opens the share panel. A non-en-US UI shows XLFX, RRFX, YDFX and ENFX. The en-US UI shows
        /// only FBFX and TWFX.
        /// </summary>
        private void ButtonShareSQ_OnClick(object sender, RoutedEventArgs e)
        {
            // Tracking is sent only when g_UserMun is 1; the same block appears in every button
            // handler.
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "share";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // Swaps the open and closed share buttons; ButtonShareClose_OnClick swaps them back.
            ShareHide.Visibility = Visibility.Visible;
            ShareShow.Visibility = Visibility.Hidden;
            if (!App.g_islangen)
            {
                XLFX.Visibility = Visibility.Visible;
                RRFX.Visibility = Visibility.Visible;
                YDFX.Visibility = Visibility.Visible;
                ENFX.Visibility = Visibility.Visible;
                FBFX.Visibility = Visibility.Hidden;
                TWFX.Visibility = Visibility.Hidden;
            }
            else
            {
                XLFX.Visibility = Visibility.Hidden;
                RRFX.Visibility = Visibility.Hidden;
                YDFX.Visibility = Visibility.Hidden;
                ENFX.Visibility = Visibility.Hidden;
                FBFX.Visibility = Visibility.Visible;
                TWFX.Visibility = Visibility.Visible;
            }
        }

        private void ButtonShareClose_OnClick(object sender, RoutedEventArgs e)
        {
            // Hides all seven share items, CLOSEFX included, whatever language set was shown.
            ShareHide.Visibility = Visibility.Hidden;
            ShareShow.Visibility = Visibility.Visible;
            XLFX.Visibility = Visibility.Hidden;
            RRFX.Visibility = Visibility.Hidden;
            FBFX.Visibility = Visibility.Hidden;
            TWFX.Visibility = Visibility.Hidden;
            YDFX.Visibility = Visibility.Hidden;
            ENFX.Visibility = Visibility.Hidden;
            CLOSEFX.Visibility = Visibility.Hidden;

        }

        /// <summary>
        /// Saves the note first, so the image NoteAPI points to holds the current content. It then
        /// reads that image's path for the note id into a 260-character buffer.
        /// </summary>
        public static string GetPicturePath()
        {
            if (New_page.g_whit != null)
            {
                New_page.g_whit.SaveData(false, false);
            }
            StringBuilder buff = new StringBuilder(260);
            NoteAPI.API_GetNoteImg(New_page.g_whit.m_id, buff);

            return buff.ToString();

        }
        /// <summary>
        /// Removes '/', ':' and spaces from the current time's text in the current culture's
        /// format; any other separators, such as '.' or '-', stay in. Returns null if every
        /// character was removed.
        /// </summary>
        public static string GetPictureName()
        {
            string name = DateTime.Now.ToString();
            string rs = null;
            foreach (char s in name)
            {
                if (s == '/' || s == ':' || s == ' ')
                    continue;
                rs += s;

            }
            return rs;

        }

        /// <summary>
        /// On the first call it creates a modal window with the path and name. Later calls only
        /// update those fields on the existing window and call sharepicture. Unlike the other web
        /// routines, there is no login check here.
        /// </summary>
        public static void clicktwitter(string fxpath, string tennanme)
        {
            if (_WebTwitterWin == null)
            {
                _WebTwitterWin = new WebTwitterWin(fxpath, tennanme);
                if (New_page.g_skect != null)
                {
                    _WebTwitterWin.Owner = New_page.g_skect;
                }

                _WebTwitterWin.ShowDialog();
            }
            else
            {
                _WebTwitterWin._fxpath = fxpath;
                _WebTwitterWin._tennanme = tennanme;
                _WebTwitterWin.sharepicture();
            }
            g_isshare = 0;

        }

        /// <summary>
        /// A new login window is made when none exists or the last one did not log in. After it
        /// closes, a token is fetched from the code if needed. The picture is shared only when both
        /// code and token are set; otherwise response stays null, which Chousemesbox reports as
        /// failure.
        /// </summary>
        public static void clickfacebook(string fxpath, string tennanme)
        {
            string response;

            if (_WedFacebookWin == null || !_WedFacebookWin._islogin)
            {
                _WedFacebookWin = new WebFacebookWin(fxpath, tennanme);
                if (New_page.g_skect != null)
                {
                    _WedFacebookWin.Owner = New_page.g_skect;
                }

                _WedFacebookWin.ShowDialog();
            }
            if (_WedFacebookWin != null && _WedFacebookWin._islogin)
            {
                response = null;
                _WedFacebookWin._fxpath = fxpath;
                _WedFacebookWin._tennanme = tennanme;
                if (_WedFacebookWin.m_token == null && _WedFacebookWin.m_code != null)
                {
                    _WedFacebookWin.GetToken();
                }
                if (_WedFacebookWin.m_code != null && _WedFacebookWin.m_token != null)
                {
                    response = _WedFacebookWin.SharePicture();
                }
                Chousemesbox(response);
            }
            g_isshare = 0;
        }


        /// <summary>
        /// WebRenRen is built without the path; the path and name go to UploadPhoto instead.
        /// Nothing is uploaded when g_isshare is not 1, and then no dialog is shown.
        /// </summary>
        public static void clickrenren(string fxpath, string tennanme)
        {
            string response;
            if (_WebRenRen == null || !_WebRenRen._islogin)
            {

                _WebRenRen = new WebRenRen();
                if (New_page.g_skect != null)
                {
                    _WebRenRen.Owner = New_page.g_skect;
                }

                _WebRenRen.ShowDialog();
            }
            if (_WebRenRen != null && _WebRenRen._islogin && g_isshare == 1)
            {
                response = _WebRenRen.UploadPhoto(fxpath, tennanme);
                Chousemesbox(response);

            }
            g_isshare = 0;

        }
        /// <summary>
        /// Treats a null or empty response as failure. It also fails when the text before the first
        /// ':' (the whole text when there is none) contains "error". Anything else counts as success.
        /// </summary>
        public static void Chousemesbox(string response)
        {
            if (response == "" || response == null)
            {
                myShowMessageBox(false);
                return;
            }
            // Example: "error_code:10" gives "error_code" before the colon, so it fails. For
            // "{\"id\":\"error\"}" the text before the colon is "{\"id\"", so it counts as
            // success.
            int n = response.IndexOf(":");
            string subs = n < 0 ? response : response.Substring(0, n);
            if (subs.Contains("error"))
            {
                myShowMessageBox(false);
                return;
            }


            myShowMessageBox(true);

        }

        /// <summary>
        /// A newly made window gets the path and name in its constructor and does its own sharing.
        /// Only a window that is already logged in is reused through Sharemypic. No result dialog
        /// is shown from here.
        /// </summary>
        public static void clickxinlang(string fxpath, string tennanme)
        {


             
            if (_WebXinlangWin == null || !_WebXinlangWin._islogin)
            {

                _WebXinlangWin = new WebXinlangWin(fxpath, tennanme);
                if (New_page.g_skect != null)
                {
                    _WebXinlangWin.Owner = New_page.g_skect;
                }

                _WebXinlangWin.ShowDialog();
            }
            else if (_WebXinlangWin != null && _WebXinlangWin._islogin)
            {
                _WebXinlangWin._fxpath = fxpath;
                _WebXinlangWin._tennanme = tennanme;

                _WebXinlangWin.Sharemypic();
            }
            g_isshare = 0;

        }
       private void shareSina_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "weibo";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // Saves first, so a new note gets an id; sharing goes ahead only when m_id is
            // positive.
            if (New_page.g_whit != null)
            {
                New_page.g_whit.SaveData(false, false);
            }
            if (New_page.g_whit.m_id > 0)
            {
                g_isshare = 1;
                LoginMode(1);
            }

        }

        /// <summary>
        /// SharingSettings(1) is the success dialog and SharingSettings(0) the failure dialog; both
        /// are modal.
        /// </summary>
        public static void myShowMessageBox(bool isok)
        {
            SharingSettings messagebox = null;
            if (isok)
            {
                messagebox = new SharingSettings(1);
                messagebox.ShowDialog();
            }
            else
            {
                messagebox = new SharingSettings(0);
                messagebox.ShowDialog();
            }


        }
        /// <summary>
        /// Runs as a task continuation. task.Result rethrows if the task faulted. Dispatcher.Invoke
        /// moves the dialog onto the UI thread, because a continuation can run on a pool thread.
        /// </summary>
        void StatusPosted(Task<HttpResponseMessage> task)
        {
            if (task.Result.IsSuccessStatusCode)
            {
                this.Dispatcher.Invoke(() =>
                    {
                        myShowMessageBox(true);
                    });
            }
            else
            {
                this.Dispatcher.Invoke(() =>
                {
                    myShowMessageBox(false);
                });
            }
        }

        void changeinit()
        {
         
        }

        void changeWhite()
        {

        }
        void changeBlack()
        {

        }

        /// <summary>
        /// Runs on Loaded because setYoff needs the ActualHeight values that layout produces.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            setYoff(XLFX);
            setYoff(RRFX);
            setYoff(FBFX);
            setYoff(TWFX);
            setYoff(YDFX);
            setYoff(ENFX);
            setYoff(CLOSEFX);
            // When this note is already among the desktop window's images, the unpin button shows
            // instead of the pin button.
            if (New_page.g_whit.m_id > 0 && ShowToWin.m_ImagesoureList.Count > 0 && New_page.g_showdesk.Findidcz(New_page.g_whit.m_id))
            {
                showtodeskbar.Visibility = Visibility.Hidden;
                unshowtodeskbar.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// Scales the top margin by m_h / 1080, then sets the bottom margin so the element fits
        /// below that offset. Example: m_h 540 turns a top of 200 into 100; with a control height
        /// of 600 and an element height of 50, the bottom margin is 600 − 100 − 50 = 450.
        /// </summary>
        public void setYoff(FrameworkElement ui)
        {
            double rs = m_h / 1080;
            ui.Margin = new Thickness(ui.Margin.Left, ui.Margin.Top * rs, ui.Margin.Right, this.ActualHeight - ui.Margin.Top * rs - ui.ActualHeight);
        }
        /// <summary>
        /// Ratio of physical pixels to WPF device-independent units on the primary screen. Example:
        /// 1920 pixels at 150% scaling is 1280 units wide, so the result is 1.5.
        /// </summary>
        public double returnScreenXS()
        {
            double wpFullSizeW = System.Windows.SystemParameters.PrimaryScreenWidth;
            double wpFullSizeH = System.Windows.SystemParameters.PrimaryScreenHeight;

            double fullSizeW = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double fullSizeH = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            return fullSizeW / wpFullSizeW;
        }

        /// <summary>
        /// Does the same as ButtonShareClose_OnClick and also logs a tracking event.
        /// </summary>
        private void UnButtonShareSQ_OnClick(object sender, MouseButtonEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "share";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            ShareHide.Visibility = Visibility.Hidden;
            ShareShow.Visibility = Visibility.Visible;

            XLFX.Visibility = Visibility.Hidden;
            RRFX.Visibility = Visibility.Hidden;
            FBFX.Visibility = Visibility.Hidden;
            TWFX.Visibility = Visibility.Hidden;
            YDFX.Visibility = Visibility.Hidden;
            ENFX.Visibility = Visibility.Hidden;
            CLOSEFX.Visibility = Visibility.Hidden;
        }

        private void ButtonSharedesk_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "pin";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // The buttons switch to unpin before the mode prompt, whichever answer is given.
            showtodeskbar.Visibility = Visibility.Hidden;
            unshowtodeskbar.Visibility = Visibility.Visible;
            // When g_showmode is 0 the user is asked first. "No" stores state "0" and adds the
            // note to the desktop window at once, with no animation. "Yes" stores state "1",
            // switches g_showmode to 1, and goes on to the animation.
            if (ShowToWin.g_showmode == 0)
            {
                MessageBoxResult yseno=MessageBox.Show(App.GetString("PSketchcantpin"), App.GetString("PSketchWarring"), MessageBoxButton.YesNo);
                if (yseno== MessageBoxResult.No)
                {
                     
                    NoteAPI.API_SetListZt("0");
                    ShowToWin.g_showmode = 0;
                    New_page.g_whit.SaveData(false, true);
                    int[] listid = { New_page.g_whit.m_id };
                    if (New_page.g_showdesk == null)
                    {
                        New_page.g_showdesk = new ShowToWin(listid);
                        if (New_page.g_showdesk.Owner != SurpenHide.g_winhide)
                        {
                            New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                        }
                    }
                    else
                    {
                        New_page.g_showdesk.findlistid(listid);
                    }
                    // Sets the owner again in both branches, so a window that already existed also
                    // ends up owned by SurpenHide.g_winhide.
                    if (New_page.g_showdesk.Owner != SurpenHide.g_winhide)
                    {
                        New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                    }
                    New_page.g_showdesk.showdesky.IsEnabled = false;
                    ShowToWin.WriteShowdeskId();
                    return;
                }else if(yseno== MessageBoxResult.Yes)
                {
                    NoteAPI.API_SetListZt("1");
                    ShowToWin.g_showmode = 1;
                }
            }
            if (New_page.g_whit != null)
            {
                New_page.g_whit.SaveData(false, true);
                if (New_page.g_whit.m_id > 0)
                {
                    // Shows the note image at full pixel width and 70% of its pixel height. The
                    // top offset of 15% centres it in the full height; for example, 1000 pixels
                    // tall gives height 700 and top 150.
                    StringBuilder buff = new StringBuilder(260);
                    NoteAPI.API_GetNoteImg(New_page.g_whit.m_id, buff);
                    BitmapSource thesource = NoteAPI.api_PathToImgControl(buff.ToString(), 0, 0);

                    New_page.g_skect.pingimage.Source = thesource;
                    New_page.g_skect.pingimage.Width = thesource.PixelWidth;
                    New_page.g_skect.pingimage.Height = thesource.PixelHeight * 0.7;
                    Canvas.SetTop(New_page.g_skect.pingimage, thesource.PixelHeight * 0.3 / 2);
                    Canvas.SetLeft(New_page.g_skect.pingimage, 0);
                    if (New_page.g_skect.pingimage.Source != null)
                    {
                        New_page.g_skect.pingimage.Visibility = Visibility.Visible;
                        Panel.SetZIndex(New_page.g_skect.imagebord, 10);
                        // m_timerping is made by the two-argument constructor; after an unload,
                        // or with the default constructor, a new one is made here.
                        if (m_timerping == null)
                        {
                            m_timerping = new DispatcherTimer();
                            m_timerping.Interval = TimeSpan.FromMilliseconds(20);
                            m_timerping.Tick += PinDeskDH;
                        }
                        m_timerping.Start();
                        New_page.g_whit.IsEnabled = false;
                        New_page.g_skect.IsEnabled = false;
                        // The end point is the top-left of New_page.g_whit.m_shar in RootLayout
                        // coordinates, moved down 50.
                        m_endpointmu = New_page.g_whit.m_shar.TranslatePoint(new Point(0, 0), New_page.g_skect.RootLayout);
                        m_endpointmu.Y = m_endpointmu.Y + 50;
                        double t = Canvas.GetTop(New_page.g_skect.pingimage);
                        double l = Canvas.GetLeft(New_page.g_skect.pingimage);
                        m_startpointmu = new Point(New_page.g_skect.pingimage.Width / 2 + l, New_page.g_skect.pingimage.Height / 2 + t);

                        Point rss = New_page.g_skect.pingimage.TranslatePoint(new Point(0, 0), New_page.g_skect.imagebord);
                        // Equal steps that bring the size to 275 by 187 after m_maxmun ticks.
                        // Example: a width of 1375 loses (1375 − 275) / 30 ≈ 36.7 per tick.
                        m_sizWidth = (New_page.g_skect.pingimage.Width - 275) / m_maxmun;
                        m_sizHeight = (New_page.g_skect.pingimage.Height - 187) / m_maxmun;

                    }

                }



            }

        }
        /// <summary>
        /// Fits a parabola through the start, the end, and a point at the middle X with the end's
        /// Y. It returns the point at step index of maxfps along X. start.X and end.X must differ;
        /// equal values make the denominators zero, which with doubles gives NaN or infinity rather
        /// than an exception.
        /// </summary>
        private Point GetCenterPt(Point start, Point end, int maxfps, int index)
        {

            //根据二次函数y=ax2+bx+c的性质可得     
            Point center = new Point(); center.X = start.X + 0.5 * (end.X - start.X); center.Y = end.Y;

            ///a,b,c分别是二次函数的二次项，一次项系数，常数项    
            double a = ((start.Y - end.Y) * (start.X - center.X) - (start.Y - center.Y) * (start.X - end.X)) / ((start.X * start.X - end.X * end.X) * (start.X - center.X) - (start.X * start.X - center.X * center.X) * (start.X - end.X));
            double b = ((start.Y - end.Y) - a * (start.X * start.X - center.X * center.X)) / (start.X - center.X);
            double c = start.Y - a * start.X * start.X - b * start.X;

            ///x表示第n次的横坐标值，计算方法和matlab一样。  
            double z = (end.X - start.X) * 1.0 / maxfps;
            double x = z * index + start.X;
            ///y表示对应的纵坐标值    
            double y = a * x * x + b * x + c;
            Point sf = new Point();
            sf.X = x; sf.Y = y;
            // Any Y above the canvas top is set to 20. Example: start (0,100) and end (100,0) give
            // y = 0.02x² − 3x + 100. At index 15 of 30 (x 50), y is 0 and is kept. At index 22.5
            // (x 75), y would be −12.5 and becomes 20.
            if (sf.Y < 0)
            {
                sf.Y = 20;
            }
            return sf;
        }
        /// <summary>
        /// Each tick shrinks the image by one step and centres it on the next point of the
        /// parabola. Opacity is 1 − ratio², so it is 0.75 at tick 15 and 0 at tick 30.
        /// </summary>
        private void PinDeskDH(object sender, EventArgs e)
        {
            m_uncout++;
            Point rsm = GetCenterPt(m_startpointmu, m_endpointmu, m_maxmun, m_uncout);
            New_page.g_skect.pingimage.Width = New_page.g_skect.pingimage.Width - m_sizWidth;
            New_page.g_skect.pingimage.Height = New_page.g_skect.pingimage.Height - m_sizHeight;
            Canvas.SetTop(New_page.g_skect.pingimage, rsm.Y - New_page.g_skect.pingimage.Height / 2);
            Canvas.SetLeft(New_page.g_skect.pingimage, rsm.X - New_page.g_skect.pingimage.Width / 2);
            double ratio = (double)m_uncout / m_maxmun;
            New_page.g_skect.pingimage.Opacity = 1 - ratio * ratio;

            // On the last tick the image is cleared and restored for the next pin, and the counter
            // is reset. The note id is then added to the desktop window.
            if (m_uncout == m_maxmun)
            {
                New_page.g_skect.pingimage.Visibility = Visibility.Hidden;
                New_page.g_skect.pingimage.Source = null;
                New_page.g_skect.pingimage.Opacity = 1;
                m_uncout = 0;
                int[] listid = { New_page.g_whit.m_id };
                if (New_page.g_showdesk == null)
                {
                    New_page.g_showdesk = new ShowToWin(listid);
                    if (New_page.g_showdesk.Owner != SurpenHide.g_winhide)
                    {
                        New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                    }
                }
                else
                {
                    New_page.g_showdesk.findlistid(listid);
                }
                if (New_page.g_showdesk.Owner != SurpenHide.g_winhide)
                {
                    New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                }
                New_page.g_showdesk.showdesky.IsEnabled = false;
                // Saves the ids of the pinned notes; sender is m_timerping, which is stopped next.
                ShowToWin.WriteShowdeskId();
                ((DispatcherTimer)sender).Stop();
                New_page.g_whit.IsEnabled = true;
                New_page.g_skect.IsEnabled = true;
                if (New_page.g_showdesk.Owner != SurpenHide.g_winhide)
                {
                    New_page.g_showdesk.Owner = SurpenHide.g_winhide;

                }
                // The desktop window opens only if it holds images. ShowActivated false keeps
                // focus where it is. Setting Topmost on and off brings the sketch window to the
                // front without leaving it pinned on top.
                if (ShowToWin.m_ImagesoureList.Count > 0)
                {
                    New_page.g_showdesk.ShowActivated = false;
                    New_page.g_showdesk.Show();

                    New_page.g_skect.Topmost = true;
                    New_page.g_skect.Topmost = false;
                }
            }


        }

        private void UnButtonSharedesk_OnClick(object sender, MouseButtonEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "pin";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // With no desktop window nothing changes, not even the buttons.
            if (New_page.g_showdesk != null)
            {
                New_page.g_showdesk.DeltPicbyid(New_page.g_whit.m_id);
                showtodeskbar.Visibility = Visibility.Visible;
                unshowtodeskbar.Visibility = Visibility.Hidden;
                ShowToWin.WriteShowdeskId();
            }
        }

        private void shareRR_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "renren";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            if (New_page.g_whit != null)
            {
                New_page.g_whit.SaveData(false, false);
            }
            if (New_page.g_whit.m_id > 0)
            {
                g_isshare = 1;

                LoginMode(2);
            }
        }

        /// <summary>
        /// For callers that already have the image path and name. A mode outside 1–6 only sets
        /// g_sharenum and does nothing else.
        /// </summary>
        public static void LoginMode(int mode, string fxpath, string tennanme)
        {
            g_sharenum = mode;
            if (mode == 1)
            {
                clickxinlang(fxpath, tennanme);
            }
            else if (mode == 2)
            {
                clickrenren(fxpath, tennanme);
            }
            else if (mode == 3)
            {
                clickfacebook(fxpath, tennanme);
            }
            else if (mode == 4)
            {
                clicktwitter(fxpath, tennanme);
            }
            else if (mode == 5)
            {
                clickYoudao(fxpath, tennanme);
            }
            else if (mode == 6)
            {
                clickEvernote(fxpath, tennanme);
            }
        }
        public static void LoginMode(int mode)
        {
            g_sharenum = mode;
            // GetPicturePath saves the note as it runs, so every mode shares its current image.
            string fxpath = GetPicturePath();
            string tennanme = GetPictureName();
            if (mode == 1)
            {
                clickxinlang(fxpath, tennanme);
            }
            else if (mode == 2)
            {
                clickrenren(fxpath, tennanme);
            }
            else if (mode == 3)
            {
                clickfacebook(fxpath, tennanme);
            }
            else if (mode == 4)
            {
                clicktwitter(fxpath, tennanme);
            }
            else if (mode == 5)
            {
                clickYoudao(fxpath, tennanme);
            }
            else if (mode == 6)
            {
                clickEvernote(fxpath, tennanme);
            }
        }

        /// <summary>
        /// Reads the config value under "YoudaoNote" and passes that value as the key for
        /// click_Youdao_Evernote.
        /// </summary>
        public static void clickYoudao(string fxpath, string tennanme)
        {
            string keyname = "YoudaoNote";
            string dfpath = APIUtility.APIConfig.GetValueFromConfig(keyname);
            click_Youdao_Evernote(fxpath, tennanme,dfpath);
        }
        public static void clickEvernote(string fxpath, string tennanme)
        {
            string keyname = "Evernote";
            click_Youdao_Evernote(fxpath, tennanme, keyname);
        }
        /// <summary>
        /// Looks up the program path under the key in the "main" section of the profile. If it is
        /// empty, the user picks an .exe, which is stored only when its file name contains the key;
        /// for example, "Evernote.exe" for key "Evernote". The program then starts with the image
        /// path. The return value is always null.
        /// </summary>
        public static string click_Youdao_Evernote(string fxpath, string tennanme,string keyname)
        {
            string path = APIUtility.APIConfig.GetValueFromConfig(keyname);
            bool ss = File.Exists(path);
            StringBuilder filepath = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", keyname,
                "", filepath);
            if (filepath.Length <= 0)
            {
                System.Windows.Forms.OpenFileDialog openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
                openFileDialog1.InitialDirectory = @"C:\Program Files (x86)";
                openFileDialog1.Filter = "exe files (*.exe)|*.exe";
                openFileDialog1.FilterIndex = 2;
                openFileDialog1.RestoreDirectory = true;


                if (openFileDialog1.ShowDialog() == WinForms.DialogResult.OK)
                {
                    string localFilePath = openFileDialog1.FileName;  //获得文件路径 
                    string fileNameExt = openFileDialog1.SafeFileName; //获取文件名，不带路径 
                    if (fileNameExt.Contains(keyname))
                    {
                        NoteAPI.API_WritePrivateProfileString("main", keyname, localFilePath);
                    }
                }
            }
            // Reads the profile again, because the dialog may just have written a path; filepath
            // is overwritten, not appended to.
            NoteAPI.API_GetPrivateProfileString("main", keyname,
          "", filepath);
            if (filepath.Length > 0)
            {
                // Quotes the image path so the launched program receives a path with spaces as one
                // argument.
                Process.Start(filepath.ToString(), "\"" + fxpath + "\"");
            }

            return null;

        }



        /// <summary>
        /// Refreshes the desktop window's images if this note was shown as pinned. The timer is
        /// dropped (a running one still stops itself on its last tick, and the next pin makes a
        /// new one), and the control leaves the system preference event.
        /// </summary>
        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            if (unshowtodeskbar.Visibility == Visibility.Visible && New_page.g_showdesk != null)
            {

                New_page.g_showdesk.FindListSoure();
            }
            // A running animation stops on its last tick through its sender, even after this field
            // is cleared.
            m_timerping = null;
            SystemEvents.UserPreferenceChanged -= UserPreferenceChanged;
        }

        private void shareFB_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "facebook";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // There is no save or m_id check here; GetPicturePath inside LoginMode still saves the
            // note.
            g_isshare = 1;
            LoginMode(3);
        }

        private void shareTW_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "twitter";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            g_isshare = 1;
            LoginMode(4);
        }

        private void shareYoudao_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "Youdao";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            // g_isshare is not set here, because the Youdao and Evernote path does not read it.
            LoginMode(5);
        }

        private void shareEvernote_OnClick(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string Operation = "Canvas";
                string Target = "Tap_button_canvas";
                string Parameters = "";
                string attribute1 = "EverNote";
                string app_Domain = "1";
                NoteAPI.API_trackEvent(Operation, Target, Parameters, 0, attribute1, app_Domain, null, null);
            }
            LoginMode(6);
        }
    }

}
