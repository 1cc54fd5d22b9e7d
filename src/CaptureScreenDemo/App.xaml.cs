/*
 * Runs the WPF startup: it loads a language resource dictionary and lets only one instance
 * continue, using a named mutex. It then picks a cache folder and a first-run flag from an ini
 * file under the save path or, if there is no save path, under the roaming path. Settings read
 * through NoteAPI are converted and stored in static fields of WindowSetting and FullCapturewin.
 * The ini app list is pruned of missing files and loaded into WindowSetting.myldata, and a capture
 * folder under My Pictures serves as the fallback save path. Last, it creates and hides a
 * SurpenHide window and shows a Guide only on first run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Runtime.InteropServices;
using System.Threading;
using LinqToTwitter;
using PENAPIFUN;
using Newtonsoft.Json;
using System.Drawing.Imaging;
using System.Reflection;
using mshtml;
using System.Linq;
using Microsoft.Win32;

namespace CaptureScreenDemo
{
    public partial class App : Application
    {
        /// <summary>
        /// Thin user32 P/Invoke wrappers: FindWindow gets a top-level window handle by class or
        /// title, SendMessage waits for the target window to handle the message and returns its
        /// result, and PostMessage queues the message and returns at once.
        /// </summary>
        public class MessageHelper
        {
            public const int WM_DOWNLOAD_COMPLETED = 170;

            [DllImport("User32.dll", EntryPoint = "FindWindow")]
            public static extern IntPtr FindWindow(string lpClassName, string lpWindowName);

            [DllImport("User32.dll", EntryPoint = "SendMessage")]
            public static extern int SendMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);

            [DllImport("User32.dll", EntryPoint = "PostMessage")]
            public static extern int PostMessage(IntPtr wnd, int msg, IntPtr wP, IntPtr lP);
        }

        /// <summary>
        /// Static so the named mutex stays referenced, and therefore owned, for the whole life of
        /// the process; a second instance's ownership check depends on it.
        /// </summary>
        static Mutex mutex;
        public SurpenHide m_hidewin;
        /// <summary>
        /// In the save-path branch this always ends with a backslash; in the other branch it is the
        /// roaming path exactly as NoteAPI returns it.
        /// </summary>
        public static string g_gcpath = null;
        /// <summary>
        /// 1 means first run, so the guide is shown; 2 means the first-run marker was already
        /// found. It stays 2 if startup exits early at the mutex check.
        /// </summary>
        public static int g_fristapp = 2;

        /// <summary>
        /// Filled from the appic1 and appic2 ini keys; an empty ini value is stored as null rather
        /// than an empty string.
        /// </summary>
        public static string g_appico1 = null;
        public static string g_appico2 = null;
        public static bool g_islangen = false;

        /// <summary>
        /// Merges lang\&lt;culture&gt;.xaml from the executable's folder into the app resources,
        /// falls back to lang\Zh-cn.xaml, and merges nothing if neither exists. It returns true
        /// only when Lang is en-US (case-insensitive), even if no file loads; e.g. culture fr-FR
        /// without lang\fr-FR.xaml loads the Zh-cn file and returns false. Exceptions are traced,
        /// not rethrown.
        /// </summary>
        public bool LoadLang()
        {
            bool ret = false;
            try
            {
                if (string.IsNullOrEmpty(Lang))
                {
                    Lang = System.Threading.Thread.CurrentThread.CurrentCulture.Name;
                }
                if (string.Compare(Lang, "en-US", true) == 0)
                {
                    ret = true;
                }
                string fn = string.Format("{1}\\lang\\{0}.xaml", Lang, System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
                if (!File.Exists(fn))
                {
                    fn = string.Format("{1}\\lang\\{0}.xaml", "Zh-cn", System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location));
                    if (!File.Exists(fn))
                    {
                        return ret;
                    }
                }
                Application.Current.Resources.MergedDictionaries.Add(new ResourceDictionary() { Source = new Uri(fn, UriKind.RelativeOrAbsolute) });
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.WriteLine(ex);
            }
            return ret;
        }

        public string Lang { get; set; }

        /// <summary>
        /// Looks up a resource by key across the merged dictionaries; a missing key or a non-string
        /// value gives null because of the as cast.
        /// </summary>
        public static string GetString(string s)
        {
            return (Application.Current.Resources[s] as string);
        }

        /// <summary>
        /// Compacts the ini app list: it keeps only entries whose apppath file exists, writes the
        /// new count, and renumbers the kept entries from 1 with appid reset to the new index. E.g.
        /// appnum 3 with app2's file gone gives appnum 2, and the old entry 3 is written as
        /// apppath2, appname2 and appid 2.
        /// </summary>
        public void NewSettingData()//更新设置数据
        {
            StringBuilder strnum = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", strnum);
            // Convert.ToInt32 throws FormatException if appnum holds text that is not a number.
            WindowSetting.g_appnum = Convert.ToInt32(strnum.ToString());

            int newappnum = 0;
            List<mysettingdata> newlst = new List<mysettingdata>();

            for (int i = 0; i < WindowSetting.g_appnum; i++)
            {
                StringBuilder strp = new StringBuilder(260);
                StringBuilder strn = new StringBuilder(260);
                StringBuilder strt = new StringBuilder(260);
                StringBuilder stru = new StringBuilder(260);
                StringBuilder strd = new StringBuilder(260);

                NoteAPI.API_GetPrivateProfileString("main", string.Format("apppath{0}", (i + 1)), "", strp);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appname{0}", (i + 1)), "", strn);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("apptime{0}", (i + 1)), "", strt);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appuse{0}", (i + 1)), "", stru);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appid{0}", (i + 1)), "", strd);

                mysettingdata tdata = new mysettingdata();
                tdata.path = strp.ToString();
                tdata.name = strn.ToString();
                tdata.xgsj = strt.ToString();
                tdata.isuse = stru.ToString();
                tdata.id = strd.ToString();

                if (File.Exists(tdata.path))
                {
                    newappnum++;
                    newlst.Add(tdata);
                }
            }

            NoteAPI.API_WritePrivateProfileString("main", "appnum", newappnum.ToString());

            for (int i = 0; i < newappnum; i++)
            {
                mysettingdata tdata = newlst[i];
                NoteAPI.API_WritePrivateProfileString("main", string.Format("appid{0}", i + 1), (i + 1).ToString());
                NoteAPI.API_WritePrivateProfileString("main", string.Format("apppath{0}", i + 1), tdata.path);
                NoteAPI.API_WritePrivateProfileString("main", string.Format("appname{0}", i + 1), tdata.name);
                NoteAPI.API_WritePrivateProfileString("main", string.Format("apptime{0}", i + 1), tdata.xgsj);
                NoteAPI.API_WritePrivateProfileString("main", string.Format("appuse{0}", i + 1), tdata.isuse);
            }
        }

        /// <summary>
        /// Ratio of the primary screen's width in physical pixels (WinForms) to its width in WPF
        /// device-independent units, i.e. the display scale; e.g. 1920 / 1536 = 1.25 at 125%
        /// scaling.
        /// </summary>
        public static double returnScreenXS()
        {
            double screenWidthF = System.Windows.SystemParameters.PrimaryScreenWidth; // 屏幕宽度
            double screenHeightF = System.Windows.SystemParameters.PrimaryScreenHeight; // 屏幕高度
            double fylW = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            double fylH = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            return fylW / screenWidthF; // 宽度缩放比例
        }

        /// <summary>
        /// Order matters here: the language flag is needed for the UserTiYan default, g_gcpath must
        /// be set before API_GetNoteNum, and NewSettingData must prune the app list before it is
        /// loaded into WindowSetting.myldata.
        /// </summary>
        private void Startdemo(object sender, StartupEventArgs e)
        {
            g_islangen = LoadLang();

            // With initiallyOwned true, result is false when another process already owns this
            // named mutex, so the second instance shuts down before it touches any settings.
            mutex = new Mutex(true, "KT_SurePenCaidan20160401", out bool result);
            if (!result)
            {
                Application.Current.Shutdown();
                return;
            }

            // 0.获取缓存保存路径
            StringBuilder sbc = new StringBuilder(260);
            NoteAPI.API_GetSavePath(sbc);
            string szcPath = sbc.ToString();
            NoteAPI.API_SetSavePath(szcPath);

            // 0. 判断配置路径文件
            if (!string.IsNullOrEmpty(szcPath))
            {
                // Checks the last character for a backslash so the ini name is joined correctly:
                // "D:\data\" gives "D:\data\fristyindao.ini", and "D:\data" gives the same path
                // once a backslash is added.
                string lostpath = szcPath.Substring(szcPath.Length - 1);
                Boolean bif = lostpath.Contains("\\");

                string readAppInfo = null;
                if (bif)
                {
                    readAppInfo = NoteAPI.API_ReadIniData("SurperPencil", "frist", "", szcPath + "fristyindao.ini");
                    g_gcpath = szcPath + "SuperPencil\\out\\";
                }
                else
                {
                    readAppInfo = NoteAPI.API_ReadIniData("SurperPencil", "frist", "", szcPath + "\\fristyindao.ini");
                    g_gcpath = szcPath + "\\SuperPencil\\out\\";
                }

                // Any non-empty frist value marks a later run; otherwise "1" is written so that
                // the next start reads it and skips the guide.
                if (readAppInfo != "")
                {
                    g_fristapp = 2;
                }
                else
                {
                    g_fristapp = 1;
                    NoteAPI.API_WriteIniData("SurperPencil", "frist", "1", bif ? szcPath + "fristyindao.ini" : szcPath + "\\fristyindao.ini");
                }
            }
            else
            {
                // With no save path, the roaming path becomes g_gcpath as is, and fristyindao.ini
                // is appended directly to it.
                StringBuilder sbs = new StringBuilder(260);
                NoteAPI.API_GetSystemRomingPath(sbs);

                g_gcpath = sbs.ToString();
                string readAppInfo = null;
                // 读取首页信息
                readAppInfo = NoteAPI.API_ReadIniData("SurperPencil", "frist", "", g_gcpath + "fristyindao.ini");
                if (readAppInfo != "")
                {
                    g_fristapp = 2;
                }
                else
                {
                    g_fristapp = 1;
                    NoteAPI.API_WriteIniData("SurperPencil", "frist", "1", g_gcpath + "fristyindao.ini");
                }
            }

            // Runs after either branch has set g_gcpath, which it receives.
            NoteAPI.API_GetNoteNum(2, g_gcpath);

            WACOMDLL.api_createfolder(0);
            WACOMDLL.api_createwnd();

            StringBuilder sb = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "CopyMessMun", "0", sb);
            // Each setting is read as text into a 260-character buffer and converted; a missing
            // key yields the default shown, and a non-numeric value makes Convert.ToInt32 throw.
            FullCapturewin.g_showcopywin = Convert.ToInt32(sb.ToString());

            StringBuilder sb1 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "juxingCopyMessMun", "0", sb1);
            FullCapturewin.g_juxingcopywin = Convert.ToInt32(sb1.ToString());

            StringBuilder sb2 = new StringBuilder(260);
            // Users of any language but en-US get usage tracking on by default ("1"), and en-US
            // users get it off, unless the ini sets UserTiYan explicitly.
            if (!g_islangen)
            {
                NoteAPI.API_GetPrivateProfileString("main", "UserTiYan", "1", sb2);
            }
            else
            {
                NoteAPI.API_GetPrivateProfileString("main", "UserTiYan", "0", sb2);
            }


            WindowSetting.g_UserMun = Convert.ToInt32(sb2.ToString());

            // Appcentor测试用户
            if (WindowSetting.g_UserMun == 1)
            {
                String APPID = "YOUR_APPCENTER_APP_ID";//申请到的AppCenter应用id
                var version = "1.X"; // 申请到的AppCenter应用version
                var source = "SuperPencil";
                NoteAPI.API_initialize(APPID,source,version); // 用户自定义的嵌入用户行为数据分析的函数

                string cate = "App";
                string act = "App_starts";
                string lab = "";
                // 用户自定义的嵌入用户行为数据分析的函数
                NoteAPI.API_trackEvent(cate,act,lab, 0, null, null, null, null);
            }

            StringBuilder sbs2 = new StringBuilder(260);
            NoteAPI.API_GetPicSavePath(sbs2);

            // A stored path equal to My Pictures is replaced by a capture subfolder inside it,
            // created if missing; any other stored path is used as is. If the chosen folder does
            // not exist, e.g. on a removed drive, the capture subfolder under My Pictures is used
            // instead.
            string picturesPath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);

            string picSavePath = null;

            if (picturesPath == sbs2.ToString())
            {
                if (!Directory.Exists(sbs2.ToString() + "\\SuperPencil_capture"))
                {
                    // Only IOException is caught: its message is shown and startup continues,
                    // though the folder may still be missing.
                    try
                    {
                        Directory.CreateDirectory(sbs2.ToString() + "\\SuperPencil_capture");
                    }
                    catch (IOException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                picSavePath = sbs2.ToString() + "\\SuperPencil_capture";
            }
            else
            {
                picSavePath = sbs2.ToString();
            }

            if (!Directory.Exists(picSavePath))
            {
                picSavePath = picturesPath + "\\SuperPencil_capture";
                //modify Error for C:
                if (!Directory.Exists(picturesPath + "\\SuperPencil_capture"))
                {
                    try
                    {
                        Directory.CreateDirectory(picturesPath + "\\SuperPencil_capture");
                    }
                    catch (IOException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }

            NoteAPI.API_SetPicSavePath(picSavePath);

            StringBuilder sb4 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "IsZdGx", "0", sb4);
            WindowSetting.g_isupdata = Convert.ToInt32(sb4.ToString());

            StringBuilder sb5 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "IsQiPaoXiFu", "1", sb5);
            WindowSetting.g_BubbleXiFu = Convert.ToInt32(sb5.ToString());

            // 应用路径
            NewSettingData();
            StringBuilder sb3 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", "appnum", "0", sb3);
            WindowSetting.g_appnum = Convert.ToInt32(sb3.ToString());

            // szmun keeps the zero-based indices of at most the first two entries whose appuse is
            // "1"; bfskzm counts them and keeps writes inside the two-slot array.
            int[] szmun = new int[2];
            int bfskzm = 0;


            // 获取应用路径
            for (int i = 0; i < WindowSetting.g_appnum; i++)
            {
                StringBuilder strp = new StringBuilder(260);
                StringBuilder strn = new StringBuilder(260);
                StringBuilder strt = new StringBuilder(260);
                StringBuilder stru = new StringBuilder(260);
                StringBuilder strd = new StringBuilder(260);

                NoteAPI.API_GetPrivateProfileString("main", string.Format("apppath{0}", (i + 1)), "", strp);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appname{0}", (i + 1)), "", strn);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("apptime{0}", (i + 1)), "", strt);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appuse{0}", (i + 1)), "", stru);
                NoteAPI.API_GetPrivateProfileString("main", string.Format("appid{0}", (i + 1)), "", strd);

                mysettingdata tdata = new mysettingdata();
                tdata.path = strp.ToString();
                tdata.name = strn.ToString();
                tdata.xgsj = strt.ToString();
                tdata.isuse = stru.ToString();
                if ((tdata.isuse == "1") && (bfskzm < 2))
                {
                    szmun[bfskzm] = i;
                    bfskzm++;
                }
                tdata.id = strd.ToString();
                // Appends to the shared list in ini order, so list index i matches ini entry i+1.
                WindowSetting.myldata.Add(tdata);
            }

            StringBuilder sbi1 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", string.Format("appic{0}", 1), "", sbi1);
            if (sbi1.ToString() != "")
            {
                g_appico1 = sbi1.ToString();
            }
            else
            {
                g_appico1 = null;
            }

            StringBuilder sbi2 = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", string.Format("appic{0}",2), "", sbi2);
            if (sbi2.ToString() != "")
            {
                g_appico2 = sbi2.ToString();
            }
            else
            {
                g_appico2 = null;
            }

            // 奇怪问题：如果是第一次安装，用借口删除掉隐藏的窗口会出现奇怪的问题！
            // 如果接受不删除会报窗体异常。

            m_hidewin = new SurpenHide();
            // Show creates the window's native handle and Hide takes it off screen at once; the
            // instance stays alive in m_hidewin.
            m_hidewin.Show();
            m_hidewin.Hide();

            // 第一次启动时打开用户引导（frist 已在上面写好，以后不再打开）
            if (g_fristapp == 1)
            {
                new Guide().Show();
            }
        }
    }
}
