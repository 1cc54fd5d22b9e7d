/*
 * Toolbar shown over a MaskCanvas selection during a screen capture; its buttons switch the
 * selection between a rectangle and an ellipse, save the selected area, or cancel the capture. The
 * shape choice lives in the static g_ElliOrRect, which save reads to pick its path and then resets
 * to rectangle. The screenshot comes from MaskWindow.screenSnapshot and the selection from
 * MaskCanvas.selectrect. Saving and cancelling both dispose the snapshot and close the mask
 * window, and saving then opens a new Sketch with the result. The background image follows the
 * high-contrast setting through a SystemEvents subscription that is removed on unload.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace CaptureScreenDemo
{
    /// <summary>
    /// CaptureMenu.xaml 的交互逻辑
    /// </summary>
    public partial class CaptureMenu : UserControl
    {
        /// <summary>
        /// Set by DrawRect and DrawEllipse. save reads it once and resets it to 1 on both paths, so
        /// each capture starts as a rectangle.
        /// </summary>
        private static int g_ElliOrRect = 1; //矩形框为1，椭圆为2
        public static bool m_freeqx = false;
        /// <summary>
        /// Stays null when the control is built with the parameterless constructor. The shape
        /// buttons dereference it, so they need the constructor that takes a MaskCanvas.
        /// </summary>
        private MaskCanvas m_maskcav;
        private String[] mm_num = { "1", "2", "3", "4", "5", "6", "7", "8", "9", "10" }; //菜单选项

        public CaptureMenu()
        {
            this.InitializeComponent();
            try
            {
                // SystemEvents is static, so this subscription keeps the control reachable until
                // UserControl_Unloaded removes it. Any exception from subscribing is swallowed.
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            }
            catch
            {

            }
            // Called once at construction so the background matches the current theme before any
            // preference change arrives.
            ChouseBorW();
        }

        public CaptureMenu(MaskCanvas msk)
        {
            this.InitializeComponent();
            try
            {
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            }
            catch
            {

            }
            m_maskcav =msk;     
            ChouseBorW();
        }

        public void UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            ChouseBorW();
        }

        //判断当前系统主题
        public void ChouseBorW()
        {
            // High contrast with a pure black desktop colour picks index 1 and the black
            // background; pure white picks index 2 and the white one. Any other high-contrast
            // colour leaves both the language index and the background unchanged. Without high
            // contrast the index is 0 and the default background is used.
            bool kaiqi = System.Windows.Forms.SystemInformation.HighContrast;
            if (kaiqi)
            {
                Color colorma = System.Windows.SystemColors.DesktopColor;
                uint colorsr = colorma.R, colorsg = colorma.G, colorsb = colorma.B;
                if (colorsr == 0 && colorsg == 0 && colorsb == 0)
                {
                    LangUtils.Instance.LangIndex = 1;//黑色情况下
                    changeBlack();
                }
                else if (colorsr == 255 && colorsg == 255 && colorsb == 255)
                {
                    LangUtils.Instance.LangIndex = 2;//白色情况下，只有纯白情况下，才能是50%透明度的白色情况
                    changeWhite();
                }
            }
            else
            {
                LangUtils.Instance.LangIndex = 0;
                changeinit();
            }        
        }
        #region 标题控件的接口方法
        /// <summary>
        ///     画椭圆
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Ellipse_Click(object sender, MouseButtonEventArgs e)
        {
            DrawEllipse();
        }

        private void Ellipse_Click(object sender, RoutedEventArgs e)
        {
            DrawEllipse();
        }

        /// <summary>
        /// Hides the rectangle stroke and the indicator's border dots. It then fills the selection
        /// with the mask brush clipped to SlePathGeometry and shows the ellipse shape. DrawRect
        /// undoes each of these settings.
        /// </summary>
        private void DrawEllipse()
        {
            g_ElliOrRect = 2;
            m_maskcav.selectionBorder.Stroke = null;
            m_maskcav.indicator.BorderBrush = null;
            m_maskcav.indicator.quxiaoyuandian();
            m_maskcav.selectionBorder.Fill = Config.MaskWindowBackground;
            m_maskcav.selectionBorder.Clip = m_maskcav.SlePathGeometry;
            m_maskcav.selectElips.Visibility = Visibility.Visible;
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }
        #endregion


        /// <summary>
        /// 画矩形。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        #region 标题控件的接口方法

        private void Rect_Click(object sender, MouseButtonEventArgs e)
        {
            DrawRect();
        }

        private void Rect_Click(object sender, RoutedEventArgs e)
        {
            DrawRect();
        }

        private void DrawRect()
        {
            g_ElliOrRect = 1;
            m_maskcav.selectionBorder.Stroke = Config.SelectionBorderBrush;
            m_maskcav.indicator.BorderBrush = Config.SelectionBorderBrush;
            m_maskcav.indicator.xianshiyuandian();
            m_maskcav.selectionBorder.Fill = null;
            m_maskcav.selectionBorder.Clip = null;
            m_maskcav.selectElips.Visibility = Visibility.Hidden;
        }
        #endregion

        #region 标题控件的接口方法

        private void Save(object sender, MouseButtonEventArgs e)
        {
            save();
        }

        /// <summary>
        /// Only the routed-event version clears g_surpenypen before saving; the mouse-button
        /// version goes straight to save.
        /// </summary>
        private void Save(object sender, RoutedEventArgs e)
        {
            if (New_page.g_surpenypen != null)
            {
                New_page.g_surpenypen.doclear();
            }
            save();
        }

        private void save()
        {
            #region 复制功能
            //隐藏气泡功能
            if (New_page.g_qipao != null)
            {
                New_page.g_qipao.Hide();
                // Passes 100 to api_setTicks when the bubble is hidden; Cancel passes 10 instead.
                WACOMDLL.api_setTicks(100);
            }
            double screenWidth, screenHeight;
            screenWidth = SystemParameters.PrimaryScreenWidth;
            screenHeight = SystemParameters.PrimaryScreenHeight;
            double actualscreenWidth, actualscreenHeight;
            actualscreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            actualscreenHeight = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Height;
            double oldscreeb = 1;
            // The scale from WPF units to screen pixels is taken from the width only, and is used
            // only when both width and height differ. Example: 1440 units on a 2880-pixel-wide
            // screen gives 2, so a selection Left of 100 becomes pixel 200.
            if (screenWidth != actualscreenWidth && screenHeight != actualscreenHeight)
            {
                oldscreeb = actualscreenWidth / screenWidth;
            }

            double left, top, bom, right;
            top = MaskCanvas.selectrect.Top * oldscreeb;
            left = MaskCanvas.selectrect.Left * oldscreeb;
            bom = MaskCanvas.selectrect.Bottom * oldscreeb;
            right = MaskCanvas.selectrect.Right * oldscreeb;

            // g_draimg is static and reused across saves. It is rebuilt only when it is missing or
            // its pixel size no longer matches the snapshot, so it always covers the whole
            // screenshot.
            if (g_draimg == null)
            {
                g_draimg = new WriteableBitmap(MaskWindow.screenSnapshot.Width, MaskWindow.screenSnapshot.Height,
                    96, 96, PixelFormats.Bgra32, null);
            }
            else if (g_draimg.PixelWidth != MaskWindow.screenSnapshot.Width ||
                     g_draimg.PixelHeight != MaskWindow.screenSnapshot.Height)
            {
                g_draimg = null;
                g_draimg = new WriteableBitmap(MaskWindow.screenSnapshot.Width, MaskWindow.screenSnapshot.Height,
                    96, 96, PixelFormats.Bgra32, null);
            }
            //得到裁剪之后的图片，之前全屏截图的范围存放在 MaskWindow.snapshot 中。
            Rect drawingRect = new Rect(left, top, right - left, bom - top);

            // The rectangle crop is taken before either branch runs, but it is saved only on the
            // rectangle path.
            var selectImg = MaskWindow.CopyFromScreenSnapshot(drawingRect);

            // Both branches pass the full screenshot bytes and the pixel-space selection to
            // API_RectRoiInWnd, with mode 2 for an ellipse and 1 for a rectangle, then copy the
            // bytes into g_draimg. The stride is width × 4 because the bitmap is Bgra32; for
            // example, a width of 1920 gives 7680 bytes per row.
            if (g_ElliOrRect == 2)
            {
                g_ElliOrRect = 1;
                if (MaskWindow.screenSnapshot != null)
                {
                    byte[] screendate =
                        NoteAPI.api_bitmaptobytes(HelperMethods.ToBitmapSource(MaskWindow.screenSnapshot));
                    NoteAPI.API_RectRoiInWnd(screendate, screendate.Length, MaskWindow.screenSnapshot.Width,
                        MaskWindow.screenSnapshot.Height, (int) left,
                        (int) top, (int) drawingRect.Width, (int) drawingRect.Height, 2);
                    g_draimg.WritePixels(
                        new Int32Rect(0, 0, MaskWindow.screenSnapshot.Width, MaskWindow.screenSnapshot.Height),
                        screendate,
                        MaskWindow.screenSnapshot.Width*4, 0);

                    var bmp = MaskWindow.WpfBitmapSourceToBitmap(g_draimg);
                    // On the ellipse path the saved file is the whole processed buffer in
                    // g_draimg, not the rectangle crop.
                    MaskWindow.Save(bmp, 1);
                    bmp.Dispose();
                }
            }
            else
            {
                g_ElliOrRect = 1;
                if (MaskWindow.screenSnapshot != null)
                {
                    byte[] screendate =
                        NoteAPI.api_bitmaptobytes(HelperMethods.ToBitmapSource(MaskWindow.screenSnapshot));                   
                    NoteAPI.API_RectRoiInWnd(screendate, screendate.Length, MaskWindow.screenSnapshot.Width,
                        MaskWindow.screenSnapshot.Height, (int)left,
                        (int)top, (int)drawingRect.Width, (int)drawingRect.Height, 1);

                    g_draimg.WritePixels(
                        new Int32Rect(0, 0, MaskWindow.screenSnapshot.Width, MaskWindow.screenSnapshot.Height),
                        screendate,
                        MaskWindow.screenSnapshot.Width*4, 0);
                    var bmp = MaskWindow.WpfBitmapSourceToBitmap(selectImg);
                    //保存图片
                    MaskWindow.Save(bmp, 1);
                    bmp.Dispose();
                }
            }

            if (g_draimg != null)
            {
                // The clipboard receives g_draimg, the full-screen-sized buffer, on either path.
                Clipboard.SetImage(g_draimg);
            }

            #endregion
            // The snapshot is released only after all of its bytes have been read above; the mask
            // window is closed after that.
            if (MaskWindow.screenSnapshot != null)
            {
                MaskWindow.screenSnapshot.Dispose();
            }

            // m_alttabclos is set before Close so the closing mask window can read it. The static
            // reference is then cleared, so later checks against it see null.
            if (Windowm.screenCaputre.m_mask != null)
            {
                //强制隐藏窗体
                Windowm.screenCaputre.m_mask.m_alttabclos = true;
                Windowm.screenCaputre.m_mask.Close();
                Windowm.screenCaputre.m_mask = null;
            }
                        
            //如果存在工作界面，挂起工作界面
            if (New_page.g_skect != null)
            {
                New_page.g_skect.Close();
                New_page.g_skect = null;
            }                    
            
            MYAPI api1 = new MYAPI();
            api1.ReleaseWhiteBoard();

            New_page.g_skect = new Sketch();     
            // The new Sketch receives g_draimg, the same buffer that was put on the clipboard.
            New_page.g_skect.ShowSketch(0, 2, g_draimg, null);

            // Counter trace: 0 stores "0", shows the message and becomes 1; 1 stores "1", shows it
            // and becomes 2. From 2 on, the message is skipped, the stored value is pinned at 2
            // and the field ends at 3. CopyMessageWin therefore appears on at most the first two
            // saves counted from the starting value.
            if (FullCapturewin.g_juxingcopywin < 2)
            {
                NoteAPI.API_WritePrivateProfileString("main", "juxingCopyMessMun",
                    FullCapturewin.g_juxingcopywin.ToString());
                var copywin = new CopyMessageWin();
                copywin.Owner = New_page.g_skect;
                copywin.Show();
            }
            else
            {
                FullCapturewin.g_juxingcopywin = 2;
                NoteAPI.API_WritePrivateProfileString("main", "juxingCopyMessMun",
                    FullCapturewin.g_juxingcopywin.ToString());
            }
            FullCapturewin.g_juxingcopywin++;

            NoteAPI.FlushMemory();
         }
        #endregion

        #region 标题控件的接口方法

        private void cancel(object sender, MouseButtonEventArgs e)
        {
            Cancel();
        }

        private void cancel(object sender, RoutedEventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Unlike save, Cancel keeps any existing Sketch and closes Capturewin only while a mask
        /// window exists. It then clears the selection and brings g_surpenypen back with its close
        /// timer restarted.
        /// </summary>
        private void Cancel()
        {
            if (MaskWindow.screenSnapshot != null)
            {
                MaskWindow.screenSnapshot.Dispose();
            }
            if (Windowm.screenCaputre.m_mask != null)
            {
                //强制隐藏窗体
                Windowm.screenCaputre.m_mask.m_alttabclos = true;
                Windowm.screenCaputre.m_mask.Close();
                if (Capturewin.m_caputer != null)
                {
                    Capturewin.m_caputer.Close();
                    Capturewin.m_caputer = null;
                }
            }
            MaskCanvas.ClearSelection(1);
            if (New_page.g_surpenypen != null)
            {
                New_page.g_surpenypen.Show();
                New_page.g_surpenypen.Focus();
                New_page.g_surpenypen.m_timerClose.Start();
                New_page.g_surpenypen.m_changclick = false;
            }
            WACOMDLL.api_setTicks(10);

            NoteAPI.FlushMemory();
        }

        #endregion

        private void CaptureMenu_OnMouseEnter(object sender, MouseEventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        //新获取界面缩放获取
        public double getxsnew()
        {
            // The scale factor is the primary screen width in WPF units divided by 2880; for
            // example, 1440 gives 0.5 and 2880 gives 1.
            double prisWidh = SystemParameters.PrimaryScreenWidth;
            double g_actualscreenWidth = System.Windows.Forms.Screen.PrimaryScreen.Bounds.Width;
            return prisWidh / 2880.0;  
        }

        //新设置界面缩放
        public void setnewsize(FrameworkElement ui, FrameworkElement uiParent = null)
        {
            double tempset = getxsnew();
            // Without a parent, the element is scaled and pinned to this control's top-left, with
            // all leftover space given to the right and bottom margins. With a parent, the size
            // and the left and top margins are scaled, and right and bottom take the rest of the
            // parent's Width and Height. At 0.5, ActualWidth 200 becomes 100, Left 40 becomes 20,
            // and a parent Width of 300 leaves a right margin of 180.
            if (uiParent == null)
            {
                ui.Width = ui.ActualWidth*tempset;
                ui.Height = ui.ActualHeight*tempset;
                ui.Margin = new Thickness(0, 0, this.ActualWidth - ui.Width, this.ActualHeight - ui.Height);
            }
            else
            {
                var width = ui.ActualWidth;
                var height = ui.ActualHeight;
                ui.Width = width*tempset;
                ui.Height = height*tempset;
                var left = ui.Margin.Left*tempset;
                var top = ui.Margin.Top*tempset;
                var right = uiParent.Width - left - ui.Width;
                var bottom = uiParent.Height - top - ui.Height;
                ui.Margin = new Thickness(left, top, right, bottom);
            }
        }

        /// <summary>
        /// The three background setters differ only in the image folder: 0 for default, 1 for black
        /// and 2 for white, matching the LangIndex values set in ChouseBorW.
        /// </summary>
        private void changeinit()
        {
            ImageBrushback.ImageSource =
                new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_sc_tool.png",
                    UriKind.Absolute));
        }
        private void changeWhite()
        {
            ImageBrushback.ImageSource =
                new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_sc_tool.png",
                    UriKind.Absolute));
        }

        private void changeBlack()
        {
            ImageBrushback.ImageSource =
                new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_sc_tool.png",
                    UriKind.Absolute));
        }

        private void CaptureMenu_OnLoaded(object sender, RoutedEventArgs e)
        {
            // fame is resized first because the other four compute their right and bottom margins
            // from its newly set Width and Height.
            setnewsize(this.fame);
            setnewsize(this.rect, this.fame);
            setnewsize(this.ellis, this.fame);
            setnewsize(this.canle, this.fame);
            setnewsize(this.okname, this.fame);
        }
        /// <summary>
        /// Static, so the last export buffer outlives this control and is shared by every
        /// CaptureMenu.
        /// </summary>
        private static WriteableBitmap g_draimg = null;

        private void UserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler stops theme callbacks after the control leaves the tree. The
            // new delegate compares equal to the one added because it targets the same method on
            // this instance.
            Microsoft.Win32.SystemEvents.UserPreferenceChanged -= new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
        }
    }
}
