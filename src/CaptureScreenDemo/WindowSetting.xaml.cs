/*
 * Runs the settings window: tab pages chosen by buttons or vertical swipes, and a list of added
 * programs kept in profile section "main" as numbered records (appnum, then apppath, appname,
 * apptime, appuse and appid per record number). The constructor compacts those records, merges the
 * config's LocalApp entries, mirrors them into the static myldata list in record order and
 * resolves the screenshot folder. WindowSetting_OnLoaded scales every element and draws up to five
 * program rows. Marking a row goes through Comparetime, which can unmark the oldest marked entry
 * and free its appic slot; Refypan then reloads both slots into App.g_appico1 and App.g_appico2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Diagnostics;
using System.Threading;
using System.Windows.Threading;
using System.Linq;
using LinqToTwitter;
using System.Net.NetworkInformation;
using Newtonsoft.Json;
using CaptureScreenDemo.APIUtility;
using CaptureScreenDemo.updateversion;


namespace CaptureScreenDemo
{
    /// <summary>
    /// WindowSetting.xaml 的交互逻辑
    /// </summary>
    public partial class WindowSetting : Window
    {
        /// <summary>
        /// Current tab number in the range 1..4. It starts at 1, so WindowSetting_OnLoaded opens
        /// the first tab unless the opener sets another value first. Swipes step it by one and
        /// clamp it, and showButtonSelect copies m_usebottomnum back into it.
        /// </summary>
        public int m_sIndex = 1;
        public string sTempPath;
        DispatcherTimer m_UpdataTimer;

        /// <summary>
        /// Static mirror of the profile records, where myldata[i] holds record i+1 and its id is
        /// "i+1" after compaction. The row handlers index myldata[0]..myldata[4] directly and
        /// Comparetime indexes it by id minus one, so that order must match the profile. Because
        /// the list is static, the constructor clears it before refilling.
        /// </summary>
        public static List<mysettingdata> myldata = new List<mysettingdata>();
        /// <summary>
        /// Counts how many of the two NoteAPI.API_GetAppPath slots returned a non-empty path when
        /// this window was built, so it ends at 0, 1 or 2.
        /// </summary>
        public int m_addappnum;
        public static WindowApp[] m_app = new WindowApp[20];

        /// <summary>
        /// Set to 1 when event tracking is switched on. Every NoteAPI.API_trackEvent call in this
        /// window is skipped unless it is 1, and ButtonUE_OnClickTurnOff resets it to 0 and stores
        /// it as "UserTiYan".
        /// </summary>
        public static int g_UserMun = 0;
        /// <summary>
        /// Stored in the profile as "IsZdGx" by the two auto-update handlers. When it is not 1, the
        /// constructor enables ImageButton201.
        /// </summary>
        public static int g_isupdata = 0;
        /// <summary>
        /// Stored in the profile as "IsQiPaoXiFu" by BtnxifuClose_OnClick and
        /// Btnxifudowork_OnClick. The constructor reads the static value to choose which of the two
        /// buttons is visible.
        /// </summary>
        public static int g_BubbleXiFu = 1;
        /// <summary>
        /// Number of program records. It is re-read from "appnum" several times during
        /// construction, and the constructor finally sets it to myldata.Count. Every loop over
        /// myldata relies on it not exceeding the list length.
        /// </summary>
        public static int g_appnum = 0;

        /// <summary>
        /// Selected tab in the range 1..4, or 0 before any tab has been selected. chouseblockcolor
        /// and DuibituBlocklocor use it to keep the selected label bold, and ChouseBorW re-applies
        /// the selection only when it is nonzero.
        /// </summary>
        private int m_usebottomnum = 0;


        /// <summary>
        /// Start point of a possible swipe, saved in UIElement_OnMouseDown and compared with
        /// m_MouseEnd on mouse up.
        /// </summary>
        Point m_MouseStart;
        Point m_MouseEnd;
        /// <summary>
        /// Ensures a mouse up is treated as a swipe only after a mouse down inside this window, and
        /// is cleared after each gesture.
        /// </summary>
        bool m_mousedown = false;

        /// <summary>
        /// Lets showButtonSelect append the build number to the update-page texts only once.
        /// Without it, every visit to tab 3 would append the number again.
        /// </summary>
        private bool needaddtext = true;

        /// <summary>
        /// The single About window, reused while it exists. Its Closed handler sets this field back
        /// to null.
        /// </summary>
        public WindowSettingAbout _WinAbout;

        public WindowSetting()
        {
            // Must run before any named control below is touched, because InitializeComponent
            // creates them.
            InitializeComponent();
            try
            {
                // Subscribes to system preference changes so that switching high contrast recolors
                // the open window. The static event keeps a reference to this window until
                // WindowSetting_OnClosed removes the handler, and a failed subscription is
                // silently ignored.
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            }
            catch
            { }

            // Runs before any tab is selected. m_usebottomnum is still 0, so only the color scheme
            // is applied here.
            ChouseBorW();
            // myldata is static, so without this clear the records of an earlier settings window
            // would be added a second time below.
            myldata.Clear();

            // Temporary text only; the resolved screenshot folder replaces it further down.
            appsavepath.Text = "c:\\";

            // The five items show the counts 1 to 5, and SelectedIndex is zero-based. A stored
            // list number n therefore selects the item showing n+1, and a negative stored value
            // falls back to index 2, which shows "3".
            ComboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = "1" });
            ComboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = "2" });
            ComboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = "3" });
            ComboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = "4" });
            ComboBox1.Items.Add(new System.Windows.Controls.ComboBoxItem() { Content = "5" });
            int listnum = NoteAPI.API_getListNum();
            if (listnum < 0)
            {
                listnum = 2;
            }
            ComboBox1.SelectedIndex = listnum;
            // Compacts the records first, so the merge below sees contiguous records 1..n that all
            // point to existing files.
            NewSettingData();

            System.Text.StringBuilder builder = new System.Text.StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", builder);
            // Convert.ToInt32 throws on non-numeric text. Here the text is the count
            // NewSettingData has just written.
            g_appnum = Convert.ToInt32(builder.ToString());

            // Number of LocalApp0..LocalAppN-1 entries in the app config. Int32.Parse throws if
            // the value is missing or not a number, and nothing in the constructor catches that.
            string localappnum = CaptureScreenDemo.APIUtility.APIConfig.GetValueFromConfig("LocalAppNum");
            if (g_appnum == 0)//第一次添加或oneless消失
            {
                for (int i = 0; i < Int32.Parse(localappnum); i++)
                {
                    string apppath = CaptureScreenDemo.APIUtility.APIConfig.GetValueFromConfig("LocalApp" + i.ToString());
                    // Only config entries whose file exists become records. Each one takes the
                    // next record number, and "appnum" is rewritten before the record's own keys.
                    if (File.Exists(apppath))
                    {
                        g_appnum++;
                        NoteAPI.API_WritePrivateProfileString("main", "appnum", g_appnum.ToString());
                        NoteAPI.API_WritePrivateProfileString("main", "appid" + g_appnum, g_appnum.ToString());
                        // The display name is the text after the last backslash. For example,
                        // "C:\Tools\a.exe" gives "a.exe"; a path without a backslash gives
                        // LastIndexOf -1, so the whole path is kept.
                        int a = apppath.LastIndexOf("\\");
                        string name = apppath.Substring(a + 1, apppath.Length - a - 1);

                        NoteAPI.API_WritePrivateProfileString("main", "apppath" + g_appnum, apppath);
                        NoteAPI.API_WritePrivateProfileString("main", "appname" + g_appnum, name);
                        NoteAPI.API_WritePrivateProfileString("main", "apptime" + g_appnum, NoteAPI.Getfiletime());
                        // Entries taken from the config start unmarked.
                        NoteAPI.API_WritePrivateProfileString("main", "appuse" + g_appnum, "0");
                    }
                }
            }
            else
            {
                //先取出config的7个区分老的和新的,老的就判断是否在config中,不存在的使用为0，存在的，就在下面加进去

                int oldappnum = g_appnum;
                // oldappnum was captured before this loop, so records appended during the loop are
                // not searched when later config entries are checked.
                for (int i = 0; i < Int32.Parse(localappnum); i++)
                {
                    string appconfig = CaptureScreenDemo.APIUtility.APIConfig.GetValueFromConfig("LocalApp" + i.ToString());
                    if (File.Exists(appconfig))
                    {
                        int found = 0;
                        for (int j = 0; j < oldappnum; j++)
                        {
                            System.Text.StringBuilder bpath =
                                            new System.Text.StringBuilder(260);
                            System.Text.StringBuilder bname =
                                            new System.Text.StringBuilder(260);
                            System.Text.StringBuilder btime =
                                            new System.Text.StringBuilder(260);
                            System.Text.StringBuilder buse =
                                            new System.Text.StringBuilder(260);
                            System.Text.StringBuilder bid =
                                            new System.Text.StringBuilder(260);

                            NoteAPI.API_GetPrivateProfileString("main", "apppath" + (j + 1), "", bpath);
                            NoteAPI.API_GetPrivateProfileString("main", "appname" + (j + 1), "", bname);
                            NoteAPI.API_GetPrivateProfileString("main", "apptime" + (j + 1), "", btime);
                            NoteAPI.API_GetPrivateProfileString("main", "appuse" + (j + 1), "", buse);
                            NoteAPI.API_GetPrivateProfileString("main", "appid" + (j + 1), "", bid);
                            mysettingdata md = new mysettingdata();
                            md.path = bpath.ToString();
                            md.name = bname.ToString();
                            md.xgsj = btime.ToString();
                            md.isuse = buse.ToString();
                            md.id = bid.ToString();

                            // This is an exact, case-sensitive string comparison, so the same file
                            // written with different letter case counts as a new program.
                            if (appconfig == md.path)
                            {
                                found = 1;
                                break;
                            }
                        }
                        // A config path with no matching existing record is appended as the next
                        // record, unmarked, in the same way as in the first-run branch.
                        if (found == 0)
                        {
                            g_appnum++;
                            NoteAPI.API_WritePrivateProfileString("main", "appnum", g_appnum.ToString());
                            NoteAPI.API_WritePrivateProfileString("main", "appid" + g_appnum, g_appnum.ToString());
                            int a = appconfig.LastIndexOf("\\");
                            string name = appconfig.Substring(a + 1, appconfig.Length - a - 1);

                            NoteAPI.API_WritePrivateProfileString("main", "apppath" + g_appnum, appconfig);
                            NoteAPI.API_WritePrivateProfileString("main", "appname" + g_appnum, name);
                            NoteAPI.API_WritePrivateProfileString("main", "apptime" + g_appnum, NoteAPI.Getfiletime());
                            NoteAPI.API_WritePrivateProfileString("main", "appuse" + g_appnum, "0");
                            
                        }

                    }
                }

            }
            // Collects the zero-based indexes of the first two marked records; later marked
            // records are skipped by the IsUsedNumber < 2 check. For example, if records 2, 4 and
            // 5 are marked, IsUsed becomes {1, 3}.
            int[] IsUsed = new int[2];
            int IsUsedNumber = 0;

            // Fills myldata in record order, so myldata[i] always matches record i+1 at the end of
            // the constructor.
            for (int i = 0; i < g_appnum; i++)
            {
                System.Text.StringBuilder bpath =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bname =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder btime =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder buse =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bid =
                                new System.Text.StringBuilder(260);

                NoteAPI.API_GetPrivateProfileString("main", "apppath" + (i + 1), "", bpath);
                NoteAPI.API_GetPrivateProfileString("main", "appname" + (i + 1), "", bname);
                NoteAPI.API_GetPrivateProfileString("main", "apptime" + (i + 1), "", btime);
                NoteAPI.API_GetPrivateProfileString("main", "appuse" + (i + 1), "", buse);
                NoteAPI.API_GetPrivateProfileString("main", "appid" + (i + 1), "", bid);

                mysettingdata md = new mysettingdata();
                md.path = bpath.ToString();
                md.name = bname.ToString();
                md.xgsj = btime.ToString();
                md.isuse = buse.ToString();
                if (md.isuse == "1" && IsUsedNumber < 2)
                {
                    IsUsed[IsUsedNumber] =i;//存保存到底部图标位置
                    IsUsedNumber++;
                }
                md.id = bid.ToString();

                myldata.Add(md);
            }

            //获取截图的保存路径

            System.Text.StringBuilder picsavepath = new System.Text.StringBuilder(260);
            // The stored screenshot folder is read back into picsavepath.
            NoteAPI.API_GetPicSavePath(picsavepath);

            string picturespath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
            string usepath = null;

            //如果注册表中的值正好是图片目录
            if (picturespath == picsavepath.ToString())
            {
                //如果存在此目录则不创建
                if (!System.IO.Directory.Exists(picsavepath.ToString() + "\\SuperPencil_capture"))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(picsavepath.ToString() + "\\SuperPencil_capture");
                    }
                    catch (System.IO.IOException e)
                    {

                        // Only IOException is caught and shown. Other exceptions from
                        // CreateDirectory, such as UnauthorizedAccessException, are not caught
                        // here.
                        MessageBox.Show(e.Message);
                    }

                }

                usepath = picsavepath.ToString() + "\\SuperPencil_capture";
            }
            else
            {
                usepath = picsavepath.ToString();
            }

            //如果注册保存的路径不存在则保存默认
            if (!System.IO.Directory.Exists(usepath))
            {
                usepath = picturespath + "\\SuperPencil_capture";
                //如果存在此目录则不创建
                if (!System.IO.Directory.Exists(picturespath + "\\SuperPencil_capture"))
                {
                    try
                    {
                        System.IO.Directory.CreateDirectory(picturespath + "\\SuperPencil_capture");
                    }
                    catch (System.IO.IOException e)
                    {

                        MessageBox.Show(e.Message);
                    }

                }

                NoteAPI.API_SetPicSavePath(usepath);

            }
            appsavepath.Text = usepath;

            int isshow = NoteAPI.API_getListZt();
            // API_getListZt decides which toggle shows; IsButtonShow treats 1 as on and every
            // other value as off.
            this.IsButtonShow(isshow);

            // WindowSetting_OnLoaded later sets Left and Top by hand from the scaled size, which
            // replaces this centering.
            this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
           
            

            //判断2、3
            System.Text.StringBuilder AppLocalPath = new System.Text.StringBuilder(260);
            // Slots 1 and 2 are checked separately, and each non-empty path adds one to
            // m_addappnum.
            NoteAPI.API_GetAppPath(AppLocalPath, 1);

            if (AppLocalPath.Length > 0)
            {
                m_addappnum++;
            }

            System.Text.StringBuilder AppLocalPath2 = new System.Text.StringBuilder(260);
            NoteAPI.API_GetAppPath(AppLocalPath2, 2);

            if (AppLocalPath2.Length > 0)
            {
                m_addappnum++;
            }

            System.Text.StringBuilder sbAppnum = new System.Text.StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", sbAppnum);
            g_appnum = Convert.ToInt32(sbAppnum.ToString());

            // The value read from "appnum" just above is replaced by the length of myldata. The
            // list length is what the row handlers and loops rely on.
            g_appnum = myldata.Count();

            if (g_isupdata != 1)
            {
                // Only enables the button here; nothing in the constructor disables it when auto
                // update is on.
                ImageButton201.IsEnabled = true;
            }

            // g_BubbleXiFu == 1 means bubble snapping is on; the visible button is the one that
            // turns it off.
            if (g_BubbleXiFu == 1)
            {
                BtnxifuClose.Visibility = Visibility.Visible;
                Btnxifudowork.Visibility = Visibility.Hidden;
            }
            else
            {
                BtnxifuClose.Visibility = Visibility.Hidden;
                Btnxifudowork.Visibility = Visibility.Visible;
                
            }
        }

        /// <summary>
        /// Re-applies the color scheme and tab highlight whenever a user preference changes, which
        /// includes switching high contrast on or off.
        /// </summary>
        public void UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {

            ChouseBorW();
        }
        /// <summary>
        /// In high contrast, the desktop color picks the scheme: black (0,0,0) sets
        /// LangUtils.Instance.LangIndex to 1 and runs changeBlack, white (255,255,255) sets it to 2
        /// and runs changeWhite, and any other high-contrast desktop color changes nothing. Outside
        /// high contrast it sets 0 and runs changeinit. The selected tab is drawn again afterwards
        /// because the change methods reset every tab label.
        /// </summary>
        public void ChouseBorW()
        {
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                System.Windows.Media.Color col3 = System.Windows.SystemColors.DesktopColor;

                uint R1 = col3.R;
                uint G1 = col3.G;
                uint B1 = col3.B;

                if (R1 == 0 && G1 == 0 && B1 == 0)
                {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
                }
                else if (R1 == 255 && G1 == 255 && B1 == 255)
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
            if (m_usebottomnum != 0)
            {
                showButtonSelect(m_usebottomnum);
            }
        }

        private void IsUpdata(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// 读取之前注册表中的记录，并去掉没有此文件的记录，保存到注册表中
        /// </summary>
        public void NewSettingData()
        {

            System.Text.StringBuilder sb = new System.Text.StringBuilder(260);
            // Reads the record count stored before compaction.
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", sb);
            g_appnum = Convert.ToInt32(sb.ToString());
            int len = 0;
            List<mysettingdata> list = new List<mysettingdata>();
            for (int i = 0; i < g_appnum; i++)
            {
                System.Text.StringBuilder bpath =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bname =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder btime =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder buse =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bid =
                                new System.Text.StringBuilder(260);
                NoteAPI.API_GetPrivateProfileString("main", "apppath" + (i + 1), "", bpath);
                NoteAPI.API_GetPrivateProfileString("main", "appname" + (i + 1), "", bname);
                NoteAPI.API_GetPrivateProfileString("main", "apptime" + (i + 1), "", btime);
                NoteAPI.API_GetPrivateProfileString("main", "appuse" + (i + 1), "", buse);
                NoteAPI.API_GetPrivateProfileString("main", "appid" + (i + 1), "", bid);
                mysettingdata md = new mysettingdata();
                md.path = bpath.ToString();
                md.name = bname.ToString();
                md.xgsj = btime.ToString();
                md.isuse = buse.ToString();
                md.id = bid.ToString();
                // Keeps only records whose file still exists. Records for deleted programs are
                // dropped without a message.
                if (File.Exists(md.path))
                {
                    len++;
                    list.Add(md);

                }

            }

            // Writes the kept records back as 1..len, and appid is renumbered to its new position.
            // For example, if record 2 of 4 is missing, appnum becomes 3 and old records 3 and 4
            // become 2 and 3. Keys above len remain in the profile, but readers stop at appnum.
            // The appic slots store paths, not numbers, so renumbering leaves them valid.
            NoteAPI.API_WritePrivateProfileString("main", "appnum", len.ToString());
            for (int i = 0; i < len; i++)
            {
                mysettingdata md = list[i];
                NoteAPI.API_WritePrivateProfileString("main", "appid" + (i + 1), (i+1).ToString());
                NoteAPI.API_WritePrivateProfileString("main", "apppath" + (i + 1), md.path);
                NoteAPI.API_WritePrivateProfileString("main", "appname" + (i + 1), md.name);
                NoteAPI.API_WritePrivateProfileString("main", "apptime" + (i + 1), md.xgsj);
                NoteAPI.API_WritePrivateProfileString("main", "appuse" + (i + 1), md.isuse);
            }

        }

        /// <summary>
        /// Hides all five program rows (icon, name and both buttons), so WindowSetting_OnLoaded
        /// shows only as many rows as there are records.
        /// </summary>
        public void hidefivepic()
        {
            Image102.Visibility = Visibility.Hidden;
            TextBlock102.Visibility = Visibility.Hidden;
            ImageButton101.Visibility = Visibility.Hidden;
            ImageButton121.Visibility = Visibility.Hidden;

            Image103.Visibility = Visibility.Hidden;
            TextBlock104.Visibility = Visibility.Hidden;
            ImageButton102.Visibility = Visibility.Hidden;
            ImageButton122.Visibility = Visibility.Hidden;

            Image104.Visibility = Visibility.Hidden;
            TextBlock106.Visibility = Visibility.Hidden;
            ImageButton103.Visibility = Visibility.Hidden;
            ImageButton123.Visibility = Visibility.Hidden;

            Image105.Visibility = Visibility.Hidden;
            TextBlock108.Visibility = Visibility.Hidden;
            ImageButton104.Visibility = Visibility.Hidden;
            ImageButton124.Visibility = Visibility.Hidden;

            Image106.Visibility = Visibility.Hidden;
            TextBlock110.Visibility = Visibility.Hidden;
            ImageButton107.Visibility = Visibility.Hidden;
            ImageButton127.Visibility = Visibility.Hidden;

        }
        /// <summary>
        /// Places an entry in the row given by md.id "1".."5"; any other id draws nothing. "0"
        /// shows the mark button (ImageButton10x) and hides the unmark button (ImageButton12x). In
        /// row 1, any value other than "0" counts as marked; in rows 2 to 5 only "0" and "1" change
        /// the buttons. Row 5 uses ImageButton107 and ImageButton127. For example, id "3" with use
        /// "1" shows Image104 and TextBlock106 and leaves only ImageButton123 visible.
        /// </summary>
        public void showfivepic(mysettingdata md)
        {
            string id = md.id;
            string use = md.isuse;
            string name = md.name;
            string tpath = md.path;
            if (id == "1")
            {
                // The old icon is cleared before the new one is loaded from the program path.
                Image102.Source = null;
                TextBlock102.Text = name;

                Image102.Source = NoteAPI.API_GetIcon(tpath);

                Image102.Visibility = Visibility.Visible;
                TextBlock102.Visibility = Visibility.Visible;
                if (use == "0")//未使用
                {
                    ImageButton101.Visibility = Visibility.Visible;
                    ImageButton121.Visibility = Visibility.Hidden;
                }
                else//使用
                {
                    ImageButton101.Visibility = Visibility.Hidden;
                    ImageButton121.Visibility = Visibility.Visible;
                }

            }
            else if (id == "2")
            {
                Image103.Source = null;
                Image103.Visibility = Visibility.Visible;
                TextBlock104.Visibility = Visibility.Visible;

                TextBlock104.Text = name;

                Image103.Source = NoteAPI.API_GetIcon(tpath);


                if (use == "0")//未使用
                {
                    ImageButton102.Visibility = Visibility.Visible;
                    ImageButton122.Visibility = Visibility.Hidden;
                }
                if (use == "1")//使用
                {
                    ImageButton102.Visibility = Visibility.Hidden;
                    ImageButton122.Visibility = Visibility.Visible;
                }
            }
            else if (id == "3")
            {
                Image104.Source = null;
                Image104.Visibility = Visibility.Visible;
                TextBlock106.Visibility = Visibility.Visible;
                TextBlock106.Text = name;
                Image104.Source = NoteAPI.API_GetIcon(tpath);

                if (use == "0")//未使用
                {
                    ImageButton103.Visibility = Visibility.Visible;
                    ImageButton123.Visibility = Visibility.Hidden;
                }
                else if (use == "1")//使用
                {
                    ImageButton103.Visibility = Visibility.Hidden;
                    ImageButton123.Visibility = Visibility.Visible;
                }
            }
            else if (id == "4")
            {
                Image105.Source = null;
                Image105.Visibility = Visibility.Visible;
                TextBlock108.Visibility = Visibility.Visible;
                Image105.Source = NoteAPI.API_GetIcon(tpath);
                TextBlock108.Text = name;
                if (use == "0")//未使用
                {
                    ImageButton104.Visibility = Visibility.Visible;
                    ImageButton124.Visibility = Visibility.Hidden;
                }
                else if (use == "1")//使用
                {
                    ImageButton104.Visibility = Visibility.Hidden;
                    ImageButton124.Visibility = Visibility.Visible;
                }
            }
            else if (id == "5")
            {
                Image106.Source = null;
                Image106.Visibility = Visibility.Visible;
                TextBlock110.Visibility = Visibility.Visible;
                TextBlock110.Text = name;
                Image106.Source = NoteAPI.API_GetIcon(tpath);
                if (use == "0")//未使用
                {
                    ImageButton107.Visibility = Visibility.Visible;
                    ImageButton127.Visibility = Visibility.Hidden;
                }
                else if (use == "1")//使用
                {
                    ImageButton107.Visibility = Visibility.Hidden;
                    ImageButton127.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Shows exactly one of the two toggle buttons: 1 shows BtnClose, which turns the list off,
        /// and 0 or any other value shows BtnShow.
        /// </summary>
        public void IsButtonShow(int isShow)
        {
            BtnClose.Visibility = Visibility.Hidden;
            BtnShow.Visibility = Visibility.Hidden;
            if (isShow == 0)//off
            {
                BtnClose.Visibility = Visibility.Hidden;
                BtnShow.Visibility = Visibility.Visible;
            }
            else if (isShow == 1)//on
            {
                BtnClose.Visibility = Visibility.Visible;
                BtnShow.Visibility = Visibility.Hidden;
            }
            else
            {
                BtnClose.Visibility = Visibility.Hidden;
                BtnShow.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Hides all five pages and then shows the one for ids 1 to 5, where 5 is the share page.
        /// Any other id leaves every page hidden.
        /// </summary>
        public void showCanvasVisible(int VisibleId)
        {
            CanvasChanggui.Visibility = Visibility.Hidden;
            CanvasTianjia.Visibility = Visibility.Hidden;
            CanvasRuanjiangenxin.Visibility = Visibility.Hidden;
            Canvasbangzhu.Visibility = Visibility.Hidden;
            CanvasFenxiang.Visibility = Visibility.Hidden;
            if (VisibleId == 1)
            {
                CanvasChanggui.Visibility = Visibility.Visible;
            }
            else if (VisibleId == 2)
            {
                CanvasTianjia.Visibility = Visibility.Visible;
            }
            else if (VisibleId == 3)
            {
                CanvasRuanjiangenxin.Visibility = Visibility.Visible;
            }
            else if (VisibleId == 4)
            {
                Canvasbangzhu.Visibility = Visibility.Visible;
            }
            else if (VisibleId == 5)
            {
                CanvasFenxiang.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Uses the same high-contrast test as ChouseBorW but recolors only the tab labels. A
        /// high-contrast desktop that is neither black nor white leaves the labels unchanged.
        /// </summary>
        public void chouseduibi()
        {
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                System.Windows.Media.Color col3 = System.Windows.SystemColors.DesktopColor;

                uint R1 = col3.R;
                uint G1 = col3.G;
                uint B1 = col3.B;

                if (R1 == 0 && G1 == 0 && B1 == 0)
                {
                    chouseblockcolor(1);
                }
                else if (R1 == 255 && G1 == 255 && B1 == 255)
                {
                    chouseblockcolor(2);
                }
            }
            else
            {
                chouseblockcolor(0);
            }
        }
        /// <summary>
        /// With duibi 1, every tab label becomes white and normal weight, and the selected one
        /// black and bold. Any other value, including 2, gives black labels with the selected one
        /// white and bold. The selection comes from m_usebottomnum, so it must be set before this
        /// runs.
        /// </summary>
        public void chouseblockcolor(int duibi)
        {
            if (duibi == 1)
            {
                btnselect1.Foreground = Brushes.White;
                btnselect2.Foreground = Brushes.White;
                btnselect3.Foreground = Brushes.White;
                btnselect4.Foreground = Brushes.White;
                btnselect1.FontWeight = FontWeights.Normal;
                btnselect2.FontWeight = FontWeights.Normal;
                btnselect3.FontWeight = FontWeights.Normal;
                btnselect4.FontWeight = FontWeights.Normal;
                if (m_usebottomnum == 1)
                {
                    btnselect1.Foreground = Brushes.Black;
                    btnselect1.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 2)
                {
                    btnselect2.Foreground = Brushes.Black;
                    btnselect2.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 3)
                {
                    btnselect3.Foreground = Brushes.Black;
                    btnselect3.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 4)
                {
                    btnselect4.Foreground = Brushes.Black;
                    btnselect4.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 5)
                {
                }
            }
            else
            {
                btnselect1.Foreground = Brushes.Black;
                btnselect2.Foreground = Brushes.Black;
                btnselect3.Foreground = Brushes.Black;
                btnselect4.Foreground = Brushes.Black;
                btnselect1.FontWeight = FontWeights.Normal;
                btnselect2.FontWeight = FontWeights.Normal;
                btnselect3.FontWeight = FontWeights.Normal;
                btnselect4.FontWeight = FontWeights.Normal;
                if (m_usebottomnum == 1)
                {
                    btnselect1.Foreground = Brushes.White;
                    btnselect1.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 2)
                {
                    btnselect2.Foreground = Brushes.White;
                    btnselect2.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 3)
                {
                    btnselect3.Foreground = Brushes.White;
                    btnselect3.FontWeight = FontWeights.Black;

                }
                else if (m_usebottomnum == 4)
                {
                    btnselect4.Foreground = Brushes.White;
                    btnselect4.FontWeight = FontWeights.Black;

                }
            }
        }

        /// <summary>
        /// Switches tabs. Each tab button's NormalImage is reset to its PushImage, and the selected
        /// one takes its HoverImage as its resting look. Index 1..4 also becomes m_usebottomnum
        /// and m_sIndex; any other index only changes the visible page.
        /// </summary>
        public void showButtonSelect(int index)
        {
            btnselect1.NormalImage = btnselect1.PushImage;
            btnselect2.NormalImage = btnselect2.PushImage;
            btnselect3.NormalImage = btnselect3.PushImage;
            btnselect4.NormalImage = btnselect4.PushImage;

            if (index == 1)
            {
                btnselect1.NormalImage = btnselect1.HoverImage;
                m_usebottomnum = 1;
                chouseduibi();
            }
            else if (index == 2)
            {
                btnselect2.NormalImage = btnselect2.HoverImage;
                m_usebottomnum = 2;
                chouseduibi();
            }
            else if (index == 3)
            {
                // With tracking on, entering the update tab sends a "checkupdate" event.
                if (g_UserMun == 1)
                {
                    string category = "Settings";
                    string action = "Tap_button_settings";
                    string label = "";
                    string parameter = "checkupdate";
                    string value = "1";
                    NoteAPI.API_trackEvent(category, action, label, 0, parameter, value,null,null);
                }
                btnselect3.NormalImage = btnselect3.HoverImage;
                m_usebottomnum = 3;
                chouseduibi();
                // Appends the new build number to the two update texts once per window.
                // WindowSetting_OnLoaded fills TextBlocknewbuildnum before its first
                // showButtonSelect call, so the appended text already carries the number.
                if (needaddtext)
                {
                    TextBlockfindnewbuild.Text = TextBlockfindnewbuild.Text + TextBlocknewbuildnum.Text;
                    TextBlock202.Text = TextBlock202.Text + TextBlock203.Text;
                    needaddtext = false;
                }

               

                // Imagesittingcg3 is made visible or hidden in WindowSetting_OnLoaded and
                // UpdateTextRight. When it is visible, the found-build text and ImageButton201
                // show instead of TextBlock202.
                if (Imagesittingcg3.Visibility == Visibility.Visible)
                {
                    ImageButton201.IsEnabled = true;
                    TextBlockfindnewbuild.Visibility = Visibility.Visible;
                    ImageButton201.Visibility = Visibility.Visible;
                    TextBlock202.Visibility = Visibility.Hidden;
                }
                else
                {
                    TextBlock202.Visibility = Visibility.Visible;
                    TextBlockfindnewbuild.Visibility = Visibility.Hidden;
                    ImageButton201.Visibility = Visibility.Hidden;
                }
            }
            else if (index == 4)
            {
                btnselect4.NormalImage = btnselect4.HoverImage;
                m_usebottomnum = 4;
                chouseduibi();
            }
            else
            {
            }
            // An index outside 1..4 leaves m_usebottomnum unchanged, so m_sIndex stays on the last
            // tab while showCanvasVisible can still show page 5 or hide all pages.
            m_sIndex = m_usebottomnum;
            showCanvasVisible(index);
        }



        /// <summary>
        /// 底部按钮事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btnselect1_OnClick(object sender, RoutedEventArgs e)
        {
            showButtonSelect(1);
        }
        private void Btnselect2_OnClick(object sender, RoutedEventArgs e)
        {
            this.showButtonSelect(2);
        }
        private void Btnselect3_OnClick(object sender, RoutedEventArgs e)
        {
            this.showButtonSelect(3);
        }
        //判断是向上滑,向下滑,还是向右滑
        public int GetUpOrDown(Point ptSPoint, Point ptEPoint)
        {
            int type = 0;
            if ((ptEPoint.Y - ptSPoint.Y) > 50 && Math.Abs(ptEPoint.X - ptSPoint.X) < 100)
            {//上滑
                type = 1;
            }
            else if ((ptEPoint.Y - ptSPoint.Y) < -50 && Math.Abs(ptEPoint.X - ptSPoint.X) < 100)
            {
                type = 2;
            }
            return type;
        }

        private void UIElement_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            Point point = e.GetPosition(this);
            // The drag band is 70 units high, scaled by the same screen factor as the layout.
            double xsp = NoteAPI.returnScreenXSN();
            if (point.Y < 70 * xsp)
            {
                if (e.ButtonState == MouseButtonState.Pressed && e.ChangedButton == MouseButton.Left)
                {
                    // DragMove only runs for a left press, which is a requirement of DragMove.
                    this.DragMove();
                }

            }
            // The start point is recorded for every press, including presses inside the drag band.
            m_mousedown = true;
            m_MouseStart = point;
        }

        private void UIElement_OnMouseMove(object sender, MouseEventArgs e)
        {

        }

        private void UIElement_OnMouseUp(object sender, MouseButtonEventArgs e)
        {
            if (m_mousedown)
            {
                m_MouseEnd = e.GetPosition(this);
                // Type 1 moves to the next tab and type 2 to the previous one, clamped to 1..4.
                // For example, on tab 4 a type 1 gesture gives 5, which is clamped back to 4 and
                // redisplays tab 4. A type 0 gesture changes nothing.
                int index = GetUpOrDown(m_MouseStart, m_MouseEnd);
                if (index == 1)
                {

                    m_sIndex++;
                    if (m_sIndex > 4)
                    {
                        m_sIndex = 4;
                    }
                }
                else if (index == 2)
                {
                    m_sIndex--;
                    if (m_sIndex < 1)
                    {
                        m_sIndex = 1;
                    }
                }
                if (index > 0)
                {
                    showButtonSelect(m_sIndex);
                }
                m_mousedown = false;
            }
        }

        /// <summary>
        /// Appends the capture subfolder to the chosen folder and adds a backslash only when the
        /// path does not already end with one, as a drive root such as "D:\" does. The path is
        /// stored before the folder is created. If creation fails, the constructor's fallback takes
        /// over the next time the window opens.
        /// </summary>
        private void OnClick_ChangeDirectories(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Tap_button_settings";
                string label = "";
                string parameter = "changepath";
                string value = "1";
                NoteAPI.API_trackEvent(category, action, label, 0, parameter, value, null, null);
            }
            System.Windows.Forms.FolderBrowserDialog FolderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            FolderBrowserDialog.Description = App.GetString("SettingPage9");
            if (FolderBrowserDialog.ShowDialog() ==
                System.Windows.Forms.DialogResult.OK)
            {
                appsavepath.Text = FolderBrowserDialog.SelectedPath;
                string spath = appsavepath.Text;
                string sAfix = spath.Substring(spath.Length - 1);

                if (sAfix.Contains("\\"))
                {
                    appsavepath.Text += "SuperPencil_capture";
                    NoteAPI.API_SetPicSavePath(appsavepath.Text);
                }
                else
                {
                    appsavepath.Text += "\\SuperPencil_capture";
                    NoteAPI.API_SetPicSavePath(appsavepath.Text);
                }

                try
                {
                    System.IO.Directory.CreateDirectory(appsavepath.Text);
                }
                catch (System.IO.IOException e1)
                {

                    MessageBox.Show(e1.Message);
                }
            }


        }

        private void OnClick_OpenFolder(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Tap_button_settings";
                string label = "";
                string parameter = "openfile";
                string value = "1";
                NoteAPI.API_trackEvent(category, action, label, 0, parameter, value, null, null);
            }
            // Quotes the folder so that a path containing spaces reaches the program as one
            // argument.
            System.Diagnostics.Process.Start("explorer.exe ", "\"" + appsavepath.Text + "\"");
        }
        /// <summary>
        /// Closes the window held in New_page.g_winsett and clears that reference. If
        /// New_page.g_surpenypen exists, it gets focus back, its m_changclick is cleared and its
        /// close timer is started.
        /// </summary>
        private void ImageButton1_OnClick(object sender, RoutedEventArgs e)
        {
            if (New_page.g_winsett != null)
            {
                New_page.g_winsett.Close();
            }
            New_page.g_winsett = null;

            if (New_page.g_surpenypen != null)
            {
                New_page.g_surpenypen.m_changclick = false;
                New_page.g_surpenypen.Focus();
                New_page.g_surpenypen.m_timerClose.Start();
            }
        }
        /// <summary>
        /// The zero-based index plus one becomes ShowToWin.g_ShowWinmun. For example, picking "4"
        /// gives index 3, so g_ShowWinmun becomes 4 and "3" is stored, which the constructor reads
        /// back through API_getListNum. An open desk window is refreshed at once. A cleared
        /// selection gives -1, which is stored, and which the constructor later maps to index 2.
        /// </summary>
        private void ComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            int selectedIndex = ComboBox1.SelectedIndex;
            var valuePath = ComboBox1.SelectedValuePath;
            var value1 = ComboBox1.SelectedValue;
            var value2 = ComboBox1.SelectedItem;

            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Widget_number";
                string label = "";
                NoteAPI.API_trackEvent(category, action, label, selectedIndex + 1,null,null,null,null);
            }
            ShowToWin.g_ShowWinmun = selectedIndex + 1;//更新

            if (New_page.g_showdesk != null)//更新
            {
                New_page.g_showdesk.FindListSoure();
            }

            NoteAPI.API_SetListNum(selectedIndex.ToString());

        }
        /// <summary>
        /// Turns the list off: it stores "0", sets the show mode to 0 and only hides the desk
        /// window. ButtonBase_OnClickShow can then show the same instance again.
        /// </summary>
        private void ButtonBase_OnClickClose(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Widget_toggle_status";
                string label = "";
                NoteAPI.API_trackEvent(category, action, label, 0,null,null,null,null);
            }
            //改为关闭
            NoteAPI.API_SetListZt("0");
            ShowToWin.g_showmode = 0;
            //存在指针判断,直接隐藏程序
            if (New_page.g_showdesk != null)
            {
                New_page.g_showdesk.Hide();
            }

            IsButtonShow(0);
        }
        /// <summary>
        /// Turns the list on. bh gets one slot per shown item, and NoteAPI.RendShowdeskId fills it.
        /// Only when that returns true is the desk window created, owned by SurpenHide.g_winhide,
        /// or refreshed with the new ids; it is shown only if ShowToWin.m_ImagesoureList has
        /// entries. The toggle button switches to on whatever RendShowdeskId returns.
        /// </summary>
        private void ButtonBase_OnClickShow(object sender, RoutedEventArgs e)
        {
            //改为显示
                 
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Widget_toggle_status";
                string label = "";
                NoteAPI.API_trackEvent(category, action, label, 1,null,null,null,null);
            }
            NoteAPI.API_SetListZt("1");
            ShowToWin.g_showmode = 1;
            //存在指针判断并存在无应用截图vl队列话直接显示,不存在截图vl队列话找母窗口创建
            int[] bh = new int[ShowToWin.g_ShowWinmun];   
            if (NoteAPI.RendShowdeskId(bh))
            {
                if (New_page.g_showdesk == null)
                {
                    New_page.g_showdesk = new ShowToWin(bh);
                    New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                    if (ShowToWin.m_ImagesoureList.Count > 0)
                    {
                        New_page.g_showdesk.Show();
                    }
                }
                else
                {
                    New_page.g_showdesk.findlistid(bh);
                }


                New_page.g_showdesk.Owner = SurpenHide.g_winhide;
                if (ShowToWin.m_ImagesoureList.Count > 0)
                {
                    New_page.g_showdesk.Show();
                }
            }
            IsButtonShow(1);
        }

        private void ButtonBase_OnClickUpDate(object sender, RoutedEventArgs e)
        {
            // The updater is looked up next to the program's own files. If it is missing, the
            // handler does nothing, and a failed start is swallowed.
            string file = System.AppDomain.CurrentDomain.BaseDirectory + "Updata.exe";

            if (!System.IO.File.Exists(file))
            {
                return;
            }

            try
            {
                System.Diagnostics.Process.Start(file, "nodowmxml");
            }
            catch
            { }
        }

        /// <summary>
        /// Multiplies the font size by the screen factor. Each call multiplies again, so each
        /// element must be scaled exactly once.
        /// </summary>
        public void setofffontsize(TextBlock ui)
        {
            double xsp = NoteAPI.returnScreenXSN();
            ui.FontSize = ui.FontSize * xsp;
        }

        /// <summary>
        /// Normal-mode scheme: blue combo background, white text on the mark buttons, grey
        /// (123,123,123) on the unmark buttons and ImageButton105/106, and orange (255,109,29) on
        /// the highlighted update and help texts.
        /// </summary>
        private void changeinit()
        {
            SolidColorBrush uibackGroung = new SolidColorBrush(Colors.Blue);

            ComboBox1.Background = uibackGroung;
            ImageButton2.Foreground = Brushes.White;
            ImageButton3.Foreground = Brushes.White;
            ImageButton201.Foreground = Brushes.White;
            TextBlock1.Foreground = Brushes.Black;
            btnselect1.Foreground = Brushes.Black;
            btnselect2.Foreground = Brushes.Black;
            btnselect3.Foreground = Brushes.Black;
            btnselect4.Foreground = Brushes.Black;
            TextBlock101.Foreground = Brushes.Black;
            TextBlock102.Foreground = Brushes.Black;
            TextBlock104.Foreground = Brushes.Black;
            TextBlock106.Foreground = Brushes.Black;
            TextBlock108.Foreground = Brushes.Black;
            TextBlock110.Foreground = Brushes.Black;
            ImageButton101.Foreground = Brushes.White;
            ImageButton102.Foreground = Brushes.White;
            ImageButton103.Foreground = Brushes.White;
            ImageButton104.Foreground = Brushes.White;
            ImageButton107.Foreground = Brushes.White;
            SolidColorBrush uibackGroung2 = new SolidColorBrush(Color.FromArgb(255, 123, 123, 123));
            ImageButton121.Foreground = uibackGroung2;
            ImageButton122.Foreground = uibackGroung2;
            ImageButton123.Foreground = uibackGroung2;
            ImageButton124.Foreground = uibackGroung2;
            ImageButton127.Foreground = uibackGroung2;
            ImageButton105.Foreground = uibackGroung2;
            ImageButton106.Foreground = uibackGroung2;
            SolidColorBrush uibackGroung3 = new SolidColorBrush(Color.FromArgb(255, 255, 109, 29));
            TextBlock2.Foreground = Brushes.Black;
            TextBlock3.Foreground = Brushes.Black;
            TextBlock4.Foreground = Brushes.Black;
            TextBlock5.Foreground = Brushes.Black;
            TextBlock6.Foreground = Brushes.Black;
            TextBlock7.Foreground = Brushes.Black;
            TextBlock8.Foreground = uibackGroung3;
            TextBlock9.Foreground = Brushes.Black;
            TextBlock201.Foreground = Brushes.Black;
            TextBlock202.Foreground = uibackGroung3;
            TextBlock203.Foreground = uibackGroung3;
            TextBlockfindnewbuild.Foreground = uibackGroung3;
            TextBlock204.Foreground = Brushes.Black;
        }
        /// <summary>
        /// Scheme for a white high-contrast desktop, with red as the highlight. Border2's brush is
        /// set only in changeBlack and is not touched here or in changeinit.
        /// </summary>
        private void changeWhite()
        {
            ComboBox1.Background = Brushes.White;
            ImageButton2.Foreground = Brushes.White;
            ImageButton3.Foreground = Brushes.White;
            ImageButton201.Foreground = Brushes.White;
            TextBlock1.Foreground = Brushes.White;
            btnselect1.Foreground = Brushes.Black;
            btnselect2.Foreground = Brushes.Black;
            btnselect3.Foreground = Brushes.Black;
            btnselect4.Foreground = Brushes.Black;
            TextBlock101.Foreground = Brushes.Black;
            TextBlock102.Foreground = Brushes.Black;
            TextBlock104.Foreground = Brushes.Black;
            TextBlock106.Foreground = Brushes.Black;
            TextBlock108.Foreground = Brushes.Black;
            TextBlock110.Foreground = Brushes.Black;
            ImageButton101.Foreground = Brushes.White;
            ImageButton102.Foreground = Brushes.White;
            ImageButton103.Foreground = Brushes.White;
            ImageButton104.Foreground = Brushes.White;
            ImageButton107.Foreground = Brushes.White;
            ImageButton121.Foreground = Brushes.Black;
            ImageButton122.Foreground = Brushes.Black;
            ImageButton123.Foreground = Brushes.Black;
            ImageButton124.Foreground = Brushes.Black;
            ImageButton127.Foreground = Brushes.Black;
            ImageButton105.Foreground = Brushes.Black;
            ImageButton106.Foreground = Brushes.Black;
            TextBlock2.Foreground = Brushes.Black;
            TextBlock3.Foreground = Brushes.Black;
            TextBlock4.Foreground = Brushes.Black;
            TextBlock5.Foreground = Brushes.Black;
            TextBlock6.Foreground = Brushes.Black;
            TextBlock7.Foreground = Brushes.Black;
            TextBlock8.Foreground = Brushes.Red;
            TextBlock9.Foreground = Brushes.Black;
            TextBlock201.Foreground = Brushes.Black;
            TextBlock202.Foreground = Brushes.Red;
            TextBlock203.Foreground = Brushes.Black;
            TextBlock204.Foreground = Brushes.Black;
            TextBlockfindnewbuild.Foreground = Brushes.Red;
        }

        /// <summary>
        /// Scheme for a black high-contrast desktop: light text, black text on the mark buttons and
        /// a white Border2.
        /// </summary>
        private void changeBlack()
        {
            ComboBox1.Background = Brushes.Black;
            ImageButton2.Foreground = Brushes.Black;
            ImageButton3.Foreground = Brushes.Black;
            ImageButton201.Foreground = Brushes.Black;
            Border2.BorderBrush = Brushes.White;
            TextBlock1.Foreground = Brushes.Black;
            btnselect1.Foreground = Brushes.White;
            btnselect2.Foreground = Brushes.White;
            btnselect3.Foreground = Brushes.White;
            btnselect4.Foreground = Brushes.White;
     

            TextBlock101.Foreground = Brushes.White;
            TextBlock102.Foreground = Brushes.White;
            TextBlock104.Foreground = Brushes.White;
            TextBlock106.Foreground = Brushes.White;
            TextBlock108.Foreground = Brushes.White;
            TextBlock110.Foreground = Brushes.White;

            ImageButton101.Foreground = Brushes.Black;
            ImageButton102.Foreground = Brushes.Black;
            ImageButton103.Foreground = Brushes.Black;
            ImageButton104.Foreground = Brushes.Black;
            ImageButton107.Foreground = Brushes.Black;
            ImageButton121.Foreground = Brushes.White;
            ImageButton122.Foreground = Brushes.White;
            ImageButton123.Foreground = Brushes.White;
            ImageButton124.Foreground = Brushes.White;
            ImageButton127.Foreground = Brushes.White;
            ImageButton105.Foreground = Brushes.White;
            ImageButton106.Foreground = Brushes.White;
            TextBlock2.Foreground = Brushes.White;
            TextBlock3.Foreground = Brushes.White;
            TextBlock4.Foreground = Brushes.White;
            TextBlock5.Foreground = Brushes.White;
            TextBlock6.Foreground = Brushes.White;
            TextBlock7.Foreground = Brushes.White;
            TextBlock8.Foreground = Brushes.Red;
            TextBlock9.Foreground = Brushes.White;
            TextBlock201.Foreground = Brushes.White;
            TextBlock202.Foreground = Brushes.Red;
            TextBlock203.Foreground = Brushes.White;
            TextBlock204.Foreground = Brushes.White;
            TextBlockfindnewbuild.Foreground = Brushes.Red;
        }
        private void WindowSetting_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Filled before showButtonSelect runs, because tab 3 appends this text once when it is
            // first shown.
            TextBlocknewbuildnum.Text = CaptureScreenDemo.updateversion.UpdateVersion.g_newbuildnum;
            // Grid1 stays hidden while elements are scaled and rows are filled, and becomes
            // visible again near the end of this handler.
            Grid1.Visibility = Visibility.Hidden;
            showButtonSelect(m_sIndex);//init
            double xsp = NoteAPI.returnScreenXSN();
            // The base size 1201 x 849 is scaled by the screen factor. For example, a factor of
            // 1.5 gives 1801.5 x 1273.5.
            this.Width = 1201;
            this.Height = 849;
            this.Width *= xsp;
            this.Height *= xsp;

            // Each placed element goes through NoteAPI.setCanvasNewWay with the mode given, and
            // text-bearing ones also get their font size multiplied by the same factor. A new
            // element in the layout needs both calls to match its neighbours.
            NoteAPI.setCanvasNewWay(Canvas1, 0);
            NoteAPI.setCanvasNewWay(Image1, 0);
            NoteAPI.setCanvasNewWay(Imageleft, 1);
            NoteAPI.setCanvasNewWay(Image2, 1);
            NoteAPI.setCanvasNewWay(TextBlock1, 1);
            setofffontsize(TextBlock1);
            
            NoteAPI.setCanvasNewWay(btnselect1, 1);
            btnselect1.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(btnselect2, 1);
            btnselect2.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(btnselect3, 1);
            btnselect3.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(btnselect4, 1);
            btnselect4.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton1, 1);
            NoteAPI.setCanvasNewWay(ImageButtonclo, 1);
            NoteAPI.setCanvasNewWay(CanvasChanggui, 0);
            NoteAPI.setCanvasNewWay(TextBlock2, 1);
            NoteAPI.setCanvasNewWay(TextBlock3, 1);
            NoteAPI.setCanvasNewWay(TextBlock4, 1);
               NoteAPI.setCanvasNewWay(TextBlock5, 1);
               NoteAPI.setCanvasNewWay(TextBlock6, 1);
               NoteAPI.setCanvasNewWay(TextBlock7, 1);
               NoteAPI.setCanvasNewWay(TextBlock8, 1);
               NoteAPI.setCanvasNewWay(TextBlock9, 1);

               NoteAPI.setCanvasNewWay(TextBlockfenxiang1, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangwb, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangwbd, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangrr, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangrrd, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangfb, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangfbd, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangtw, 1);
               NoteAPI.setCanvasNewWay(TextBlockfenxiangtwd, 1);

               setofffontsize(TextBlock2);
               setofffontsize(TextBlock3);
               setofffontsize(TextBlock4);
               setofffontsize(TextBlock5);
               setofffontsize(TextBlock6);
               setofffontsize(TextBlock7);
               setofffontsize(TextBlock8);
               setofffontsize(TextBlock9);

               setofffontsize(TextBlockfenxiang1);
               setofffontsize(TextBlockfenxiangwb);
               setofffontsize(TextBlockfenxiangwbd);
               setofffontsize(TextBlockfenxiangrr);
               setofffontsize(TextBlockfenxiangrrd);
               setofffontsize(TextBlockfenxiangfb);
               setofffontsize(TextBlockfenxiangfbd);
               setofffontsize(TextBlockfenxiangtw);
               setofffontsize(TextBlockfenxiangtwd);
             
            ComboBox1.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(BtnClose, 1);
            BtnClose.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(BtnxifuClose, 1);
            BtnxifuClose.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Btnxifudowork, 1);
            Btnxifudowork.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(BtnShow, 1);
            BtnShow.FontSize *= xsp;
            
            NoteAPI.setCanvasNewWay(UETurnOn, 1);
            UETurnOn.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(UETurnOff, 1);
            UETurnOff.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton2, 1);
            ImageButton2.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton3, 1);
            ImageButton3.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Border1, 1);
            NoteAPI.setCanvasNewWay(Border2, 1);
            NoteAPI.setCanvasNewWay(appsavepath, 0);
            appsavepath.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(CanvasTianjia, 0);
            NoteAPI.setCanvasNewWay(Image101, 1);
            NoteAPI.setCanvasNewWay(TextBlock101, 1);
            TextBlock101.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Image102, 1);
            NoteAPI.setCanvasNewWay(TextBlock102, 1);
            TextBlock102.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton101, 1);
            ImageButton101.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Image103, 1);
            NoteAPI.setCanvasNewWay(TextBlock104, 1);
            TextBlock104.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton102, 1);
            ImageButton102.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Image104, 1);
            NoteAPI.setCanvasNewWay(TextBlock106, 1);
            TextBlock106.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton103, 1);
            ImageButton103.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Image105, 1);
            NoteAPI.setCanvasNewWay(TextBlock108, 1);
            TextBlock108.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton104, 1);
            ImageButton104.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Image106, 1);
            NoteAPI.setCanvasNewWay(TextBlock110, 1);
            TextBlock110.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton121, 1);
            ImageButton121.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton122, 1);
            ImageButton122.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton123, 1);
            ImageButton123.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton124, 1);
            ImageButton124.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(CanvasRuanjiangenxin, 0);
            NoteAPI.setCanvasNewWay(TextBlock201, 1);
            TextBlock201.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(TextBlock202, 1);
            TextBlock202.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(TextBlock203, 1);
            TextBlock203.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(TextBlock204, 1);
            TextBlock204.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(TextBlockfindnewbuild, 1);
            TextBlockfindnewbuild.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(Imagesittingcg1, 1);
            NoteAPI.setCanvasNewWay(Imagesittingcg2, 1);
            NoteAPI.setCanvasNewWay(Imagesittingcg3, 1);
            NoteAPI.setCanvasNewWay(Imagefenxiangwb, 1);
            NoteAPI.setCanvasNewWay(Imagefenxiangrr, 1);
            NoteAPI.setCanvasNewWay(Imagefenxiangfb, 1);
            NoteAPI.setCanvasNewWay(Imagefenxiangtw, 1);
            NoteAPI.setCanvasNewWay(Imageabout202, 1);
            NoteAPI.setCanvasNewWay(ImageButton201, 1);
            NoteAPI.setCanvasNewWay(ImageButton105, 1);
            ImageButton105.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton106, 1);
            ImageButton106.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton107, 1);
            ImageButton107.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(ImageButton127, 1);
            ImageButton127.FontSize *= xsp;

            ImageButton201.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(settinghelpball1, 1);
            NoteAPI.setCanvasNewWay(settinghelpballq1, 1);
            NoteAPI.setCanvasNewWay(settinghelpball2, 1);
            NoteAPI.setCanvasNewWay(settinghelpballq2, 1);

            NoteAPI.setCanvasNewWay(TextBlock301, 1);
            TextBlock301.FontSize *= xsp;
            NoteAPI.setCanvasNewWay(TextBlock302, 1);
            TextBlock302.FontSize *= xsp;



            double width = SystemParameters.PrimaryScreenWidth;
            double height = SystemParameters.PrimaryScreenHeight;

            // Centers the scaled window on the primary screen. For example, a screen 1920 wide and
            // a window 1801.5 wide give Left = 59.25.
            this.Left = (width - this.Width) / 2;
            this.Top = (height - this.Height) / 2;


            hidefivepic();
            // Draws at most the first five records, read fresh from the profile rather than from
            // myldata. showfivepic places each one by its id.
            for (int i = 0; i < g_appnum && i < 5; i++)
            {
                System.Text.StringBuilder bpath =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bname =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder btime =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder buse =
                                new System.Text.StringBuilder(260);
                System.Text.StringBuilder bid =
                                new System.Text.StringBuilder(260);
                NoteAPI.API_GetPrivateProfileString("main", "apppath" + (i + 1), "", bpath);
                NoteAPI.API_GetPrivateProfileString("main", "appname" + (i + 1), "", bname);
                NoteAPI.API_GetPrivateProfileString("main", "apptime" + (i + 1), "", btime);
                NoteAPI.API_GetPrivateProfileString("main", "appuse" + (i + 1), "", buse);
                NoteAPI.API_GetPrivateProfileString("main", "appid" + (i + 1), "", bid);
                mysettingdata md = new mysettingdata();
                md.path = bpath.ToString();
                md.name = bname.ToString();
                md.xgsj = btime.ToString();
                md.isuse = buse.ToString();
                md.id = bid.ToString();
                showfivepic(md);

            }
            // ImageButton105 appears only when there are more records than the five rows can hold;
            // for example, 6 records make it visible.
            if (g_appnum <= 5)
            {
                ImageButton105.Visibility = Visibility.Hidden;
            }
            else if (g_appnum > 5)
            {
                ImageButton105.Visibility = Visibility.Visible;
            }


            // With tracking on, only the turn-off button is offered, and the other way round.
            if (g_UserMun == 1)
            {
                UETurnOn.Visibility = Visibility.Hidden;
                UETurnOff.Visibility = Visibility.Visible;
            }
            else
            {
                UETurnOn.Visibility = Visibility.Visible;
                UETurnOff.Visibility = Visibility.Hidden;
            }

            Grid1.Visibility = Visibility.Visible;

            // SurpenHide.g_isxianshixhd decides whether Imagesittingcg3 is shown. Tab 3 reads that
            // visibility the next time showButtonSelect(3) runs, and the call at the top of this
            // handler has already used the earlier value.
            if (SurpenHide.g_isxianshixhd == 0)
            {
                Imagesittingcg3.Visibility = Visibility.Hidden;
            }
            else
            {
                Imagesittingcg3.Visibility = Visibility.Visible;
            }
        }

        private void UpdateTextRight()
        {
            // updataxianshi runs on the calling thread. Only the visibility change is posted to
            // the dispatcher, so this method can be called from a worker thread. Results other
            // than 0 or 1 leave the image as it was.
            UpdateVersion _updateversion = new UpdateVersion();
            int gisupdata = _updateversion.updataxianshi();

            this.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal
                    , new ThreadStart(delegate
                    {
                        if (gisupdata == 0)
                        {
                            Imagesittingcg3.Visibility = Visibility.Hidden;
                        }
                        else if (gisupdata == 1)
                        {
                            Imagesittingcg3.Visibility = Visibility.Visible;
                        }
                        return;
                    }));
        }

        /// <summary>
        /// Redraws the first five rows from myldata without hiding any row first, so a handler
        /// should call it after changing an entry in the list.
        /// </summary>
        public void Refreshsetting()//刷新5个列表
        {

            for (int i = 0; i < g_appnum && i < 5; i++)
            {
                showfivepic(myldata[i]);
            }

        }

        /// <summary>
        /// 判断哪个都时间比较新
        /// </summary>
        /// <returns>返回时间最旧的那个app路径</returns>
        public string Comparetime()
        {
            // Scans the entries marked "1" and keeps the one whose stored time sorts first under
            // String.Compare. mintpath is set only from the second marked entry onward, so the
            // result is null when zero or one entry is marked. For example, with marked times 5, 3
            // and 4, the entry with 3 is kept and its path is returned.
            int len = g_appnum;
            int usem = 0;//判断有几个正使用
            string minid = null;
            string mintime = null;
            string minpath = null;
            string mintpath = null;
            for (int i = 0; i < len; i++)
            {
                mysettingdata md = myldata[i];
                if (md.isuse == "1")//使用中
                {
                    usem++;
                    if (mintime == null)//第一次
                    {
                        mintime = md.xgsj;
                        minid = md.id;
                        minpath = md.path;
                    }
                    else//判断时间属新些
                    {
                        int resu = String.Compare(mintime, md.xgsj);
                        if (resu > 0)//往最旧的处理
                        {
                            mintime = md.xgsj;
                            minid = md.id;
                            minpath = md.path;
                            mintpath = md.path;
                        }
                        else
                        {
                            mintpath = minpath;
                        }
                    }
                }

            }
            // With two or more marked, the oldest one is unmarked and re-timed in both the profile
            // and myldata. Its index is id minus one, which depends on the compaction keeping id
            // equal to position plus one.
            if (usem > 1)
            {
                String use0 = "0";
                int g = Convert.ToInt32(minid) - 1;
                NoteAPI.API_WritePrivateProfileString("main", "appuse" + minid, use0);
                NoteAPI.API_WritePrivateProfileString("main", "apptime" + minid, NoteAPI.Getfiletime());
                myldata[g].isuse = use0;
                myldata[g].xgsj = NoteAPI.Getfiletime();
            }
            return mintpath;
        }
        private void ImageButton101_OnClick(object sender, RoutedEventArgs e)
        {
            // Decides which appic slot receives row 1's path. A null result, meaning at most one
            // was marked, fills slot 1 if App.g_appico1 is empty and slot 2 otherwise. Otherwise
            // the slot that held the evicted path is reused, and if neither slot held it, slot 1
            // is used when empty and slot 2 otherwise. For example, with A in slot 1 and B in slot
            // 2 and A older, A is unmarked and this row's path goes to slot 1.
            string mintpath = Comparetime();
            if (mintpath == null)
            {
                if (App.g_appico1 == null)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[0].path);
                }
                else
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[0].path);
                }
            }
            else
            {
                if (App.g_appico1 == mintpath)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[0].path);
                }
                else
                {
                    if (App.g_appico2 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[0].path);
                    }
                    else if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[0].path);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[0].path);
                    }
                }
            }
            // Record 1 is marked with the current time in both the profile and myldata. The redraw
            // then follows, Refypan reloads the slots, and the pen window is told to fetch its
            // icons again.
            String use1 = "1";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 1, use1);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 1, NoteAPI.Getfiletime());
            myldata[0].xgsj = NoteAPI.Getfiletime();
            myldata[0].isuse = use1;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same marking steps as ImageButton101_OnClick, applied to row 2, that is myldata[1] and
        /// record 2.
        /// </summary>
        private void ImageButton102_OnClick(object sender, RoutedEventArgs e)
        {
            string mintpath = Comparetime();
            if (mintpath == null)
            {
                if (App.g_appico1 == null)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[1].path);
                }
                else
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[1].path);
                }
            }
            else
            {
                if (App.g_appico1 == mintpath)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[1].path);
                }
                else
                {
                    if (App.g_appico2 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[1].path);
                    }
                    else if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[1].path);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[1].path);
                    }
                }
            }
            String use1 = "1";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 2, use1);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 2, NoteAPI.Getfiletime());
            myldata[1].xgsj = NoteAPI.Getfiletime();
            myldata[1].isuse = use1;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same marking steps as ImageButton101_OnClick, applied to row 3, that is myldata[2] and
        /// record 3.
        /// </summary>
        private void ImageButton103_OnClick(object sender, RoutedEventArgs e)
        {
            string mintpath = Comparetime();
            if (mintpath == null)
            {
                if (App.g_appico1 == null)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[2].path);
                }
                else
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[2].path);
                }
            }
            else
            {
                if (App.g_appico1 == mintpath)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[2].path);
                }
                else
                {
                    if (App.g_appico2 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[2].path);
                    }
                    else if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[2].path);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[2].path);
                    }
                }
            }
            String use1 = "1";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 3, use1);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 3, NoteAPI.Getfiletime());
            myldata[2].xgsj = NoteAPI.Getfiletime();
            myldata[2].isuse = use1;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same marking steps as ImageButton101_OnClick, applied to row 4, that is myldata[3] and
        /// record 4.
        /// </summary>
        private void ImageButton104_OnClick(object sender, RoutedEventArgs e)
        {
            string mintpath = Comparetime();
            if (mintpath == null)
            {
                if (App.g_appico1 == null)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[3].path);
                }
                else
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[3].path);
                }
            }
            else
            {
                if (App.g_appico1 == mintpath)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[3].path);
                }
                else
                {
                    if (App.g_appico2 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[3].path);
                    }
                    else if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[3].path);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[3].path);
                    }
                }
            }
            String use1 = "1";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 4, use1);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 4, NoteAPI.Getfiletime());

            myldata[3].xgsj = NoteAPI.Getfiletime();
            myldata[3].isuse = use1;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same marking steps as ImageButton101_OnClick, applied to row 5, that is myldata[4] and
        /// record 5, which belongs to ImageButton107.
        /// </summary>
        private void ImageButton107_OnClick(object sender, RoutedEventArgs e)
        {
            string mintpath = Comparetime();
            if (mintpath == null)
            {
                if (App.g_appico1 == null)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[4].path);
                }
                else
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[4].path);
                }
            }
            else
            {
                if (App.g_appico1 == mintpath)
                {
                    NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[4].path);
                }
                else
                {
                    if (App.g_appico2 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[4].path);
                    }
                    else if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, myldata[4].path);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, myldata[4].path);
                    }
                }
            }
            String use1 = "1";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 5, use1);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 5, NoteAPI.Getfiletime());
            myldata[4].xgsj = NoteAPI.Getfiletime();
            myldata[4].isuse = use1;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        private void OnClick_MoreApps(object sender, RoutedEventArgs e)
        {
            // Opened modally with this window as owner, so the settings window waits until it
            // closes.
            WindowAddApp _WindowAddApp = new WindowAddApp();
            _WindowAddApp.Owner = this;
            _WindowAddApp.ShowDialog();
        }
        private void OnClick_AddProgram(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.OpenFileDialog openFileDialog2 = new System.Windows.Forms.OpenFileDialog();
            openFileDialog2.InitialDirectory = "C:\\Program Files (x86)\\360\\360safe";//注意这里写路径时要用c:而不是c:\
            openFileDialog2.Filter = "exe files (*.exe)|*.exe";
            openFileDialog2.FilterIndex = 2;
            openFileDialog2.RestoreDirectory = true;

            if (openFileDialog2.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                string ipath = openFileDialog2.FileName;
                // A path already in the list ends the handler without any change, compared by
                // exact text.
                for(int g=0;g<g_appnum;g++)
                {
                    mysettingdata m = myldata[g];
                    if (m.path == ipath)
                    {
                        return;
                    }
                }

                // Comparetime runs before the new record exists, so the program being added is
                // never the one unmarked. Slot choice here is simpler than in the row handlers:
                // slot 1 when the evicted path was in slot 1, otherwise slot 2.
                String mintpath = Comparetime();
                if (mintpath == null)
                {
                    if (App.g_appico1 == null)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, ipath);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, ipath);
                    }
                }
                else
                {
                    if (App.g_appico1 == mintpath)
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, ipath);
                    }
                    else
                    {
                        NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, ipath);
                    }
                }

                // The program is appended as the next record, already marked, and the same entry
                // is added to myldata with id equal to the new count. For example, with 5 records
                // it becomes record 6, no row shows it, and ImageButton105 becomes visible below.
                g_appnum++;
                NoteAPI.API_WritePrivateProfileString("main", "appnum", g_appnum.ToString());
                NoteAPI.API_WritePrivateProfileString("main", "appid" + g_appnum, g_appnum.ToString());
                int a = ipath.LastIndexOf("\\");
                string name = ipath.Substring(a + 1, ipath.Length - a - 1);

                NoteAPI.API_WritePrivateProfileString("main", "apppath" + g_appnum, ipath);
                NoteAPI.API_WritePrivateProfileString("main", "appname" + g_appnum, name);
                NoteAPI.API_WritePrivateProfileString("main", "apptime" + g_appnum, NoteAPI.Getfiletime());
                NoteAPI.API_WritePrivateProfileString("main", "appuse" + g_appnum, "1");

                mysettingdata md = new mysettingdata();
                md.path = ipath;
                md.name = name;
                md.xgsj = NoteAPI.Getfiletime();
                md.isuse = "1";
                md.id = g_appnum.ToString();

                myldata.Add(md);
                Refreshsetting();
                Refypan();
                if (New_page.g_surpenypen != null)
                    New_page.g_surpenypen.appgetico();

                if (g_appnum <= 5)
                {
                    ImageButton105.Visibility = Visibility.Hidden;
                }
                else if (g_appnum > 5)
                {
                    ImageButton105.Visibility = Visibility.Visible;
                }
            }
        }
        /// <summary>
        /// Unmarks row 1. Each appic slot holding its path is cleared in both the profile and App,
        /// with the two slots checked independently. The record is then set to "0" with a new time,
        /// and the rows, slots and pen window icons are refreshed.
        /// </summary>
        private void ImageButton121_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.g_appico1 == myldata[0].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, "");
                App.g_appico1 = null;
            }
            if (App.g_appico2 == myldata[0].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, "");
                App.g_appico2 = null;
            }
            String use0 = "0";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 1, use0);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 1, NoteAPI.Getfiletime());
            myldata[0].xgsj = NoteAPI.Getfiletime();
            myldata[0].isuse = use0;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }

        /// <summary>
        /// Loads both appic slots from the profile, turning an empty value into null. The row
        /// handlers test App.g_appico1 and App.g_appico2 against null, so they need null rather
        /// than "".
        /// </summary>
        public void Refypan()
        {

            System.Text.StringBuilder sb1 = new System.Text.StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appic" + 1, "", sb1);
            if (sb1.ToString() != "")
            {
                App.g_appico1 = sb1.ToString();
            }
            else
            {
                App.g_appico1 = null;
            }
            System.Text.StringBuilder sb2 = new System.Text.StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appic" + 2, "", sb2);
            if (sb2.ToString() != "")
            {
                App.g_appico2 = sb2.ToString();
            }
            else
            {
                App.g_appico2 = null;
            }
        }
        /// <summary>
        /// Same unmarking steps as ImageButton121_OnClick, applied to row 2, that is myldata[1] and
        /// record 2.
        /// </summary>
        private void ImageButton122_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.g_appico1 == myldata[1].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, "");
                App.g_appico1 = null;
            }
            if (App.g_appico2 == myldata[1].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, "");
                App.g_appico2 = null;
            }
            String use0 = "0";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 2, use0);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 2, NoteAPI.Getfiletime());
            myldata[1].xgsj = NoteAPI.Getfiletime();
            myldata[1].isuse = use0;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same unmarking steps as ImageButton121_OnClick, applied to row 3, that is myldata[2] and
        /// record 3.
        /// </summary>
        private void ImageButton123_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.g_appico1 == myldata[2].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, "");
                App.g_appico1 = null;
            }
            if (App.g_appico2 == myldata[2].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, "");
                App.g_appico2 = null;
            }
            String use0 = "0";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 3, use0);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 3, NoteAPI.Getfiletime());
            myldata[2].xgsj = NoteAPI.Getfiletime();
            myldata[2].isuse = use0;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same unmarking steps as ImageButton121_OnClick, applied to row 4, that is myldata[3] and
        /// record 4.
        /// </summary>
        private void ImageButton124_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.g_appico1 == myldata[3].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, "");
                App.g_appico1 = null;
            }
            if (App.g_appico2 == myldata[3].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, "");
                App.g_appico2 = null;
            }
            String use0 = "0";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 4, use0);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 4, NoteAPI.Getfiletime());
            myldata[3].xgsj = NoteAPI.Getfiletime();
            myldata[3].isuse = use0;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }
        /// <summary>
        /// Same unmarking steps as ImageButton121_OnClick, applied to row 5, that is myldata[4] and
        /// record 5.
        /// </summary>
        private void ImageButton127_OnClick(object sender, RoutedEventArgs e)
        {
            if (App.g_appico1 == myldata[4].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 1, "");
                App.g_appico1 = null;
            }
            if (App.g_appico2 == myldata[4].path)
            {
                NoteAPI.API_WritePrivateProfileString("main", "appic" + 2, "");
                App.g_appico2 = null;
            }
            String use0 = "0";
            NoteAPI.API_WritePrivateProfileString("main", "appuse" + 5, use0);
            NoteAPI.API_WritePrivateProfileString("main", "apptime" + 5, NoteAPI.Getfiletime());
            myldata[4].xgsj = NoteAPI.Getfiletime();
            myldata[4].isuse = use0;

            Refreshsetting();
            Refypan();
            if (New_page.g_surpenypen != null)
                New_page.g_surpenypen.appgetico();
        }

        private void WindowSetting_OnClosed(object sender, EventArgs e)
        {
            // A new delegate instance still removes the handler added in the constructor, because
            // delegates compare equal by target and method. This removal lets the static system
            // event release the window.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);

            // Closes whatever New_page.g_winsett holds and clears the reference, so a later open
            // starts a fresh settings window.
            if (New_page.g_winsett != null)
            {
                New_page.g_winsett.Close();
            }
            New_page.g_winsett = null;

            if (New_page.g_surpenypen != null)
            {
                // The pen window gets its click flags cleared and focus back. Its close timer is
                // started only when it exists.
                New_page.g_surpenypen.m_changclick = false;
                New_page.g_surpenypen.m_isclick = false;
                New_page.g_surpenypen.Focus();
                if(New_page.g_surpenypen.m_timerClose !=null)
                New_page.g_surpenypen.m_timerClose.Start();
            }

            // 从桌面便签的菜单打开设置时气泡被藏起来了，设置关掉后放回桌面
            if (New_page.g_qipao != null)
            {
                New_page.g_qipao.Show();
            }

            WACOMDLL.api_setTicks(10);
            NoteAPI.FlushMemory();
        }

        private void Btnselect4_OnClick(object sender, RoutedEventArgs e)
        {
            showButtonSelect(4);
        }


        /// <summary>
        /// With tracking on, a "userguide" event is sent, and then the guide is shown modally.
        /// </summary>
        private void Settinghelpball2_OnClick(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "User guide";
                string action = "Tap_button_settings";
                string label = "";
                string parameter = "userguide";
                string value = "1";
                NoteAPI.API_trackEvent(category, action, label, 0, parameter,  value,null,null);
            }

            Guide _guide = new Guide();

     
            _guide.ShowDialog();
            if (g_UserMun == 1)
            {
            }
            if (g_UserMun == 1)
            {
            }
        }

        private void Settinghelpball1_OnClick(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Tap_button_settings";
                string label = "";
                string parameter = "help";
                string value = "1";
                NoteAPI.API_trackEvent(category, action, label, 0, parameter, value,null,null);
            }

            // Opens the help page from the program's own folder through the shell. Any failure to
            // start it is ignored.
            var path = System.AppDomain.CurrentDomain.BaseDirectory + "EvritraSuperPencilHelp.htm";
            try
            {
                System.Diagnostics.Process.Start(path);
            }
            catch (Exception e1)
            {
            }
        }

        private void ButtonUE_OnClickTurnOn(object sender, RoutedEventArgs e)
        {
            // Only shows the dialog modally; this handler itself leaves g_UserMun and the two
            // buttons unchanged.
            WinUserExp _WinUserExp = new WinUserExp();
            _WinUserExp.ShowDialog();
        }
        private void ButtonUE_OnClickTurnOff(object sender, RoutedEventArgs e)
        {
            // The tracking session is ended only when it was on. The off state is then stored as
            // "UserTiYan" and the buttons swap.
            if (g_UserMun == 1)
            {
                NoteAPI.API_terminateSDK();
            }
            g_UserMun = 0;
            NoteAPI.API_WritePrivateProfileString("main", "UserTiYan", g_UserMun.ToString());
            UETurnOn.Visibility = Visibility.Visible;
            UETurnOff.Visibility = Visibility.Hidden;
        }
        private void Imageabout202_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Keeps a single About window and shows it again on each click instead of creating
            // another.
            if (_WinAbout == null)
            {
                _WinAbout = new WindowSettingAbout();
                _WinAbout.Owner = this;
                // 自己的关闭按钮只是隐藏；Alt+F4 关掉后下次点击重新建一个
                _WinAbout.Closed += (s, a) => _WinAbout = null;
            }
            _WinAbout.Show();
        }
        /// <summary>
        /// Stores "0" and re-enables ImageButton201. The "on" handler below stores "1" but does not
        /// disable the button.
        /// </summary>
        private void ImageAutoUpdateOff_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            g_isupdata = 0;
            NoteAPI.API_WritePrivateProfileString("main", "IsZdGx", g_isupdata.ToString());
            ImageButton201.IsEnabled = true;
        }

        private void ImageAutoUpdateOn_OnMouseDown(object sender, MouseButtonEventArgs e)
        {
            g_isupdata = 1;
            NoteAPI.API_WritePrivateProfileString("main", "IsZdGx", g_isupdata.ToString());
        }

        /// <summary>
        /// Opens a local help page from the help folder. The Chinese page is chosen when
        /// App.g_islangen is false and the English page when it is true. A missing file or a failed
        /// start is ignored.
        /// </summary>
        private void TextBlock8_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // sourcepath already ends in a backslash, so the page path gets a doubled
                // separator, which Windows path handling accepts.
                string sourcepath = System.AppDomain.CurrentDomain.BaseDirectory + "help\\";
                if (!App.g_islangen)
                {
                    string startpath = sourcepath + "\\ILA_zh-CN.htm";
                    if (System.IO.File.Exists(startpath))
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(startpath);
                        }
                        catch 
                        {
                        }
                    }
                }
                else
                {
                    string startpath = sourcepath + "\\ILA_en-US.htm";
                    if (System.IO.File.Exists(startpath))
                    {
                        try
                        {
                            System.Diagnostics.Process.Start(startpath);
                        }
                        catch 
                        {
                        }
                    }
                }
            }
            catch (Exception e1)
            {
            }
        }

        /// <summary>
        /// Turns snapping off. The value is saved as "IsQiPaoXiFu" and the buttons swap, so that
        /// only the turn-on button is visible.
        /// </summary>
        private void BtnxifuClose_OnClick(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Bubble_toggle_status";
                string label = "";
                NoteAPI.API_trackEvent(category, action, label, 0,null,null,null,null);
            }

            g_BubbleXiFu = 0;
            NoteAPI.API_WritePrivateProfileString("main", "IsQiPaoXiFu", g_BubbleXiFu.ToString());
            BtnxifuClose.Visibility = Visibility.Hidden;
            Btnxifudowork.Visibility = Visibility.Visible;

           
        }

        /// <summary>
        /// Turns snapping on and stores 1; then only the turn-off button stays visible.
        /// </summary>
        private void Btnxifudowork_OnClick(object sender, RoutedEventArgs e)
        {
            if (g_UserMun == 1)
            {
                string category = "Settings";
                string action = "Bubble_toggle_status";
                string label = "";
                NoteAPI.API_trackEvent(category, action, label, 1,null,null,null,null);
            }

            g_BubbleXiFu = 1;
            NoteAPI.API_WritePrivateProfileString("main", "IsQiPaoXiFu", g_BubbleXiFu.ToString());

            Btnxifudowork.Visibility = Visibility.Hidden;
            BtnxifuClose.Visibility = Visibility.Visible;
           
        }
        private void ButtonBase_OnClick6(object sender, RoutedEventArgs e)
        {
        }
        /// <summary>
        /// Odd numbers hide and even numbers show the login mark of one service: 1/2
        /// TextBlockfenxiangwbd, 3/4 TextBlockfenxiangrrd, 5/6 TextBlockfenxiangfbd, 7/8
        /// TextBlockfenxiangtwd. Any other number changes nothing.
        /// </summary>
        private void ChouseHiddenAndVisible(int num)
        {
            if (num == 1)
            {
                TextBlockfenxiangwbd.Visibility = Visibility.Hidden;
            }
            else if (num == 2)
            {
                TextBlockfenxiangwbd.Visibility = Visibility.Visible;
            }
            else if (num == 3)
            {
                TextBlockfenxiangrrd.Visibility = Visibility.Hidden;
            }
            else if (num == 4)
            {
                TextBlockfenxiangrrd.Visibility = Visibility.Visible;
            }
            else if (num == 5)
            {
                TextBlockfenxiangfbd.Visibility = Visibility.Hidden;
            }
            else if (num == 6)
            {
                TextBlockfenxiangfbd.Visibility = Visibility.Visible;
            }
            else if (num == 7)
            {
                TextBlockfenxiangtwd.Visibility = Visibility.Hidden;
            }
            else if (num == 8)
            {
                TextBlockfenxiangtwd.Visibility = Visibility.Visible;
            }
        }
        private void Xinlanglogout_OnClick(object sender, RoutedEventArgs e)
        {
            // Logs out through the open service window, if there is one, and hides the mark when
            // that window is absent or reports it is logged out.
            if (Sharelist._WebXinlangWin != null)
            {
                Sharelist._WebXinlangWin.LogoutXinlang();
            }
            // The mark is hidden when the service window reports it is logged out after the
            // logout call, or was never made.
            if (Sharelist._WebXinlangWin == null || Sharelist._WebXinlangWin._islogin == false)
            {
                ChouseHiddenAndVisible(1);
            }
        }
        private void Xinlanglogin_OnClick(object sender, RoutedEventArgs e)
        {
            // Relies on Sharelist.clickxinlang leaving Sharelist._WebXinlangWin set. The login
            // state is read right after the call returns, so the mark appears only if login has
            // finished by then.
            Sharelist.clickxinlang(null, null);
            if (Sharelist._WebXinlangWin._islogin == true)
            {
                ChouseHiddenAndVisible(2);
            }
        }
        /// <summary>
        /// Same logout pattern as Xinlanglogout_OnClick, using Sharelist._WebRenRen and marks 3/4.
        /// </summary>
        private void RenRenlogout_OnClick(object sender, RoutedEventArgs e)
        {
            if (Sharelist._WebRenRen != null)
            {
                Sharelist._WebRenRen.logoutrenren();
            }
            if (Sharelist._WebRenRen == null || Sharelist._WebRenRen._islogin == false)
            {
                ChouseHiddenAndVisible(3);
            }
        }
        private void RenRenlogin_OnClick(object sender, RoutedEventArgs e)
        {
            // Same precondition as Xinlanglogin_OnClick: Sharelist._WebRenRen must be set by the
            // click call before _islogin is read.
            Sharelist.clickrenren(null, null);
            if (Sharelist._WebRenRen._islogin == true)
            {
                ChouseHiddenAndVisible(4);
            }
        }
        /// <summary>
        /// Same logout pattern, using Sharelist._WedFacebookWin and marks 5/6.
        /// </summary>
        private void Facebooklogout_OnClick(object sender, RoutedEventArgs e)
        {
            if (Sharelist._WedFacebookWin != null)
            {
                Sharelist._WedFacebookWin.logoutfacebook();
            }
            if (Sharelist._WedFacebookWin == null || Sharelist._WedFacebookWin._islogin == false)
            {
                ChouseHiddenAndVisible(5);
            }
        }
        private void Facebooklogin_OnClick(object sender, RoutedEventArgs e)
        {
            // Sharelist._WedFacebookWin must be set by Sharelist.clickfacebook before its login
            // state is read.
            Sharelist.clickfacebook(null, null);
            if (Sharelist._WedFacebookWin._islogin == true)
            {
                ChouseHiddenAndVisible(6);
            }
        }
        /// <summary>
        /// Same logout pattern, using Sharelist._WebTwitterWin and marks 7/8.
        /// </summary>
        private void Twitterlogout_OnClick(object sender, RoutedEventArgs e)
        {

            if (Sharelist._WebTwitterWin != null)
            {
                Sharelist._WebTwitterWin.logouttwitter();
            }
            if (Sharelist._WebTwitterWin == null || Sharelist._WebTwitterWin._islogin == false)
            {
                ChouseHiddenAndVisible(7);
            }


        }
        private void Twitterlogin_OnClick(object sender, RoutedEventArgs e)
        {
            // Sharelist._WebTwitterWin must be set by Sharelist.clicktwitter before its login
            // state is read.
            Sharelist.clicktwitter(null, null);
            if (Sharelist._WebTwitterWin._islogin == true)
            {
                ChouseHiddenAndVisible(8);
            }
        }
        /// <summary>
        /// Shows the tw and fb images and names and hides TextBlockfenxiangfbd. It also hides every
        /// wb and rr image, name and mark, while TextBlockfenxiangtwd keeps its current visibility.
        /// </summary>
        private void FenxianginEN()
        {
            Imagefenxiangtw.Visibility = Visibility.Visible;
            Imagefenxiangfb.Visibility = Visibility.Visible;
            TextBlockfenxiangfb.Visibility = Visibility.Visible;
            TextBlockfenxiangfbd.Visibility = Visibility.Hidden;
            TextBlockfenxiangtw.Visibility = Visibility.Visible;
            TextBlockfenxiangfbd.Visibility = Visibility.Hidden;
            Imagefenxiangwb.Visibility = Visibility.Hidden;
            Imagefenxiangrr.Visibility = Visibility.Hidden;
            TextBlockfenxiangwb.Visibility = Visibility.Hidden;
            TextBlockfenxiangwbd.Visibility = Visibility.Hidden;
            TextBlockfenxiangrr.Visibility = Visibility.Hidden;
            TextBlockfenxiangrrd.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Each tab label's enter and leave events pass its number 1..4 to Isduibi, so the hover
        /// look follows the current contrast scheme.
        /// </summary>
        private void Btnselect1_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Isduibi(true, 1);
        }

        private void Btnselect1_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Isduibi(false,1);
        }

        private void Btnselect2_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Isduibi(true, 2);
        }

        private void Btnselect2_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Isduibi(false, 2);
        }

        private void Btnselect3_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Isduibi(true, 3);
        }

        private void Btnselect3_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Isduibi(false, 3);
        }

        private void Btnselect4_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Isduibi(true, 4);
        }

        private void Btnselect4_OnMouseLeave(object sender, MouseEventArgs e)
        {
            Isduibi(false, 4);
        }

        /// <summary>
        /// Uses the same high-contrast test as ChouseBorW. A high-contrast desktop that is neither
        /// black nor white gets no hover effect.
        /// </summary>
        private void Isduibi(bool mousein,int num)
        {
            if (System.Windows.Forms.SystemInformation.HighContrast)
            {
                System.Windows.Media.Color col3 = System.Windows.SystemColors.DesktopColor;

                uint R1 = col3.R;
                uint G1 = col3.G;
                uint B1 = col3.B;

                if (R1 == 0 && G1 == 0 && B1 == 0)
                {
                    DuibituBlocklocor(mousein,num,1);
                }
                else if (R1 == 255 && G1 == 255 && B1 == 255)
                {
                    DuibituBlocklocor(mousein, num, 2);
                }
            }
            else
            {
                DuibituBlocklocor(mousein, num, 0);
            }
        }

        /// <summary>
        /// On enter, the label turns bold, black when duibi is 1 and white otherwise. On leave, it
        /// goes back to normal weight, white for duibi 1 and black otherwise, unless it is the
        /// selected tab (m_usebottomnum), which keeps its selected look. For example, in normal
        /// mode with tab 1 selected, hovering tab 2 makes it white and bold and leaving makes it
        /// black and normal again. The result is always 0.
        /// </summary>
        private int DuibituBlocklocor(bool mousein,int num,int duibi)
        {
            if (mousein)
            {
                if (num == 1)
                {
                    if (duibi == 1)
                    {
                        btnselect1.Foreground = Brushes.Black;
                        btnselect1.FontWeight = FontWeights.Black;
                    }
                    else
                    {
                        btnselect1.Foreground = Brushes.White;
                        btnselect1.FontWeight = FontWeights.Black;
                    }
                }
                else if (num == 2)
                {
                    if (duibi == 1)
                    {
                        btnselect2.Foreground = Brushes.Black;
                        btnselect2.FontWeight = FontWeights.Black;
                    }
                    else
                    {
                        btnselect2.Foreground = Brushes.White;
                        btnselect2.FontWeight = FontWeights.Black;
                    }
                }
                else if (num == 3)
                {
                    if (duibi == 1)
                    {
                        btnselect3.Foreground = Brushes.Black;
                        btnselect3.FontWeight = FontWeights.Black;
                    }
                    else
                    {
                        btnselect3.Foreground = Brushes.White;
                        btnselect3.FontWeight = FontWeights.Black;
                    }
                }
                else if (num == 4)
                {
                    if (duibi == 1)
                    {
                        btnselect4.Foreground = Brushes.Black;
                        btnselect4.FontWeight = FontWeights.Black;
                    }
                    else
                    {
                        btnselect4.Foreground = Brushes.White;
                        btnselect4.FontWeight = FontWeights.Black;
                    }
                }
                return 0;
            }
            else
            {
                if (num == 1)
                {
                    if (m_usebottomnum != 1)
                    {
                        if (duibi == 1)
                        {
                            btnselect1.Foreground = Brushes.White;
                            btnselect1.FontWeight = FontWeights.Normal;
                        }
                        else
                        {
                            btnselect1.Foreground = Brushes.Black;
                            btnselect1.FontWeight = FontWeights.Normal;
                        }
                    }
                }
                else if (num == 2)
                {
                    if (m_usebottomnum != 2)
                    {
                        if (duibi == 1)
                        {
                            btnselect2.Foreground = Brushes.White;
                            btnselect2.FontWeight = FontWeights.Normal;
                        }
                        else
                        {
                            btnselect2.Foreground = Brushes.Black;
                            btnselect2.FontWeight = FontWeights.Normal;
                        }
                    }
                }
                else if (num == 3)
                {
                    if (m_usebottomnum != 3)
                    {
                        if (duibi == 1)
                        {
                            btnselect3.Foreground = Brushes.White;
                            btnselect3.FontWeight = FontWeights.Normal;
                        }
                        else
                        {
                            btnselect3.Foreground = Brushes.Black;
                            btnselect3.FontWeight = FontWeights.Normal;
                        }
                        
                    }
                }
                else if (num == 4)
                {
                    if (m_usebottomnum != 4)
                    {
                        if (duibi == 1)
                        {
                            btnselect4.Foreground = Brushes.White;
                            btnselect4.FontWeight = FontWeights.Normal;
                        }
                        else
                        {
                            btnselect4.Foreground = Brushes.Black;
                            btnselect4.FontWeight = FontWeights.Normal;
                        }
                        
                    }
                }
                return 0;
            }
        }
    }
}
