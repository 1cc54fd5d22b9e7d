/*
 * Shows one row per configured application: its icon, its name and a pair of on/off buttons, of
 * which one is visible. Switching a row writes its state and time to the profile under appuse{id}
 * and apptime{id}, updates the shared WindowSetting.myldata entry, and sets or clears the icon
 * slot appic1 or appic2. When a row is switched on, isneedshuaxin first checks how many entries
 * are already on. If more than one is, it switches off the one whose time string sorts lowest.
 * Both click handlers then refresh the settings window and, when present, the pen window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using CaptureScreenDemo.Controls;

namespace CaptureScreenDemo
{
   /// <summary>
   /// WindowApp.xaml 的交互逻辑
   /// </summary>
   public partial class WindowApp
   {
      /// <summary>
      /// Settings record this row was built from; its id is the 1-based key used in profile names.
      /// </summary>
      public mysettingdata m_md;
      public WindowApp(mysettingdata md)
      {
         InitializeComponent();
         Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
         ChouseBorW();
         Image1.Source = NoteAPI.API_GetIcon(md.path);
         TextBlock1.Text = (md.name);
         showWitchButton(md.isuse);
         m_md = md;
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
         // Same selection as WindowAddApp.ChouseBorW; LangUtils.Instance is shared, so every row
         // and window that runs this sets the same index.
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
         TextBlock1.Foreground = System.Windows.Media.Brushes.Black;
         ImageButton104.Foreground = System.Windows.Media.Brushes.White;
         SolidColorBrush bgBrush =
   new SolidColorBrush(Color.FromArgb(255, 123, 123, 123));
         ImageButton105.Foreground = bgBrush;
      }
      private void changeWhite()
      {
         TextBlock1.Foreground = System.Windows.Media.Brushes.Black; //textblock字体
         ImageButton104.Foreground = System.Windows.Media.Brushes.White; 
         ImageButton105.Foreground = System.Windows.Media.Brushes.Black;
      }

      private void changeBlack()
      {
         TextBlock1.Foreground = System.Windows.Media.Brushes.White;
         ImageButton104.Foreground = System.Windows.Media.Brushes.Black;
         ImageButton105.Foreground = System.Windows.Media.Brushes.White;
      }

      /// <summary>
      /// "0" shows ImageButton104, the switch-on button; any other value, including null, shows
      /// ImageButton105. Both are collapsed first, so exactly one is visible.
      /// </summary>
      public void showWitchButton(string mode)
      {
         ImageButton104.Visibility = System.Windows.Visibility.Collapsed;
         ImageButton105.Visibility = System.Windows.Visibility.Collapsed;
         if (mode == "0")
         {
            ImageButton104.Visibility = System.Windows.Visibility.Visible;
         }
         else
         {
            ImageButton105.Visibility = System.Windows.Visibility.Visible;
         }
      }

      /// <summary>
      /// 设置窗口加载后的位置与大小
      /// </summary>
      /// <param name="sender"></param>
      /// <param name="e"></param>
      private void WindowApp_OnLoaded(object sender, RoutedEventArgs e)
      {
         var translateFactor = NoteAPI.returnScreenXSN();
         // Uses the rendered size, so the factor applies to whatever size layout produced.
         this.Width = this.ActualWidth * translateFactor;
         this.Height = this.ActualHeight * translateFactor;
      }

      /// <summary>
      /// Called by WindowAddApp's Loaded handler for rows from index 5 on; each call multiplies
      /// font sizes again.
      /// </summary>
      public void SetNewPosition()
      {
         double m_translateFactor = NoteAPI.returnScreenXSN();
            NoteAPI.setCanvasNewWay(Image1, 1);
            NoteAPI.setCanvasNewWay(TextBlock1, 1);
            TextBlock1.FontSize = TextBlock1.FontSize * m_translateFactor;
            NoteAPI.setCanvasNewWay(ImageButton104, 1);
            ImageButton104.FontSize = ImageButton104.FontSize * m_translateFactor;
            NoteAPI.setCanvasNewWay(ImageButton105, 1);
            ImageButton105.FontSize = ImageButton105.FontSize * m_translateFactor;
      }

      private void ImageButton_OnClick(object sender, RoutedEventArgs e)
      {

      }

      public string isneedshuaxin()
      {
         int appnum = WindowSetting.g_appnum;
         int isusenum = 0;
         string id = null;  //记录id
         string maxtime = null; //记录时间
         string picpath1 = null;
         string picpath2 = null;

         for (int i = 0; i < appnum; i++)    //第一步，找出大家都正在用的软件
         {
            mysettingdata msd = WindowSetting.myldata[i];
            if (msd.isuse == "1")
            {
               //统一计算id
               isusenum += 1;
               // The first in-use entry seeds maxtime, id and picpath1. A later entry replaces
               // maxtime and id only when string.Compare puts its xgsj first, so maxtime ends up
               // holding the lowest-sorting time.
               if (maxtime == null)
               {
                  maxtime = msd.xgsj;
                  id = msd.id;
                  picpath1 = msd.path;
               }
               else
               {
                  // With two in-use entries A then B: if B's time sorts first, id and picpath2
                  // become B's; otherwise picpath2 takes A's path from picpath1 and id stays A's.
                  if (string.Compare(maxtime, msd.xgsj) > 0)
                  {
                     maxtime = msd.xgsj;
                     id = msd.id;
                     picpath2 = msd.path;
                  }
                  else
                  {
                     picpath2 = picpath1;
                  }

               }
            }

         }
         // Only when two or more are on is the selected entry switched off, in its row, the
         // profile and myldata; with fewer, picpath2 stays null and null is returned.
         if (isusenum > 1)
         {
            string mode = "0";
            int id2 = Convert.ToInt32(id) - 1;
            if (WindowSetting.m_app[id2] != null)
            {
               WindowSetting.m_app[id2].showWitchButton(mode);
            }
            NoteAPI.API_WritePrivateProfileString("main",
              string.Format("appuse{0}", id),
              mode);
            NoteAPI.API_WritePrivateProfileString("main",
           string.Format("apptime{0}", id),
           NoteAPI.Getfiletime());

            WindowSetting.myldata[id2].isuse = mode;
            WindowSetting.myldata[id2].xgsj = NoteAPI.Getfiletime();
         }

         return picpath2;
      }
     
      public void showclick(string mode,string id)
      {
          int id2 = Convert.ToInt32(id) - 1;

         if (mode == "1")
         {
            // Runs before this row is marked "1", so it counts only the entries already on.
            string isn = isneedshuaxin();
            // If nothing was switched off, slot 1 is used when App.g_appico1 is null, otherwise
            // slot 2. If an entry was switched off, this row's path overwrites the slot holding
            // that returned path; failing a match it goes to slot 1 if null, else slot 2.
            if (isn == null)
            {
               if (App.g_appico1 == null)
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 1),
                  m_md.path);
               }
               else
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 2),
                  m_md.path);
               }

            }
            else
            {
               if (App.g_appico1 == isn)
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 1),
                  m_md.path);
               }
               else if (App.g_appico2 == isn)
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 2),
                  m_md.path);
               }
               else if (App.g_appico1 == null)
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 1),
                  m_md.path);
               }
               else
               {
                  NoteAPI.API_WritePrivateProfileString("main",
                  string.Format("appic{0}", 2),
                  m_md.path);
               }
            }
         }
         else
         {
            // Switching off clears each slot holding this row's path; App.g_appico1 and g_appico2
            // are only read here, never changed.
            if (App.g_appico1 == m_md.path)
            {
               NoteAPI.API_WritePrivateProfileString("main",
                string.Format("appic{0}", 1),
               "");
            }
            if (App.g_appico2 == m_md.path)
            {
               NoteAPI.API_WritePrivateProfileString("main",
                string.Format("appic{0}", 2),
              "");
            }
         }

         // State is written under m_md.id while myldata is updated through the id argument; both
         // click handlers pass m_md.id, so the two agree.
         showWitchButton(mode);
         NoteAPI.API_WritePrivateProfileString("main",
             string.Format("appuse{0}", m_md.id),
             mode);
         NoteAPI.API_WritePrivateProfileString("main",
        string.Format("apptime{0}", m_md.id),
        NoteAPI.Getfiletime());

         WindowSetting.myldata[id2].isuse = mode;
         WindowSetting.myldata[id2].xgsj = NoteAPI.Getfiletime();
      }
      /// <summary>
      /// New_page.g_winsett is used without a null check, so the settings window must exist; the
      /// pen window g_surpenypen may be absent.
      /// </summary>
      private void ImageButton104_OnClick(object sender, RoutedEventArgs e)
      {
         //0,关。1，开
         showclick("1",m_md.id);
         New_page.g_winsett.Refreshsetting();  //刷新setting当前向日葵软件状态
         New_page.g_winsett.Refypan();        //刷新已添加面板
         if (New_page.g_surpenypen != null)
         {
            New_page.g_surpenypen.appgetico();
         }
      }

      private void ImageButton105_OnClick(object sender, RoutedEventArgs e)
      {
         showclick("0",m_md.id);
         New_page.g_winsett.Refreshsetting();  //刷新setting当前向日葵软件状态
         New_page.g_winsett.Refypan();        //刷新已添加面板
         if (New_page.g_surpenypen != null)
         {
            New_page.g_surpenypen.appgetico();
         }
      }

   }
}
