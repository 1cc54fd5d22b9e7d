/*
 * Runs one drawing-board page. It hosts a MyPenProject drawing surface inside wihteb1, a Sharelist
 * panel on the host Sketch window, and toolbars for pen type, pen size, pen colour, custom
 * colours, background, undo, save, export, copy and new page. Tool state starts from the static
 * PointDraw settings, which are copied into m_penmode, m_pencolor and mm_cursorsize when Onload
 * runs. After that, each toolbar handler updates these fields, redraws its markers and passes the
 * change on to m_project. State is shared through New_page statics (g_whit, g_skect,
 * g_newpagewindow, g_sharelist) and through this class's own statics, so handlers that go through
 * New_page.g_whit act on whichever board was constructed last. A new page slides in over the old
 * one, and story_Completed then closes and removes the old one.
 */
using PENAPIFUN;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Clipboard = System.Windows.Clipboard;
using Screen = System.Windows.Forms.Screen;

namespace CaptureScreenDemo
{
    /// <summary>
    /// WhiteBoard.xaml 的交互逻辑
    /// </summary>
    /// 
    public partial class WhiteBoard : UserControl
    {
        /// <summary>
        /// Note id of this board. It is 0 for a new board and is replaced by the index from a save
        /// when that index is positive. The copy handler uses it to fetch the saved image, so a
        /// board with id 0 copies nothing.
        /// </summary>
        public int m_id;
        /// <summary>
        /// Static copy of m_id, written at the end of every SaveData call whether or not the save
        /// returned a result.
        /// </summary>
        public static int s_id = 0;
        /// <summary>
        /// Host window passed to the constructor. Onload adds the share list to its RootLayout; the
        /// maximise and minimise handlers change its WindowStyle and WindowState.
        /// </summary>
        private Sketch m_sketch;
        /// <summary>
        /// Current drawing surface. The constructor creates it and the new-page handler replaces
        /// it. Most toolbar handlers call into it without a null check, so it has to be set before
        /// they run.
        /// </summary>
        public MyPenProject m_project;
        private DispatcherTimer timer;

        /// <summary>
        /// Active pen mode, using the same values as PointDraw.m_PenMode (PenModeXP, 2, 32, 3, 1,
        /// 5). The size buttons, ShowPenMin_Normal_Max and the stylus eraser logic branch on it.
        /// </summary>
        public int m_penmode;
        /// <summary>
        /// Current pen colour as a packed uint with alpha in the top byte and then red, green and
        /// blue. Every colour handler sets it, then passes it to SetPenColor and to
        /// ShowSelectPenColor.
        /// </summary>
        uint m_pencolor;
		/// <summary>
		/// Fixed palette slots 1 to 12. ShowSelectPenColor compares against them in order and the
		/// first equal slot wins, so when two slots hold the same value only the earlier one can be
		/// matched.
		/// </summary>
		uint m_selectPenColor1 = 0xFF000000;
		uint m_selectPenColor2 = 0xFFFFFFFF;
        uint m_selectPenColor3 = 0xFFA5A1A4;
        uint m_selectPenColor4 = 0xFFF93305;
        uint m_selectPenColor5 = 0xFFFFFB00;
        uint m_selectPenColor6 = 0xFF12B8FD;
        uint m_selectPenColor7 = 0xFF4DF976;
        uint m_selectPenColor8 = 0xFF006FEC;
        uint m_selectPenColor9 = 0xFF7132E6;
        uint m_selectPenColor10 = 0xFFAD32E6;
        uint m_selectPenColor11 = 0xFFFF8AD8;
		uint m_selectPenColor12 = 0xFF000000;

        /// <summary>
        /// Custom colour slots 13 to 15, shown on BottomButton13 to 15. They stay 0 until
        /// setzdycolor loads them from color.ini or settyse writes them.
        /// </summary>
        uint m_selectPenColor13;
        uint m_selectPenColor14;
        uint m_selectPenColor15;
        /// <summary>
        /// Count of custom colours. It rises by one for each slot loaded in setzdycolor and for
        /// each colour confirmed in the colour dialog. A value above 3 makes settyse overwrite the
        /// highlighted custom slot instead of filling the next one.
        /// </summary>
        int m_zdyNum = 0;
        /// <summary>
        /// Share list panel placed on the sketch RootLayout. Each Onload call rebuilds or reuses
        /// it; the maximise and restore handlers hide and show it.
        /// </summary>
        public Sharelist m_shar;
        /// <summary>
        /// Timer built by timesave. Its tick handler is savetimeisdown, which switches on isinew.
        /// </summary>
        private DispatcherTimer m_savetime;
        /// <summary>
        /// Number of boards that savetimeisdown has created; it is written to the console after
        /// each one.
        /// </summary>
        private int munt = 0;
        /// <summary>
        /// Rotating index over custom slots used by settyse: 1 writes slot 13, 2 writes 14, 3
        /// writes 15 and then goes back to 0. setzdycolor resets it to the number of slots loaded.
        /// </summary>
        public int clikcount = 0;
        /// <summary>
        /// Set to true by the close button just before the sketch window is closed.
        /// </summary>
        public bool m_skethclosebutton = false;
        /// <summary>
        /// Pen mode saved when the stylus eraser button goes down, so it can be restored when the
        /// button comes up.
        /// </summary>
        public int m_oldpenmode;
        /// <summary>
        /// Static flag set when the user leaves this board for the list page.
        /// </summary>
        public static bool isclose = false;
        /// <summary>
        /// Static count of old boards still inside wihteb1 that wait for the slide animation to
        /// finish. story_Completed removes that many children from the front and brings the count
        /// back to 0.
        /// </summary>
        private static int g_oldpagecount = 0;
        /// <summary>
        /// Cursor size (1 to 3) given to NoteAPI.SetCursor by mouse_leave while the eraser is
        /// active. Onload sets it from PointDraw, and the size buttons set it only when the eraser
        /// mode is active.
        /// </summary>
        int mm_cursorsize = 2;
        /// <summary>
        /// State for savetimeisdown: 1 adds one picture and moves to 0, and 0 creates a new board
        /// on every tick. The starting value 2 matches neither branch, so a tick does nothing until
        /// this changes.
        /// </summary>
        private int isinew = 2;
        /// <summary>
        /// Hides the picture-insert items, the three background choices with their markers, and
        /// Top_godwz.
        /// </summary>
        public void capture_ButtonstaticHide() {
                        Top_intpic.Visibility = Visibility.Hidden;
            Top_intpic1.Visibility = Visibility.Hidden;
            Top_Whi.Visibility = Visibility.Hidden;
            Top_Whib.Visibility = Visibility.Hidden;
            Top_Whibs.Visibility = Visibility.Hidden;
            Top_bak.Visibility = Visibility.Hidden;
            Top_bakb.Visibility = Visibility.Hidden;
            Top_bakbs.Visibility = Visibility.Hidden;
            Top_huis.Visibility = Visibility.Hidden;
            Top_huisb.Visibility = Visibility.Hidden;
            Top_huisbs.Visibility = Visibility.Hidden;
			Top_godwz.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Shows those items again, but keeps the three selection markers (Top_Whibs, Top_bakbs,
        /// Top_huisbs) hidden, so no background looks selected until a background button sets one.
        /// </summary>
        public void capture_Buttonstaticvible()
        {
            Top_intpic.Visibility = Visibility.Visible;
            Top_intpic1.Visibility = Visibility.Visible;
            Top_Whi.Visibility = Visibility.Visible;
            Top_Whib.Visibility = Visibility.Visible;
            Top_Whibs.Visibility = Visibility.Hidden;
            Top_bak.Visibility = Visibility.Visible;
            Top_bakb.Visibility = Visibility.Visible;
            Top_bakbs.Visibility = Visibility.Hidden;
            Top_huis.Visibility = Visibility.Visible;
            Top_huisb.Visibility = Visibility.Visible;
            Top_huisbs.Visibility = Visibility.Hidden;
			Top_godwz.Visibility = Visibility.Visible;
		}

		/// <summary>
		/// Theme used when high contrast is off: dark toolbar labels, and images for the size
		/// panels and tips taken from the Images/0 folder. ChouseBorW calls it with LangIndex 0,
		/// matching the folder number.
		/// </summary>
		private void changeinit() {
			Top_newWz.Foreground = Brushes.Black;
			Top_saveWz.Foreground = Brushes.Black;
			Top_copyWz.Foreground = Brushes.Black;
			Top_cxWz.Foreground = Brushes.Black;
			Top_intpicWZ.Foreground = Brushes.Black;
			Top_godwz.Foreground = Brushes.Black;
			Buttonclear.Foreground = Brushes.Black;
			SolidColorBrush solid = new SolidColorBrush(Color.FromArgb(0xFF, 0x55, 0x55, 0x55));
			toplsptext.Foreground = solid;
			Brush20.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Brush21.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Brush22.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Brush23.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Brush24.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Brush25.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));

            Tipimage1.ImageSource= new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Tipimage2.ImageSource= new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Tipimage3.ImageSource= new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Tipimage4.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
            Tipimage5.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/0/bg_size.png"));
        }
		/// <summary>
		/// High-contrast theme chosen when the desktop colour is 255,255,255. Images come from
		/// folder 2 (LangIndex 2), the toplsptext caption turns white and the toolbar labels stay
		/// black.
		/// </summary>
		private void changeWhite() {
			toplsptext.Foreground = Brushes.White;
			Top_newWz.Foreground = Brushes.Black;
			Top_saveWz.Foreground = Brushes.Black;
			Top_copyWz.Foreground = Brushes.Black;
			Top_cxWz.Foreground = Brushes.Black;
			Top_intpicWZ.Foreground = Brushes.Black;
			Top_godwz.Foreground = Brushes.Black;
			Buttonclear.Foreground = Brushes.Black;
            Brush20.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Brush21.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Brush22.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Brush23.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Brush24.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Brush25.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));

            Tipimage1.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Tipimage2.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Tipimage3.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Tipimage4.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
            Tipimage5.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/2/bg_size.png"));
        }
		/// <summary>
		/// High-contrast theme chosen when the desktop colour is 0,0,0. Images come from folder 1
		/// (LangIndex 1), the toolbar labels turn white and the caption turns black. Buttonclear
		/// stays black in all three themes.
		/// </summary>
		private void changeBlack() {
			toplsptext.Foreground = Brushes.Black;
			Top_newWz.Foreground = Brushes.White;
			Top_saveWz.Foreground = Brushes.White;
			Top_copyWz.Foreground = Brushes.White;
			Top_cxWz.Foreground = Brushes.White;
			Top_intpicWZ.Foreground = Brushes.White;
			Top_godwz.Foreground = Brushes.White;
			Buttonclear.Foreground = Brushes.Black;
            Brush20.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Brush21.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Brush22.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Brush23.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Brush24.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Brush25.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));

            Tipimage1.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Tipimage2.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Tipimage3.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Tipimage4.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
            Tipimage5.ImageSource = new BitmapImage(new Uri(" pack://application:,,,/SuperPencil;component/Images/1/bg_size.png"));
        }

        /// <summary>
        /// Rebuilds the share list and resets the tool bar from the PointDraw settings. The
        /// new-page handler calls it directly after swapping m_project, passing its own sender and
        /// args.
        /// </summary>
        private void Onload(object sender, RoutedEventArgs e)
        {
            Windowm.is_fullclick = false;
            // If this board already has a share list, it is taken off the RootLayout and the
            // shared New_page.g_sharelist is cleared. The branch below then always builds a fresh
            // panel instead of adding a second one on top.
            if (m_shar != null) {
                m_sketch.RootLayout.Children.Remove(m_shar);

                New_page.g_sharelist = null;
                m_shar = null;
			}
            // On a first load (m_shar still null), a list that New_page already holds is reused
            // and given this board's id and height. Otherwise a new Sharelist is created for this
            // id.
            if(New_page.g_sharelist==null)
			{
                m_shar = new Sharelist(m_id, ActualHeight);
            }
            else {
                m_shar = New_page.g_sharelist;
                m_shar.Get_Id_height(m_id, ActualHeight);
            }
            // Thickness is left, top, right, bottom, so the panel sits 150 below the top and 30 in
            // from the right edge.
            m_shar.Margin = new Thickness(0, 150, 30, 0);
            m_sketch.RootLayout.Children.Add(m_shar);
            // Gives the project a back reference to this board.
            m_project.whi = this;
            
			// Picks the cursor size for the current mode from the PointDraw size of that mode; for
			// example, mode 32 takes m_PenSize2. Mode 4, and any value not listed, leaves
			// mm_cursorsize unchanged.
			switch (PointDraw.m_PenMode)
			{
				case PointDraw.PenModeXP:
                    mm_cursorsize = PointDraw.m_PenSize0;
					break;
				case 2:
                    mm_cursorsize = PointDraw.m_PenSize1;
                    break;
				case 32:
                    mm_cursorsize = PointDraw.m_PenSize2;
                    break;
				case 3:
                    mm_cursorsize = PointDraw.m_PenSize3;
                    break;
				case 1:
                    mm_cursorsize = PointDraw.m_PenSize4;
                    break;
                case 5:
                    mm_cursorsize = PointDraw.m_PenSize5;
                    break;
				case 4:
                    break;
			}
			// Starts this board with the last pen mode and colour held in PointDraw.
			m_penmode = PointDraw.m_PenMode;
            m_pencolor = PointDraw.m_PenColor;

            // init must run first: it hides the custom colour buttons and shows the three add
            // images. ShowPenSize then opens the panel for the current mode, and setzdycolor
            // reveals the loaded custom slots. Calling setzdycolor before init would hide them
            // again.
            init();
            ShowPenSize(m_penmode);
            Cursor = null;

            // g_whit is the board registered by the last constructor, so its two undo-menu buttons
            // are disabled on every load.
            if (New_page.g_whit != null)
            {
                New_page.g_whit.Top_cx.IsEnabled = false;
                New_page.g_whit.Top_cx1.IsEnabled = false;

            }

            // The highlight is drawn last so that it can match the custom slots just loaded.
            setzdycolor();
            ShowSelectPenColor(m_pencolor);

        }
        /// <summary>
        /// Static tool state shared by all boards: 1 for a drawing pen, 2 for the eraser.
        /// mouse_leave reads it to choose the cursor.
        /// </summary>
        private static int m_mode = 1;
        /// <summary>
        /// Set to true after a picture is inserted, and back to false at the start of each SaveData
        /// call.
        /// </summary>
        public static bool isnow = false;
        /// <summary>
        /// Loads up to three custom colours from the NoteWrite section of color.ini under
        /// App.g_gcpath, using keys colormun1 to colormun3 for slots 13 to 15. The values are
        /// decimal strings of the packed uint, as settyse writes them.
        /// </summary>
        public void setzdycolor() { 

            String color1 = NoteAPI.API_ReadIniData("NoteWrite", "colormun1", "", App.g_gcpath + "color.ini");
            // An absent key reads back as an empty string, and that slot keeps its "add" image
            // (bt3/bt2/bt1). Each loaded slot adds to both m_zdyNum and clikcount, counted afresh
            // on each load, so later picks continue after the loaded ones. A non-numeric value
            // makes UInt32.Parse throw.
            m_zdyNum = 0;
            clikcount = 0;
            if (color1 != string.Empty)
            {

                m_zdyNum += 1;
                clikcount += 1;
                m_selectPenColor13 = UInt32.Parse(color1);
                BottomButton13.Visibility = Visibility.Visible;
                // Splits the packed value into bytes. For example, 4294901760 is 0xFFFF0000,
                // giving red 255, green 0 and blue 0. The brush always uses alpha 0xFF, whatever
                // the stored top byte is.
                UInt32 rgba1 = UInt32.Parse(color1);
                byte c1a = (byte)(rgba1 >> 24);
                byte c1r = (byte)(rgba1 >> 16 & 0xff);
                byte c1g = (byte)(rgba1 >> 8 & 0xff);
                byte c1b = (byte)(rgba1 & 0xff);
                BottomButton13.Background = new SolidColorBrush(Color.FromArgb(0xFF, c1r, c1g, c1b));
                bt3.Visibility = Visibility.Hidden;

            }

            String color2 = NoteAPI.API_ReadIniData("NoteWrite", "colormun2", "", App.g_gcpath + "color.ini");
            if (color2 != string.Empty)
            {
                m_zdyNum += 1;
                clikcount += 1;
                m_selectPenColor14 = UInt32.Parse(color2);
                UInt32 rgba1 = UInt32.Parse(color2);
                byte c1a = (byte)(rgba1 >> 24);
                byte c1r = (byte)(rgba1 >> 16 & 0xff);
                byte c1g = (byte)(rgba1 >> 8 & 0xff);
                byte c1b = (byte)(rgba1 & 0xff);
                BottomButton14.Background = new SolidColorBrush(Color.FromArgb(0xFF, c1r, c1g, c1b));
                BottomButton14.Visibility = Visibility.Visible;
                bt2.Visibility = Visibility.Hidden;
            }

            String color3 = NoteAPI.API_ReadIniData("NoteWrite", "colormun3", "", App.g_gcpath + "color.ini");
            if (color3 != string.Empty)
            {
                m_zdyNum += 1;
                clikcount += 1;
                m_selectPenColor15 = UInt32.Parse(color3);
                UInt32 rgba1 = UInt32.Parse(color3);
                byte c1a = (byte)(rgba1 >> 24);
                byte c1r = (byte)(rgba1 >> 16 & 0xff);
                byte c1g = (byte)(rgba1 >> 8 & 0xff);
                byte c1b = (byte)(rgba1 & 0xff);
                BottomButton15.Background = new SolidColorBrush(Color.FromArgb(0xFF, c1r, c1g, c1b));
                BottomButton15.Visibility = Visibility.Visible;
                bt1.Visibility = Visibility.Hidden;
            }

            // With all three slots loaded, the rotation starts again at 0, so the next new colour
            // overwrites slot 13. With one or two loaded, the next colour goes into the first free
            // slot.
            if (clikcount == 3)
            {
                clikcount = 0;
            }

        }

        /// <summary>
        /// Saves through MyPenProject.SaveData, forwarding showdlg and ispingsave. A non-null
        /// result counts as success: a positive index from the save becomes the board's id, and any
        /// open New_page window is closed. After a failed save the window stays open and m_id keeps
        /// its old value.
        /// </summary>
        public void SaveData(bool showdlg, bool ispingsave = false)
        {
            isnow = false;
            int index = 0;
            if (m_project.SaveData(showdlg, ref index, ispingsave)!=null)
            {
                if (index > 0)
                {
                    m_id = index;
                }
                if (New_page.g_newpagewindow != null)
                {
                    New_page.g_newpagewindow.Close();
                    New_page.g_newpagewindow = null;
                }
            }
            // Runs whether or not the save succeeded, so s_id always mirrors m_id after this call.
            s_id = m_id;
            
        }
        /// <summary>
        /// Stores the id and host before building the controls, follows system preference changes
        /// so the theme tracks high-contrast mode, and registers itself as New_page.g_whit.
        /// m_project is always null on a fresh instance, so a new project is built from the id,
        /// mode and bitmap and added to wihteb1.
        /// </summary>
        public WhiteBoard(Sketch p, int _setid, int mode, BitmapSource bs,string path)
        {
           m_id = _setid;
            m_sketch = p;
            InitializeComponent();
            try {
                // Any exception from subscribing to the system event is swallowed, so the board
                // still opens but will not react to theme changes.
                Microsoft.Win32.SystemEvents.UserPreferenceChanged += new Microsoft.Win32.UserPreferenceChangedEventHandler(UserPreferenceChanged);
            }catch{
            }
			ChouseBorW();
            New_page.g_whit = this;
            if (m_project == null)
            {
                m_project = new MyPenProject(m_id, mode, 0, 0, bs);
                wihteb1.Children.Add(m_project);
            }

        }
		/// <summary>
		/// Runs on every user-preference change, not only on contrast changes, and reapplies the
		/// theme each time.
		/// </summary>
		public void UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e) {
			ChouseBorW();
		}
		/// <summary>
		/// Chooses a theme from the high-contrast setting and the desktop colour. High contrast
		/// with exactly 0,0,0 gives LangIndex 1 and the black theme; exactly 255,255,255 gives
		/// LangIndex 2 and the white theme; any other colour changes nothing. With high contrast
		/// off, it sets LangIndex 0 and the normal theme.
		/// </summary>
		public void ChouseBorW() {
			if (System.Windows.Forms.SystemInformation.HighContrast) {
				System.Windows.Media.Color c = System.Windows.SystemColors.DesktopColor;
				uint r = c.R;
				uint g = c.G;
				uint b = c.B;
				if (r == 0 && g == 0 && b == 0) {
                    LangUtils.Instance.LangIndex = 1;
                    changeBlack();
				} else if (r == 255 && g == 255 && b == 255) {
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
        /// Closes the project held in wihteb1.Children[0], which is the oldest board while a new
        /// one is sliding in. With no children, the index throws.
        /// </summary>
        public void CloseProject()
        {
            MyPenProject mypenproject = wihteb1.Children[0] as MyPenProject;
            if (mypenproject != null)
            {
                mypenproject.CloseProject();
            }
        }
        /// <summary>
        /// Runs when the slide-in ends. It closes and removes the child at index 0 once per pending
        /// old board, so the newest board ends up as the only remaining child. For example, after
        /// one new page the count is 1, the old board is removed, and the count returns to 0.
        /// </summary>
        private void story_Completed(object sender, EventArgs e)
        {
            while (g_oldpagecount > 0)
            {
                CloseProject();
                wihteb1.Children.RemoveAt(0);
                g_oldpagecount -= 1;
            }
            // The new project was disabled while it slid in; it is enabled only here, after the
            // old board is gone.
            New_page.g_whit.m_project.IsEnabled = true;

        }
        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Goes back to the list page. The event is tracked only when g_UserMun is 1. The board is
        /// saved without a dialog before the sketch window is closed, so the project still exists
        /// during the save. The globals for the board and the sketch are then cleared and a fresh
        /// New_page window is shown.
        /// </summary>
        private void ClickButton_top_1showlist(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "library";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);

            }
            isclose = true;
            New_page.iswborhb = false;
            
            SaveData(false);
           if (New_page.g_newpagewindow != null)
            {
                New_page.g_newpagewindow.Close();
                New_page.g_newpagewindow = null;

            }
            // g_skect is closed with no null check, so this handler relies on the sketch window
            // still being registered.
            New_page.g_skect.Close();
            New_page.g_skect = null;
           
            New_page.g_whit = null;
            New_page.g_newpagewindow = new New_page();
            New_page.g_newpagewindow.Show();
            NoteAPI.FlushMemory();
        }
        /// <summary>
        /// Only sets up a one-second DispatcherTimer and attaches savetimeisdown to it. The ticks
        /// start once Start is called on m_savetime.
        /// </summary>
        public void timesave()
        {
            m_savetime = new DispatcherTimer();
            m_savetime.Interval = TimeSpan.FromMilliseconds(1000);
            m_savetime.Tick += new EventHandler(savetimeisdown);
            
         }
		/// <summary>
		/// Two-step tick. In state 1 it adds a picture path to the current project and moves to
		/// state 0; in state 0 every tick runs the new-page handler with null arguments and counts
		/// the result in munt.
		/// </summary>
		private void savetimeisdown(object sender, EventArgs e) {
            if (isinew==1)
            {
                String imageS = " C:\\Users\\DemoUser\\Pictures\\Camera Roll\\38dbb6fd5266d016091d702c952bd40735fa35a9.jpG";
                if (m_project != null ) {
                    m_project.AddFileTCPath(imageS);
                }
                isinew = 0;
            }else if (isinew==0)
            {
                ClickButton_top_2NewWhite(null, null);
                munt++;
                Console.WriteLine(munt);
            }
		}

		/// <summary>
		/// Saves the current board with a dialog, then slides a fresh board in from the right over
		/// 500 ms. The old board stays in wihteb1 until story_Completed removes it. Onload then
		/// resets the share list and tools, and memory is collected and flushed.
		/// </summary>
		private void ClickButton_top_2NewWhite(object sender, RoutedEventArgs e)
        {

            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "new";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            SaveData(true);

            // Reads through New_page.g_whit, which is this board when it was the last one
            // constructed. The outgoing project is disabled so it takes no input during the slide.
            MyPenProject m_proj = New_page.g_whit.m_project;
            if (m_proj != null)
            {
                m_proj.IsEnabled = false;
            }

            New_page.g_whit.m_project = null;
            // New project with id 0 and mode 1. It starts shifted right by one primary-screen
            // width, so it is off screen until the animation moves it.
            New_page.g_whit.m_project = new MyPenProject(0, 1, 0, 0, null) {
                RenderTransform = new TranslateTransform(SystemParameters.PrimaryScreenWidth, 0)
                
            };

            // Stays disabled until story_Completed enables it after the old board is removed.
            New_page.g_whit.m_project.IsEnabled = false;

            // Reset so that the copy handler's m_id > 0 test fails until this new board is saved
            // and given an index.
            m_id = 0;
            New_page.g_whit.wihteb1.Children.Add(m_project);
            // Marks one more old board for story_Completed to close and remove.
            g_oldpagecount++;

            Storyboard storyboard = new Storyboard();
            // Animates X from the screen width down to 0; on a 1920-wide screen it starts at 1920
            // and ends at 0 after half a second.
            DoubleAnimation doubleAnimation = new DoubleAnimation(SystemParameters.PrimaryScreenWidth, 0, new Duration(new TimeSpan(0, 0, 0, 0, 500)));
            storyboard.Children.Add(doubleAnimation);
            storyboard.Completed += story_Completed;
            // Sets the storyboard's attached Target to the new project and the property path to
            // its TranslateTransform X, so Begin can run without a containing element.
            storyboard.SetValue(Storyboard.TargetProperty, m_project);
            storyboard.SetValue(Storyboard.TargetPropertyProperty, new PropertyPath("(UIElement.RenderTransform).(TranslateTransform.X)"));
            storyboard.Begin();
            Onload(sender,e);
            GC.Collect();
            NoteAPI.FlushMemory();
        }
        /// <summary>
        /// Tracks the export event when g_UserMun is 1, then asks the project to export through
        /// Savedesk.
        /// </summary>
        private void ClickButton_top_3SaveWhite(object sender, RoutedEventArgs e)
        {

            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "Export";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_project.Savedesk();
		}
        private void save_list(object sender, MouseButtonEventArgs e)
        {
        }


        /// <summary>
        /// Saves without showing a dialog.
        /// </summary>
        private void ClickButton__2SaveWhite(object sender, RoutedEventArgs e)
        {

            SaveData(false);
        }
        private void ClickButton_top_4ExportWhite(object sender, RoutedEventArgs e)
        {
            m_project.Savedesk();
        }

        /// <summary>
        /// Clears the static MyPenProject.m_isnone flag before asking the project to add a file,
        /// and marks isnow so that the next SaveData call resets it.
        /// </summary>
        private void ClickButton_top_6InsertPicture(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "picture";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }
            MyPenProject.m_isnone = false;
            if (m_project != null)
            {
                m_project.AddFileTC();
            }
            isnow = true;
            showselect(true);

        }
        /// <summary>
        /// The white-background marker is shown and the other two hidden before the project is
        /// checked, so the marker moves even when nothing else changes.
        /// </summary>
        private void ClickButton_top_8ChangeBKWhite(object sender, RoutedEventArgs e)
        {
            Top_Whibs.Visibility = Visibility.Visible;
            Top_bakbs.Visibility = Visibility.Hidden;
            Top_huisbs.Visibility = Visibility.Hidden;
            
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "bg_white";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            if (m_project != null)
            {
                // The background changes only when the project's m_mode is not 2. m_ischangbk is
                // set to 1 and the project's m_mode becomes 1 for this choice.
                if (m_project.m_mode != 2)
                {
                    m_project.m_ischangbk = 1;
                    m_project.Back.Background =  Brushes.White;
                    m_project.m_mode = 1;
                }
            }
        }
        /// <summary>
        /// Same pattern as the white choice, but with the ARGB FF413F40 brush and project mode 3.
        /// </summary>
        private void ClickButton_top_8ChangeBKBlack(object sender, RoutedEventArgs e)
        {
            Top_Whibs.Visibility = Visibility.Hidden;
            Top_bakbs.Visibility = Visibility.Visible;
            Top_huisbs.Visibility = Visibility.Hidden;
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "bg_black";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }
            if (m_project != null)
            {
                if (m_project.m_mode != 2)
                {

                    m_project.Back.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x41, 0x3F, 0x40));
                    m_project.m_mode = 3;
                    m_project.m_ischangbk = 1;
                }
            }
        }
        /// <summary>
        /// Same pattern, with the ARGB FFD1E1DE brush and project mode 4.
        /// </summary>
        private void ClickButton_top_8ChangeBKGreen(object sender, RoutedEventArgs e)
        {
            Top_Whibs.Visibility = Visibility.Hidden;
            Top_bakbs.Visibility = Visibility.Hidden;
            Top_huisbs.Visibility = Visibility.Visible;
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "bg_green";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }
            if (m_project != null)
            {
                if (m_project.m_mode != 2)
                {
                    m_project.Back.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xD1, 0xE1, 0xDE));
                    m_project.m_mode = 4;
                    m_project.m_ischangbk = 1;
                }
            }
        }
        /// <summary>
        /// Closes the undo menu popup first, then undoes one step on the project.
        /// </summary>
        private void ClickButton_top_7GoBack(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "Undo";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            backmenu.IsOpen = false;
            m_project.UnDo();
        }

        /// <summary>
        /// Toggles the undo menu popup. Its placement and offsets (10 left, 70 down from centre)
        /// are reset on every click.
        /// </summary>
        private void Cx_list(object sender, MouseButtonEventArgs e)
        {
            backmenu.Placement = PlacementMode.Center;
            backmenu.HorizontalOffset = -10;
            backmenu.VerticalOffset = 70;
            if (backmenu.IsOpen)
            {
                backmenu.IsOpen = false;
            }
            else
            {
                backmenu.IsOpen = true;
            }
        }
        private void ClickButton_Backonetime(object sender, RoutedEventArgs e)
        {
            backmenu.IsOpen = false;
            m_project.UnDo();
        }
        /// <summary>
        /// Tracks the event when g_UserMun is 1, clears every stroke on the project, then closes
        /// the popup.
        /// </summary>
        private void ClickButton_Clearall(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "Clearall";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_project.ClearAll();
            backmenu.IsOpen = false;
        }
        /// <summary>
        /// m_whiorblk is set to true by WhiteBoard_OnLoaded. m_iseraser is true while the stylus
        /// eraser button is held; it is static, so it is shared across boards.
        /// </summary>
        public static bool m_whiorblk = false;
        public static bool m_iseraser = false;
        public void showselect(bool isselect)
        {
        }

        /// <summary>
        /// Copies the board as an image. It saves first without a dialog, which gives a new board
        /// its index. Only with a positive id does it ask NoteAPI for the image path in a
        /// 260-character buffer, load it and put it on the clipboard.
        /// </summary>
        private void ClickButton_top_5CpoyClie(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Tap_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "Copy";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            SaveData(false, true);
            if (m_id > 0)
            {
                StringBuilder str = new StringBuilder(260);
                NoteAPI.API_GetNoteImg(m_id, str);
                Clipboard.SetImage(NoteAPI.api_PathToImgControl(str.ToString(), 0, 0));
            }
           
            
        }
		private void SelectedButton_Click(object sender, RoutedEventArgs e) {
		}

		/// <summary>
		/// Hides all ten colour markers, then shows the marker of the first slot equal to selectid.
		/// With id 0, fixed slots 1 to 7 have markers, slots 8 to 12 match with no marker shown,
		/// and an unmatched colour falls back to marker 13. With id above 0, only custom slots 13
		/// to 15 are checked and an unmatched colour leaves every marker hidden.
		/// </summary>
		public void ShowSelectPenColor(uint selectid, int id = 0) {
            ColorSelctImage1.Visibility = Visibility.Hidden;
            ColorSelctImage2.Visibility = Visibility.Hidden;
            ColorSelctImage3.Visibility = Visibility.Hidden;
            ColorSelctImage4.Visibility = Visibility.Hidden;
            ColorSelctImage5.Visibility = Visibility.Hidden;
            ColorSelctImage6.Visibility = Visibility.Hidden;
            ColorSelctImage7.Visibility = Visibility.Hidden;
            ColorSelctImage13.Visibility = Visibility.Hidden;
            ColorSelctImage14.Visibility = Visibility.Hidden;
            ColorSelctImage15.Visibility = Visibility.Hidden;
            
            if (id == 0)
            {
                // For example, if slot 1 and custom slot 13 hold the same value, only marker 1
                // lights when called with id 0, while the custom button handlers pass id 1 and
                // light marker 13.
                if (selectid == m_selectPenColor1)
                {
                    ColorSelctImage1.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor2)
                {
                    ColorSelctImage2.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor3)
                {
                    ColorSelctImage3.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor4)
                {
                    ColorSelctImage4.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor5)
                {
                    ColorSelctImage5.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor6)
                {
                    ColorSelctImage6.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor7)
                {
                    ColorSelctImage7.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor8)
                {
                    return;
                }
                if (selectid == m_selectPenColor9)
                {
                    return;
                }
                if (selectid == m_selectPenColor10)
                {
                    return;
                }
                if (selectid == m_selectPenColor11)
                {
                    return;
                }
                if (selectid == m_selectPenColor12)
                {
                    return;
                }

                if (selectid == m_selectPenColor13)
                {
                    ColorSelctImage13.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor14)
                {
                    ColorSelctImage14.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor15)
                {
                    ColorSelctImage15.Visibility = Visibility.Visible;
                    return;
                }


                if (selectid == m_selectPenColor13)
                {
                    ColorSelctImage13.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor14)
                {
                    ColorSelctImage14.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor15)
                {
                    ColorSelctImage15.Visibility = Visibility.Visible;
                    return;
                }

                // Colours from the dialog that were not matched above still get a visible marker,
                // on slot 13.
                ColorSelctImage13.Visibility = Visibility.Visible;
                return;
            }
            else if (id > 0)
            {
                if (selectid == m_selectPenColor13)
                {
                    ColorSelctImage13.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor14)
                {
                    ColorSelctImage14.Visibility = Visibility.Visible;
                    return;
                }
                if (selectid == m_selectPenColor15)
                {
                    ColorSelctImage15.Visibility = Visibility.Visible;
                    return;
                }
            }
        }
        /// <summary>
        /// Every fixed colour button follows this order: set the colour, hand it to the project,
        /// then move the marker. Only buttons 1 to 7 send a tracking event.
        /// </summary>
        private void ClickButton_color_1heise(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "black";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }
            m_pencolor = m_selectPenColor1;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
		}
        private void ClickButton_color_2baise(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "white";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor2;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_3huise(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "gray";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor3;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_4hongse(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "red";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor4;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_5huangse(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "yellow";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor5;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_6tianlanse(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "blue";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor6;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_7lvse(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "green";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            m_pencolor = m_selectPenColor7;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        /// <summary>
        /// Slot 8 has no marker of its own, so after this click ShowSelectPenColor leaves every
        /// marker hidden.
        /// </summary>
        private void ClickButton_color_8lanse(object sender, RoutedEventArgs e)
        {
            m_pencolor = m_selectPenColor8;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_9zise(object sender, RoutedEventArgs e)
        {
            m_pencolor = m_selectPenColor9;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_10danzise(object sender, RoutedEventArgs e)
        {
            m_pencolor = m_selectPenColor10;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_11fense(object sender, RoutedEventArgs e)
        {
            m_pencolor = m_selectPenColor11;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

        private void ClickButton_color_12heise(object sender, RoutedEventArgs e)
        {
            m_pencolor = m_selectPenColor12;
            showselect(false);
            m_project.SetPenColor(m_pencolor);
            ShowSelectPenColor(m_pencolor);
        }

		/// <summary>
		/// Stores a dialog colour in a custom slot and writes it to color.ini as a decimal string.
		/// The packed value has alpha 0xFF; for example, r 0x12, g 0x34, b 0x56 gives 0xFF123456.
		/// Nothing is written when slot 13 already holds that exact value. The slot takes
		/// m_pencolor, which the callers set to the same packed value just before calling.
		/// </summary>
		public void settyse(byte r, byte g, byte b) {
            uint rr = r;
            uint gg = g;
            uint bb = b;

            uint ff = (rr << 16) + (gg << 8) + bb + 0xFF000000;
            if (m_selectPenColor13 != ff) 
            {

                // Once more than three custom colours exist, the slot whose marker is visible,
                // from the previous selection, is overwritten instead. If no custom marker is
                // visible, the code falls through to the rotating path below.
                if (m_zdyNum >3)
                {
                 
                      if (ColorSelctImage13.Visibility == Visibility.Visible)
                      {
                        BottomButton13.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                        m_selectPenColor13 = m_pencolor;
                        BottomButton13.Visibility = Visibility.Visible;
                        bt3.Visibility = Visibility.Hidden;
                        NoteAPI.API_WriteIniData("NoteWrite", "colormun1", ff + "", App.g_gcpath + "color.ini");
                        return;
                      }
                      else if (ColorSelctImage14.Visibility == Visibility.Visible)
                      {
                        BottomButton14.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                        m_selectPenColor14 = m_pencolor;
                        BottomButton14.Visibility = Visibility.Visible;
                        bt2.Visibility = Visibility.Hidden;
                        NoteAPI.API_WriteIniData("NoteWrite", "colormun2", ff + "", App.g_gcpath + "color.ini");
                        return;
                      }
                      else if (ColorSelctImage15.Visibility == Visibility.Visible)
                      {
                        BottomButton15.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                        m_selectPenColor15 = m_pencolor;
                        BottomButton15.Visibility = Visibility.Visible;
                        bt1.Visibility = Visibility.Hidden;
                        NoteAPI.API_WriteIniData("NoteWrite", "colormun3", ff + "", App.g_gcpath + "color.ini");

                        // After slot 15 is overwritten, the rotation starts again at slot 13.
                        clikcount = 0;
                        return;
                      }

                }

                         // Rotating path. For example, with an empty ini the first three picks
                         // give clikcount 1, 2 and 3, filling slots 13, 14 and 15, and then
                         // clikcount resets to 0. The fourth pick has m_zdyNum 4 and takes the
                         // branch above.
                         clikcount++;

                  if (clikcount == 1)
                  {
                     BottomButton13.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                     m_selectPenColor13 = m_pencolor;
                     BottomButton13.Visibility = Visibility.Visible;
                        bt3.Visibility = Visibility.Hidden;
                     NoteAPI.API_WriteIniData("NoteWrite", "colormun1", ff + "", App.g_gcpath + "color.ini");
                     
                  }
                  if (clikcount == 2)
                  {
                     BottomButton14.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                     m_selectPenColor14 = m_pencolor;
                     BottomButton14.Visibility = Visibility.Visible;
                        bt2.Visibility = Visibility.Hidden;
                        NoteAPI.API_WriteIniData("NoteWrite", "colormun2", ff + "", App.g_gcpath + "color.ini");
                    }
                  if (clikcount == 3)
                  {
                     BottomButton15.Background = new SolidColorBrush(Color.FromArgb(0xFF, r, g, b));
                     m_selectPenColor15 = m_pencolor;
                     BottomButton15.Visibility = Visibility.Visible;
                        bt1.Visibility = Visibility.Hidden;
                        NoteAPI.API_WriteIniData("NoteWrite", "colormun3", ff + "", App.g_gcpath + "color.ini");
                        clikcount = 0;
                      }
			}
		}
		/// <summary>
		/// Custom slot buttons pass id 1, so only the custom markers are considered, even when the
		/// value equals a fixed palette colour.
		/// </summary>
		private void ClickButton_color_13lishi1(object sender, RoutedEventArgs e) {
			m_pencolor = m_selectPenColor13;

			showselect(false);
			m_project.SetPenColor(m_pencolor);
			ShowSelectPenColor(m_pencolor, 1);
		}
		private void ClickButton_color_14lishi2(object sender, RoutedEventArgs e) {
			m_pencolor = m_selectPenColor14;

			showselect(false);
			m_project.SetPenColor(m_pencolor);
			ShowSelectPenColor(m_pencolor, 1);
		}

		private void ClickButton_color_15lishi3(object sender, RoutedEventArgs e) {
			m_pencolor = m_selectPenColor15;

			showselect(false);
			m_project.SetPenColor(m_pencolor);
			ShowSelectPenColor(m_pencolor, 1);
		}

        /// <summary>
        /// Mouse-button version of the colour dialog. On OK it counts one more custom colour, packs
        /// the chosen RGB with alpha 0xFF into m_pencolor, and stores it through settyse. It
        /// reveals the button for counts 1 to 3 and then highlights it.
        /// </summary>
        private void ClickButton_color_16zidingyi(object sender, MouseButtonEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "palette";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            showselect(false);
            System.Windows.Forms.ColorDialog diaog = new System.Windows.Forms.ColorDialog();
            diaog.FullOpen = true;
            System.Windows.Forms.DialogResult result = diaog.ShowDialog();
                if (result == System.Windows.Forms.DialogResult.OK)
                {
                             m_zdyNum += 1;

                    System.Drawing.Color selColor = diaog.Color;
                    uint rr = selColor.R;
                    uint gg = selColor.G;
                    uint bb = selColor.B;
                    m_pencolor = (rr << 16) + (gg << 8) + bb + 0xFF000000;
                    settyse((byte)rr, (byte)gg, (byte)bb);
                        // settyse has already revealed its slot; these checks also reveal the
                        // button matching the running count.
                        if (m_zdyNum == 1)
                        {
                            BottomButton13.Visibility = Visibility.Visible;
                            bt3.Visibility = Visibility.Hidden;
                        }
                        if (m_zdyNum == 2)
                        {
                            BottomButton14.Visibility = Visibility.Visible;
                            bt2.Visibility = Visibility.Hidden;
                        }
                        if (m_zdyNum == 3)
                        {
                            BottomButton15.Visibility = Visibility.Visible;
                            bt1.Visibility = Visibility.Hidden;
                        }
                        ShowSelectPenColor(m_pencolor, 1);
                }
                else if (result == System.Windows.Forms.DialogResult.No)
                {
                     // A No result undoes one count and marks the mouse event handled.
                     m_zdyNum -= 1;
                    e.Handled = true;
                }

            // Runs after every dialog result, so on cancel the unchanged current colour is simply
            // applied again.
            m_project.SetPenColor(m_pencolor);

        }

        /// <summary>
        /// Routed-event version of the same dialog flow. Only an OK result changes the count or the
        /// colour.
        /// </summary>
        private void ClickButton_color_16zidingyi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "palette";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            showselect(false);
            System.Windows.Forms.ColorDialog diaog = new System.Windows.Forms.ColorDialog();
            diaog.FullOpen = true;
            if (diaog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                m_zdyNum += 1;

                System.Drawing.Color selColor = diaog.Color;
                uint rr = selColor.R;
                uint gg = selColor.G;
                uint bb = selColor.B;
                m_pencolor = (rr << 16) + (gg << 8) + bb + 0xFF000000;
                settyse((byte)rr, (byte)gg, (byte)bb);
                if (m_zdyNum == 1)
                {
                    BottomButton13.Visibility = Visibility.Visible;
                    bt3.Visibility = Visibility.Hidden;

                }
                if (m_zdyNum == 2)
                {
                    BottomButton14.Visibility = Visibility.Visible;
                    bt2.Visibility = Visibility.Hidden;
                }
                if (m_zdyNum == 3)
                {
                    BottomButton15.Visibility = Visibility.Visible;
                    bt1.Visibility = Visibility.Hidden;
                }
                ShowSelectPenColor(m_pencolor, 1);
            }

            // Whether or not a colour was picked, the current pen colour is re-applied.
            m_project.SetPenColor(m_pencolor);

        }
        public void init()
        {
			// Resets the toolbar to its starting look: default cursor, static m_mode back to 1,
			// every size panel and colour marker hidden, custom colour buttons hidden, and the
			// three add images shown. Where an element is assigned twice, the later value holds,
			// so qianbi1 and gangbi4 end visible.
			Cursor = null;
            m_mode = 1;
			//笔大小的初始化
            xpsize.Visibility = Visibility.Hidden;
            qbsize.Visibility = Visibility.Hidden;
            gbsize.Visibility = Visibility.Hidden;
            mbsize.Visibility = Visibility.Hidden;
            hssize.Visibility = Visibility.Hidden;
            lbsize.Visibility = Visibility.Hidden;

            //笔初始化

            xiangpi1.Visibility = Visibility.Visible;
            xiangpi2.Visibility = Visibility.Hidden;
            xiangpi3.Visibility = Visibility.Hidden;

            qianbi1.Visibility = Visibility.Hidden;
            qianbi4.Visibility = Visibility.Visible;
            qianbi1.Visibility = Visibility.Visible;
            qianbi4.Visibility = Visibility.Hidden;

            gangbi1.Visibility = Visibility.Visible;
            gangbi4.Visibility = Visibility.Hidden;
            gangbi1.Visibility = Visibility.Hidden;
            gangbi4.Visibility = Visibility.Visible;

            maobi1.Visibility = Visibility.Visible;
            maobi4.Visibility = Visibility.Hidden;

            huashua1.Visibility = Visibility.Visible;
            huashua4.Visibility = Visibility.Hidden;

            labi1.Visibility = Visibility.Visible;
            labi4.Visibility = Visibility.Hidden;

            xiangpiying1.Visibility = Visibility.Visible;
            xiangpiying2.Visibility = Visibility.Hidden;

            qianbiying1.Visibility = Visibility.Hidden;
            qianbiying2.Visibility = Visibility.Visible;

            gangbiying1.Visibility = Visibility.Visible;
            gangbiying2.Visibility = Visibility.Hidden;

            maobiying1.Visibility = Visibility.Visible;
            maobiying2.Visibility = Visibility.Hidden;

            huashuaying1.Visibility = Visibility.Visible;
            huashuaying2.Visibility = Visibility.Hidden;

            labiying1.Visibility = Visibility.Visible;
            labiying2.Visibility = Visibility.Hidden;

            ColorSelctImage1.Visibility = Visibility.Hidden;
            ColorSelctImage2.Visibility = Visibility.Hidden;
            ColorSelctImage3.Visibility = Visibility.Hidden;
            ColorSelctImage4.Visibility = Visibility.Hidden;
            ColorSelctImage5.Visibility = Visibility.Hidden;
            ColorSelctImage6.Visibility = Visibility.Hidden;
            ColorSelctImage7.Visibility = Visibility.Hidden;
            ColorSelctImage13.Visibility = Visibility.Hidden;
            ColorSelctImage14.Visibility = Visibility.Hidden;
            ColorSelctImage15.Visibility = Visibility.Hidden;

            BottomButton13.Visibility = Visibility.Hidden;
            BottomButton14.Visibility = Visibility.Hidden;
            BottomButton15.Visibility = Visibility.Hidden;


            bt1.Visibility = Visibility.Visible;
            bt2.Visibility = Visibility.Visible;
            bt3.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Sets every tool image to its plain variant (index 1, shadow ying1) and closes all size
        /// panels. It then, for the given mode, opens that mode's size panel and shows its selected
        /// image and shadow. Pairs: PenModeXP with xpsize and xiangpi3, 2 with qbsize and qianbi4,
        /// 32 with gbsize and gangbi4, 3 with mbsize and maobi4, 1 with hssize and huashua4, 5 with
        /// lbsize and labi4. Any other mode leaves all tools unselected.
        /// </summary>
        public void ShowPenSize(int showmode)
        {
            xpsize.Visibility = Visibility.Hidden;
            qbsize.Visibility = Visibility.Hidden;
            gbsize.Visibility = Visibility.Hidden;
            mbsize.Visibility = Visibility.Hidden;
            hssize.Visibility = Visibility.Hidden;
            lbsize.Visibility = Visibility.Hidden;

            xiangpi1.Visibility = Visibility.Visible;
            xiangpi2.Visibility = Visibility.Hidden;
            xiangpi3.Visibility = Visibility.Hidden;

            qianbi1.Visibility = Visibility.Visible;
            qianbi4.Visibility = Visibility.Hidden;

            gangbi1.Visibility = Visibility.Visible;
            gangbi4.Visibility = Visibility.Hidden;

            maobi1.Visibility = Visibility.Visible;
            maobi4.Visibility = Visibility.Hidden;

            huashua1.Visibility = Visibility.Visible;
            huashua4.Visibility = Visibility.Hidden;

            labi1.Visibility = Visibility.Visible;
            labi4.Visibility = Visibility.Hidden;

            xiangpiying1.Visibility = Visibility.Visible;
            xiangpiying2.Visibility = Visibility.Hidden;

            qianbiying1.Visibility = Visibility.Visible;
            qianbiying2.Visibility = Visibility.Hidden;

            gangbiying1.Visibility = Visibility.Visible;
            gangbiying2.Visibility = Visibility.Hidden;

            maobiying1.Visibility = Visibility.Visible;
            maobiying2.Visibility = Visibility.Hidden;

            huashuaying1.Visibility = Visibility.Visible;
            huashuaying2.Visibility = Visibility.Hidden;

            labiying1.Visibility = Visibility.Visible;
            labiying2.Visibility = Visibility.Hidden;
            if (showmode == PointDraw.PenModeXP)
            {
                xpsize.Visibility = Visibility.Visible;
                xiangpi3.Visibility = Visibility.Visible;
                xiangpi1.Visibility = Visibility.Hidden;

                xiangpiying2.Visibility = Visibility.Visible;
                xiangpiying1.Visibility = Visibility.Hidden;

            }
            else if (showmode == 2)
            {
                qbsize.Visibility = Visibility.Visible;
                qianbi4.Visibility = Visibility.Visible;
                qianbi1.Visibility = Visibility.Hidden;

                qianbiying2.Visibility = Visibility.Visible;
                qianbiying1.Visibility = Visibility.Hidden;

            }
            else if (showmode == 32)
            {
                gbsize.Visibility = Visibility.Visible;
                gangbi4.Visibility = Visibility.Visible;
                gangbi1.Visibility = Visibility.Hidden;

                gangbiying2.Visibility = Visibility.Visible;
                gangbiying1.Visibility = Visibility.Hidden;

            }

            else if (showmode == 3)
            {
                mbsize.Visibility = Visibility.Visible;
                maobi4.Visibility = Visibility.Visible;
                maobi1.Visibility = Visibility.Hidden;


                maobiying2.Visibility = Visibility.Visible;
                maobiying1.Visibility = Visibility.Hidden;

            }
            else if (showmode == 1)
            {
                hssize.Visibility = Visibility.Visible;
                huashua4.Visibility = Visibility.Visible;
                huashua1.Visibility = Visibility.Hidden;

                huashuaying2.Visibility = Visibility.Visible;
                huashuaying1.Visibility = Visibility.Hidden;

            }
            else if (showmode == 5)
            {
                lbsize.Visibility = Visibility.Visible;
                labi4.Visibility = Visibility.Visible;
                labi1.Visibility = Visibility.Hidden;

                labiying2.Visibility = Visibility.Visible;
                labiying1.Visibility = Visibility.Hidden;

            }
        }
        /// <summary>
        /// Tracks the event when g_UserMun is 1, opens the eraser size panel, and shows its size
        /// marker from PointDraw.m_PenSize0. It then switches the board and the project to
        /// PenModeXP. Unlike the pen buttons, it does not reset the cursor here.
        /// </summary>
        private void ClickButton_b1_xiangpi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "Eraser";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            showselect(false);
            ShowPenSize(PointDraw.PenModeXP);
            // m_mode 2 marks eraser mode for the cursor logic in mouse_leave. Every pen button
            // sets it back to 1.
            m_mode = 2;
            issizeshow(min0, nor0, max0, 0);
            m_penmode = PointDraw.PenModeXP;
            m_project.SetPenMode(PointDraw.PenModeXP);
        }
        /// <summary>
        /// Each pen button has the same shape: a mode value, its size marker set and its PointDraw
        /// size index. This one uses mode 2, min1/nor1/max1 and m_PenSize1. m_mode goes back to 1
        /// so mouse_leave uses the default cursor.
        /// </summary>
        private void ClickButton_b2_qianbi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "pencil";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            Cursor = null;
            m_penmode = 2;
            showselect(false);
            m_mode = 1;
            ShowPenSize(2);
            issizeshow(min1, nor1, max1, 1);
            m_project.SetPenMode(2);
        }

        /// <summary>
        /// Mode 32 with markers min2/nor2/max2 and size index 2.
        /// </summary>
        private void ClickButton_b3_gangbi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "mark";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            Cursor = null;
            m_penmode = 32;
            showselect(false);
            m_mode = 1;
            ShowPenSize(32);
            issizeshow(min2, nor2, max2, 2);
            m_project.SetPenMode(32);
        }

        /// <summary>
        /// Mode 3 with markers min3/nor3/max3 and size index 3.
        /// </summary>
        private void ClickButton_b4_maobi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "brush";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            Cursor = null;
            m_penmode = 3;
            showselect(false);
            m_mode = 1;
            ShowPenSize(3);
            issizeshow(min3, nor3, max3, 3);
            m_project.SetPenMode(3);

        }

        /// <summary>
        /// Mode 1 with markers min4/nor4/max4 and size index 4.
        /// </summary>
        private void ClickButton_b5_huashua(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "pen";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            Cursor = null;
            m_penmode = 1;
            showselect(false);
            m_mode = 1;
            ShowPenSize(1);
            issizeshow(min4, nor4, max4, 4);
            m_project.SetPenMode(1);

        }

        /// <summary>
        /// Mode 5 with markers min5/nor5/max5 and size index 5.
        /// </summary>
        private void ClickButton_b6_labi(object sender, RoutedEventArgs e)
        {
            if (WindowSetting.g_UserMun == 1)
            {
                string UMType = "Canvas";//string  	UM Type Form:Page,Popup
                string UMZhuJian = "Select_button_canvas";
                string UMName = "";//UMName==filename
                string UMContext = "crayon";
                string UMID = "1";//sting
                NoteAPI.API_trackEvent(UMType, UMZhuJian, UMName, 0, UMContext, UMID, null, null);
            }

            Cursor = null;
            m_penmode = 5;
            showselect(false);
            m_mode = 1;
            ShowPenSize(5);
            issizeshow(min5, nor5, max5, 5);
            m_project.SetPenMode(5);

        }

        /// <summary>
        /// Keeps exactly one size marker shown for a tool. If any of ui, ti and zi is already
        /// visible, the first visible one in that order wins and the others are hidden. If none is
        /// visible, the marker is chosen from the PointDraw size selected by size. For example,
        /// size 3 with m_PenSize3 equal to 2 shows ti. A stored size other than 1, 2 or 3, or a
        /// size index outside 0 to 5, leaves all three hidden.
        /// </summary>
        public void issizeshow(FrameworkElement ui, FrameworkElement ti, FrameworkElement zi, int size)
        {
            if (ui.Visibility == Visibility.Visible)
            {
                ti.Visibility = Visibility.Hidden;
                zi.Visibility = Visibility.Hidden;
            }
            if (ti.Visibility == Visibility.Visible)
            {
                ui.Visibility = Visibility.Hidden;
                zi.Visibility = Visibility.Hidden;
            }
            if (zi.Visibility == Visibility.Visible)
            {
                ui.Visibility = Visibility.Hidden;
                ti.Visibility = Visibility.Hidden;
            }
            if (ui.Visibility == Visibility.Hidden && ti.Visibility == Visibility.Hidden && zi.Visibility == Visibility.Hidden)
            {
                int showsize = 0;
                switch (size)
                {
                    case 0: showsize = PointDraw.m_PenSize0; break;
                    case 1: showsize = PointDraw.m_PenSize1; break;
                    case 2: showsize = PointDraw.m_PenSize2; break;
                    case 3: showsize = PointDraw.m_PenSize3; break;
                    case 4: showsize = PointDraw.m_PenSize4; break;
                    case 5: showsize = PointDraw.m_PenSize5; break;
                }

                if (showsize == 1)
                {
                    ui.Visibility = Visibility.Visible;
                    return;
                }
                if (showsize == 2)
                {
                    ti.Visibility = Visibility.Visible;
                    return;
                }
                if (showsize == 3)
                {
                    zi.Visibility = Visibility.Visible;
                    return;
                }

            }
        }
        /// <summary>
        /// Hides the toolbars chuangkou and pen and the share list, removes the host window's
        /// border, and shows the two backwhite buttons used to come back.
        /// </summary>
        private void ClickButton_top_ShowMax(object sender, RoutedEventArgs e)
        {
            chuangkou.Visibility = Visibility.Hidden;
            pen.Visibility = Visibility.Hidden;
            m_sketch.WindowStyle = WindowStyle.None;
            backwhite.Visibility = Visibility.Visible;
            backwhite1.Visibility = Visibility.Visible;
            m_shar.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// Shows the toolbars and share list again and hides the return buttons; the host window
        /// style is left as it is.
        /// </summary>
        private void backwhite_Click(object sender, RoutedEventArgs e)
        {
            chuangkou.Visibility = Visibility.Visible;
            pen.Visibility = Visibility.Visible;
            backwhite.Visibility = Visibility.Hidden;
            backwhite1.Visibility = Visibility.Hidden;
            m_shar.Visibility = Visibility.Visible;
        }
        /// <summary>
        /// Escape does the same restore as the backwhite button.
        /// </summary>
        private void OnKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                chuangkou.Visibility = Visibility.Visible;
                pen.Visibility = Visibility.Visible;
                backwhite.Visibility = Visibility.Hidden;
                backwhite1.Visibility = Visibility.Hidden;
                m_shar.Visibility = Visibility.Visible;
            }
        }
        /// <summary>
        /// Called by the size buttons. It hides all 18 size markers, marks the current tool as
        /// selected, and shows that tool's min, normal or max marker for clickMode 1, 2 or 3.
        /// Finally it closes every size panel. A mode with no branch only gets its markers and
        /// panels hidden.
        /// </summary>
        public void ShowPenMin_Normal_Max(int clickMode)
        {
            min0.Visibility = Visibility.Hidden;
            nor0.Visibility = Visibility.Hidden;
            max0.Visibility = Visibility.Hidden;

            min1.Visibility = Visibility.Hidden;
            nor1.Visibility = Visibility.Hidden;
            max1.Visibility = Visibility.Hidden;

            min2.Visibility = Visibility.Hidden;
            nor2.Visibility = Visibility.Hidden;
            max2.Visibility = Visibility.Hidden;

            min3.Visibility = Visibility.Hidden;
            nor3.Visibility = Visibility.Hidden;
            max3.Visibility = Visibility.Hidden;

            min4.Visibility = Visibility.Hidden;
            nor4.Visibility = Visibility.Hidden;
            max4.Visibility = Visibility.Hidden;

            min5.Visibility = Visibility.Hidden;
            nor5.Visibility = Visibility.Hidden;
            max5.Visibility = Visibility.Hidden;



            if (m_penmode == PointDraw.PenModeXP)
            {
                xiangpi1.Visibility = Visibility.Hidden;
                xiangpi2.Visibility = Visibility.Hidden;
                xiangpi3.Visibility = Visibility.Visible;

                xiangpiying1.Visibility = Visibility.Hidden;
                xiangpiying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min0.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor0.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max0.Visibility = Visibility.Visible;
                }

            }
            if (m_penmode == 2)
            {
                qianbi1.Visibility = Visibility.Hidden;
                qianbi4.Visibility = Visibility.Visible;

                qianbiying1.Visibility = Visibility.Hidden;
                qianbiying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min1.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor1.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max1.Visibility = Visibility.Visible;
                }

            }
            else if (m_penmode == 32)
            {
                gangbi1.Visibility = Visibility.Hidden;
                gangbi4.Visibility = Visibility.Visible;


                gangbiying1.Visibility = Visibility.Hidden;
                gangbiying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min2.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor2.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max2.Visibility = Visibility.Visible;
                }

            }
            else if (m_penmode == 3)
            {
                maobi1.Visibility = Visibility.Hidden;
                maobi4.Visibility = Visibility.Visible;

                maobiying1.Visibility = Visibility.Hidden;
                maobiying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min3.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor3.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max3.Visibility = Visibility.Visible;
                }

            }
            else if (m_penmode == 1)
            {
                huashua1.Visibility = Visibility.Hidden;
                huashua4.Visibility = Visibility.Visible;

                huashuaying1.Visibility = Visibility.Hidden;
                huashuaying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min4.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor4.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max4.Visibility = Visibility.Visible;
                }

            }
            else if (m_penmode == 5)
            {
                labi1.Visibility = Visibility.Hidden;
                labi4.Visibility = Visibility.Visible;

                labiying1.Visibility = Visibility.Hidden;
                labiying2.Visibility = Visibility.Visible;

                if (clickMode == 1)
                {
                    min5.Visibility = Visibility.Visible;
                }
                else if (clickMode == 2)
                {
                    nor5.Visibility = Visibility.Visible;
                }
                else if (clickMode == 3)
                {
                    max5.Visibility = Visibility.Visible;
                }

            }

            xpsize.Visibility = Visibility.Hidden;
            gbsize.Visibility = Visibility.Hidden;
            qbsize.Visibility = Visibility.Hidden;
            mbsize.Visibility = Visibility.Hidden;
            hssize.Visibility = Visibility.Hidden;
            lbsize.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Size 1. Only the eraser gets a size-specific cursor, and its size is stored for
        /// mouse_leave. Other tools use the default cursor. The size then goes to the project
        /// together with the current mode.
        /// </summary>
        private void ClickButton_PenSize_Min(object sender, RoutedEventArgs e)
        {
            showselect(false);
            ShowPenMin_Normal_Max(1);
            if (m_penmode == PointDraw.PenModeXP)
            {
                Cursor = NoteAPI.SetCursor(1);
                mm_cursorsize = 1;
            }
            else
            {
                Cursor = null;
            }
            m_project.SetPenSize(1, m_penmode);
        }

        /// <summary>
        /// Size 2, following the same cursor rule as the minimum button.
        /// </summary>
        private void ClickButton_PenSize_Normal(object sender, RoutedEventArgs e)
        {
            showselect(false);
            ShowPenMin_Normal_Max(2);
            if (m_penmode == PointDraw.PenModeXP)
            {
                Cursor = NoteAPI.SetCursor(2);
                mm_cursorsize = 2;
            }
            else
            {
                Cursor = null;
            }
            m_project.SetPenSize(2, m_penmode);
        }

        /// <summary>
        /// Size 3, following the same cursor rule.
        /// </summary>
        private void ClickButton_PenSize_Max(object sender, RoutedEventArgs e)
        {
            showselect(false);
            ShowPenMin_Normal_Max(3);
            if (m_penmode == PointDraw.PenModeXP)
            {
                Cursor = NoteAPI.SetCursor(3);
                mm_cursorsize = 3;
            }
            else
            {
                Cursor = null;
            }
            m_project.SetPenSize(3, m_penmode);
        }

		/// <summary>
		/// Scales the left margin from the 1920 design width to the current width and clears the
		/// right and bottom margins. For example, a left margin of 960 on a 1280-wide board becomes
		/// 640.
		/// </summary>
		public void linewz(FrameworkElement ui) {
			ui.Margin = new Thickness(ui.Margin.Left / 1920 * ActualWidth, ui.Margin.Top, 0, 0);
		}

		/// <summary>
		/// Ratio of Screen.PrimaryScreen bounds to the SystemParameters primary-screen size, using
		/// the heights when the bounds are taller than wide. For example, bounds 2880 wide against
		/// 1920 gives 1.5.
		/// </summary>
		public double returnScreenXS() {
			double GetScreenWith = SystemParameters.PrimaryScreenWidth;
			double GetScreenHigh = SystemParameters.PrimaryScreenHeight;
			double xsizea = Screen.PrimaryScreen.Bounds.Width;
			double xsizeb = Screen.PrimaryScreen.Bounds.Height;
			if (xsizeb > xsizea) {
				xsizea = xsizeb;
				GetScreenWith = GetScreenHigh;
			}
			return xsizea / GetScreenWith;
		}
		/// <summary>
		/// Scale of the primary screen against the 1920 design size, using its longer side. For
		/// example, 1280 wide and 720 high gives 0.667.
		/// </summary>
		public double returnScreenXS1() {
			double GetScreenWith = SystemParameters.PrimaryScreenWidth;
			double GetScreenHigh = SystemParameters.PrimaryScreenHeight;
			double xsizei = 0;
			if (GetScreenHigh > GetScreenWith) {
				xsizei = GetScreenHigh / 1920;
			} else {
				xsizei = GetScreenWith / 1920;
			}
			return xsizei;
		}
		/// <summary>
		/// Rescales a font by returnScreenXS1 divided by returnScreenXS. For example, 20 with
		/// ratios 1.5 and 1.0 becomes about 13.3. Each call scales the current size again, so one
		/// call per element is expected.
		/// </summary>
		public void setofffontsize(TextBlock ui) {
			ui.FontSize = ui.FontSize / returnScreenXS() * returnScreenXS1();
		}
		/// <summary>
		/// Rescales an element laid out for a 1920-wide design to this board's width, using the
		/// factor ActualWidth / 1920. Width and height come from the element's current ActualWidth
		/// and ActualHeight, so the element must already be laid out, and a second call would
		/// shrink it again.
		/// </summary>
		public void setxOff(FrameworkElement ui, FrameworkElement uiParent = null,  int mode = 0, int penplace = 0) {
			if (uiParent != null) {
				// With a parent and mode 0, the left margin becomes 0 and top, right, bottom,
				// width and height are scaled. Any other mode scales left, top and bottom but
				// keeps the right margin.
				if (mode == 0) {
					double ActualWidth = this.ActualWidth;
					double uiRight = ui.Margin.Right * ActualWidth / 1920;
					double uiTop = ui.Margin.Top * ActualWidth / 1920;
					double uiBottom = ui.Margin.Bottom * ActualWidth / 1920;
					ui.Margin = new Thickness(0, uiTop, uiRight ,uiBottom);
					ui.Width = ui.ActualWidth * ActualWidth / 1920;
					ui.Height = ui.ActualHeight * ActualWidth / 1920;
				} else {
					double ActualWidth = this.ActualWidth;
					double uiLeft = ui.Margin.Left * ActualWidth / 1920;
					double uiRight = ui.Margin.Right;
					double uiTop = ui.Margin.Top * ActualWidth / 1920;
					double uiBottom = ui.Margin.Bottom * ActualWidth / 1920;
					ui.Margin = new Thickness(uiLeft, uiTop, uiRight, uiBottom);
					ui.Width = ui.ActualWidth * ActualWidth / 1920;
					ui.Height = ui.ActualHeight * ActualWidth / 1920;
				}
			} else {
				// Without a parent, the horizontal margins end up as the design margins times the
				// factor. For example, with a board width of 960, left 100 and right 1700, the
				// code computes 60, 160, 80, then a left margin of 50 and a right margin of 850.
				double ActualWidth = this.ActualWidth;
				double ActualWidthSon = ui.ActualWidth;
				double ActualHeightSon = ui.ActualHeight;
				double uiLeft = ui.Margin.Left;
				double uiRight = ui.Margin.Right;
				double ScaleMarginWithSon = (1920 - uiLeft - uiRight) / 2;
				double ScaleMarginLeft = ScaleMarginWithSon + uiLeft;
				double ScaleLeftLeft = ScaleMarginLeft * ActualWidth / 1920;
				double ScaleMarginRight = ScaleLeftLeft - ScaleMarginWithSon * ActualWidth / 1920;
				double ScaleRightRight = ActualWidth -ScaleMarginRight - 2 * ScaleMarginWithSon * ActualWidth / 1920;
				double ScaleTop = ui.Margin.Top;
				double ScaleBottom = ui.Margin.Bottom;
				ui.Margin = new Thickness(ScaleMarginRight, ScaleTop, ScaleRightRight, ScaleBottom);
				double ScaleWith = ui.Width = ui.ActualWidth * ActualWidth / 1920;
				double ScaleHeight = ui.Height = ui.ActualHeight * ActualWidth / 1920;
				// With penplace 0, half of the width change is added to the left and right margins
				// and half of the height change to the bottom, keeping the smaller element centred
				// where the old one was. Every toolbar call below passes 1, so no correction is
				// made.
				if (penplace == 0) {
					ui.Margin = new Thickness(ScaleMarginRight + (ActualWidthSon - ScaleWith) / 2, ScaleTop, ScaleRightRight + (ActualWidthSon - ScaleWith) / 2, ScaleBottom + (ActualHeightSon - ScaleHeight) / 2);
				} 
			}
		}
		/// <summary>
		/// Scales the bottom background by ActualHeight / 1080 and every toolbar control by width.
		/// Each size panel uses the parent path: the panel itself with mode 1, so it keeps its
		/// right margin, and its children with mode 0.
		/// </summary>
		private void WhiteBoard_OnLoaded(object sender, RoutedEventArgs e) {
			m_whiorblk = true;
			bottombg.Height = bottombg.ActualHeight * this.ActualHeight / 1080;
            setxOff(Top_newnote1,null,0,1);
			setxOff(savenote1, null, 0, 1);
			setxOff(Top_copy1, null, 0, 1);
			setxOff(Top_cx1, null, 0, 1);
			setxOff(Top_intpic1, null, 0, 1);
			setxOff(Top_list1, null, 0, 1);
			setxOff(topmin1, null, 0, 1);
			setxOff(topmax1, null, 0, 1);
			setxOff(topclose1, null, 0, 1);

			setxOff(Top_Whib, null, 0, 1);
			setxOff(Top_Whibs, null, 0, 1);
			setxOff(Top_bakb, null, 0, 1);
			setxOff(Top_bakbs, null, 0, 1);
			setxOff(Top_huisb, null, 0, 1);
			setxOff(Top_huisbs, null, 0, 1);
            //2
            setxOff(backwhite, null, 0, 1);
            setxOff(backwhite1, null, 0, 1);

            setxOff(ColorSelctImage97, null, 0, 1);
			setxOff(ColorSelctImage98, null, 0, 1);
			setxOff(ColorSelctImage99, null, 0, 1);
			//3

			setxOff(Top_newnote, null, 0, 1);
			setxOff(Top_newWz, null, 0, 1);
			setxOff(toplsptext, null, 0, 1);
			setxOff(toppen, null, 0, 1);
			setofffontsize(Top_newWz);
			
			setxOff(Top_line, null, 0, 1);
			setofffontsize(toplsptext);
			setxOff(savenote, null, 0, 1);
			setxOff(Top_saveWz, null, 0, 1);
			setofffontsize(Top_saveWz);
			setxOff(Top_copy, null, 0, 1);
			setxOff(Top_copyWz, null, 0, 1);
			setofffontsize(Top_copyWz);
			setxOff(Top_cxWz, null, 0, 1);
			setofffontsize(Top_cxWz);
			setxOff(Top_cx, null, 0, 1);
			setxOff(backbottomlist, null, 0, 1);
			// Centres the undo popup anchor vertically on Top_cx. Top = Top_cx centre minus half
			// its own height; for example, 10 + 40/2 - 20/2 = 20. It has to follow both setxOff
			// calls, since those give both elements an explicit scaled Height.
			backbottomlist.Margin = new Thickness(backbottomlist.Margin.Left, Top_cx.Height / 2 + Top_cx.Margin.Top- backbottomlist.Height / 2, backbottomlist.Margin.Right, 0);
			setxOff(Top_intpic, null, 0, 1);
			setxOff(Top_intpicWZ, null, 0, 1);
			setofffontsize(Top_intpicWZ);
			setxOff(Top_Whi, null, 0, 1);
			setxOff(Top_bak, null, 0, 1);
			setxOff(Top_huis, null, 0, 1);
			setofffontsize(Top_godwz);
			setxOff(Top_godwz, null, 0, 1);
			setxOff(Top_list, null, 0, 1);
			setxOff(topclose, null, 0, 1);
			setxOff(topmax, null, 0, 1);
			setxOff(topmin, null, 0, 1);


			setxOff(xiangpiying1, null, 0, 1);
			setxOff(xiangpiying2, null, 0, 1);
			setxOff(xiangpi1, null, 0, 1);
			setxOff(xiangpi2, null, 0, 1);
			setxOff(xiangpi3, null, 0, 1);


			//--
			setxOff(qianbiying1, null, 0, 1);
			setxOff(qianbiying2, null, 0, 1);
			setxOff(qianbi1, null, 0, 1);
			setxOff(qianbi4, null, 0, 1);
			setxOff(gangbiying1, null, 0, 1);
			setxOff(gangbiying2, null, 0, 1);
			setxOff(gangbi1, null, 0, 1);
			setxOff(gangbi4, null, 0, 1);
			setxOff(maobiying1, null, 0, 1);
			setxOff(maobiying2, null, 0, 1);
			setxOff(maobi1, null, 0, 1);
			setxOff(maobi4, null, 0, 1);
			setxOff(huashuaying1, null, 0, 1);
			setxOff(huashuaying2, null, 0, 1);
			setxOff(huashua1, null, 0, 1);
			setxOff(huashua4, null, 0, 1);
			setxOff(labiying1, null, 0, 1);
			setxOff(labiying2, null, 0, 1);
			setxOff(labi1, null, 0, 1);
			setxOff(labi4, null, 0, 1);


			setxOff(red, null, 0, 1);
			setxOff(ColorSelctImage1, null, 0, 1);
			setxOff(baise, null, 0, 1);
			setxOff(ColorSelctImage2, null, 0, 1);			
			setxOff(huise, null, 0, 1);
			setxOff(ColorSelctImage3, null, 0, 1);
			setxOff(hse, null, 0, 1);
			setxOff(ColorSelctImage4, null, 0, 1);
			setxOff(qhse, null, 0, 1);
			setxOff(ColorSelctImage5, null, 0, 1);
			setxOff(lyse, null, 0, 1);
			setxOff(ColorSelctImage6, null, 0, 1);
			setxOff(lvse, null, 0, 1);
			setxOff(ColorSelctImage7, null, 0, 1);


			setxOff(bt1, null, 0, 1);
			setxOff(bt2, null, 0, 1);
			setxOff(bt3, null, 0, 1);
			setxOff(ColorSelctImage13, null, 0, 1);
			setxOff(ColorSelctImage14, null, 0, 1);
			setxOff(ColorSelctImage15, null, 0, 1);
			setxOff(BottomButton13, null, 0, 1);
			setxOff(BottomButton14, null, 0, 1);
			setxOff(BottomButton15, null, 0, 1);
			setxOff(zdyi, null, 0, 1);
			setxOff(sep1, null, 0, 1);

			setxOff(xpsize, xpsize, 1, 0);
			setxOff(xpsizebg, xpsize, 0, 0);
			setxOff(xpsizemin, xpsize, 0, 0);
			setxOff(min0, xpsize, 0, 0);
			setxOff(xpsizenor, xpsize, 0, 0);
			setxOff(nor0, xpsize, 0, 0);
			setxOff(xpsizemax, xpsize, 0, 0);
			setxOff(max0, xpsize, 0, 0);


			setxOff(qbsize, qbsize, 1, 0);
			setxOff(qbsizebg, qbsize, 0, 0);
			setxOff(qbsizemin, qbsize, 0, 0);
			setxOff(min1, qbsize, 0, 0);
			setxOff(qbsizenor, qbsize, 0, 0);
			setxOff(nor1, qbsize, 0, 0);
			setxOff(qbsizemax, qbsize, 0, 0);
			setxOff(max1, qbsize, 0, 0);


			setxOff(gbsize, gbsize, 1, 0);
			setxOff(gbsizebg, gbsize, 0, 0);
			setxOff(gbsizebmin, gbsize, 0, 0);
			setxOff(gbsizebnor, gbsize, 0, 0);
			setxOff(gbsizebmax, gbsize, 0, 0);
			setxOff(min2, gbsize, 0, 0);
			setxOff(nor2, gbsize, 0, 0);
			setxOff(max2, gbsize, 0, 0);


			setxOff(mbsize, mbsize, 1, 0);
			setxOff(mbsizebg, mbsize, 0, 0);
			setxOff(mbsizemin, mbsize, 0, 0);
			setxOff(mbsizenor, mbsize, 0, 0);
			setxOff(mbsizemax, mbsize, 0, 0);
			setxOff(min3, mbsize, 0, 0);
			setxOff(nor3, mbsize, 0, 0);
			setxOff(max3, mbsize, 0, 0);


			setxOff(hssize, hssize, 1, 0);
			setxOff(hssizebg, hssize, 0, 0);
			setxOff(hssizemin, hssize, 0, 0);
			setxOff(hssizenor, hssize, 0, 0);
			setxOff(hssizemax, hssize, 0, 0);
			setxOff(min4, hssize, 0, 0);
			setxOff(nor4, hssize, 0, 0);
			setxOff(max4, hssize, 0, 0);


			setxOff(lbsize, lbsize, 1, 0);
			setxOff(lbsizebg, lbsize, 0, 0);
			setxOff(lbsizemin, lbsize, 0, 0);
			setxOff(lbsizenor, lbsize, 0, 0);
			setxOff(lbsizemax, lbsize, 0, 0);
			setxOff(min5, lbsize, 0, 0);
			setxOff(nor5, lbsize, 0, 0);
			setxOff(max5, lbsize, 0, 0);

		}

		/// <summary>
		/// Any element entered by the mouse gets the default cursor.
		/// </summary>
		private void mouse_enter(object sender, MouseEventArgs e)
        {
            Cursor = null;
        }

        /// <summary>
        /// On leaving, the cursor follows the static m_mode: 1 keeps the default, and any other
        /// value (the eraser sets 2) shows the NoteAPI cursor of size mm_cursorsize.
        /// </summary>
        private void mouse_leave(object sender, MouseEventArgs e)
        {
            if (m_mode == 1)
            {
                Cursor = null;
            }
            else
            {
                Cursor = NoteAPI.SetCursor(mm_cursorsize);
            }
        }
        private void Enter(object sender, MouseEventArgs e)
        {
        }

        private void mouse_move(object sender, MouseEventArgs e)
        {
        }

        /// <summary>
        /// Minimises the host window and calls WACOMDLL.api_setTicks with 5.
        /// </summary>
        private void Min_Click(object sender, RoutedEventArgs e)
        {
            
            m_sketch.WindowState = WindowState.Minimized;
            WACOMDLL.api_setTicks(5);
        }
        /// <summary>
        /// Saves without a dialog before anything is closed, then closes the sketch and clears the
        /// globals for the board and the sketch. Finally it re-enables the desk's showdesky element
        /// if a desk is registered.
        /// </summary>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {


            SaveData(false);
            //保存数据

            m_skethclosebutton = true;
            if(New_page.g_skect!=null)
            {
                New_page.g_skect.Close();
                New_page.g_whit = null;
                New_page.g_skect = null;
            }
            if(New_page.g_showdesk!=null)
            {
                New_page.g_showdesk.showdesky.IsEnabled = true;
            }
            NoteAPI.FlushMemory();
        }
        
        /// <summary>
        /// While a stylus button named Eraser is held, the board switches to the eraser. The
        /// m_iseraser guard stops repeated down events from overwriting m_oldpenmode with the
        /// eraser mode itself.
        /// </summary>
        private void stybuttondown_pen(object sender, StylusButtonEventArgs e)
        {
            if (e.StylusDevice.Name == "Eraser")
            {
                if (!m_iseraser)
                 {
                     m_iseraser = true;
		    	 m_oldpenmode = m_penmode;
                     showselect(false);
                     ShowPenSize(PointDraw.PenModeXP);
                     m_mode = 2;
                     issizeshow(min0, nor0, max0, 0);
                     m_penmode = PointDraw.PenModeXP;
                     m_project.SetPenMode(PointDraw.PenModeXP);
                 }
            }
        }
        /// <summary>
        /// Any stylus button release while the flag is set restores the saved mode, its size panel
        /// and m_mode 1, then hands that mode back to the project.
        /// </summary>
        private void stybuttonup_pen(object sender, StylusButtonEventArgs e)
        {
            if (m_iseraser)
            {

                m_iseraser = false;
                
                ShowPenSize(m_oldpenmode);
                m_mode = 1;
                issizeshow(min0, nor0, max0, 0);
                m_penmode = m_oldpenmode;
                m_project.SetPenMode(m_oldpenmode);
            }
        }

        private void unloadWhiteBoard(object sender, RoutedEventArgs e)
        {
        }
    }
}
