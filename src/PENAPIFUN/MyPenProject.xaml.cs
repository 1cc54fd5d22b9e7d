/*
 * A drawing surface for one note. Strokes go into a WriteableBitmap at screen pixel size, and
 * picture overlays (MyTC) live in tcgrid, with undo, clear and saving through NoteAPI. The
 * constructor sizes the page from the primary screen and DPI and builds the PointDraw and
 * myDrawLine pair on that bitmap. For an existing note, it also loads the stroke layer and
 * background saved beside the note image; overlays follow in Loaded, after layout. Mouse and
 * stylus events both end in PenDown, PenMove and PenUp. Before a stroke, they snapshot the layer,
 * then store only the changed rectangle as an undo item. m_RDList is the undo stack shared with
 * every MyTC. SaveData rewrites the note's overlays, images and info array, and CloseProject drops
 * everything.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using CaptureScreenDemo;

namespace PENAPIFUN
{
    /// <summary>
    /// 白板的绘图层：画笔、橡皮、贴图、撤销和保存。
    /// Back 是整页（屏幕大小，外面的 Viewbox 把它缩放到窗口），里面依次是背景图片 backimg、
    /// 贴图层 tcgrid 和笔画层 lineimg（m_draimg，myDrawLine 画在它上面）。
    /// </summary>
    public partial class MyPenProject : UserControl
    {
        /// <summary>
        /// Path of the cache copy made by the last AddFileTCPath; static, so shared by every page.
        /// </summary>
        public static string fileaddress;
        /// <summary>
        /// Static and shared by every page: set true on construction and load, false once a picture
        /// is added.
        /// </summary>
        public static bool m_isnone;
        public WhiteBoard whi;
        /// <summary>
        /// 3 and 4 choose fixed page colours and any other value gives white; saved as info[1].
        /// </summary>
        public int m_mode;
        /// <summary>
        /// A value of 1 makes SaveData save even with no other change; it is reset to 0 after
        /// saving.
        /// </summary>
        public int m_ischangbk;

        private int m_noteid = 0;
        /// <summary>
        /// Size of the stroke layer in physical pixels.
        /// </summary>
        private int m_w, m_h;
        private PointDraw m_pointdraw;
        private myDrawLine m_drawline;
        private WriteableBitmap m_draimg;
        private List<MyRDItem> m_RDList = new List<MyRDItem>();     //笔画和贴图共用的撤销记录
        private Dictionary<MyRDItem, Int32Rect> m_rdrect = new Dictionary<MyRDItem, Int32Rect>(); //笔画的撤销记录只存改动的那块，这里是它的位置
        private byte[] m_beforebuf;                                 //画这一笔之前的笔画层
        private List<MyTC> m_tclist = new List<MyTC>();
        private MyTC m_activetc = null;
        private int m_tcmax = 0;                                    //本笔记贴图序号的上限，存在 info[5]
        /// <summary>
        /// Colour before the last SetPenColor, saved as info[4].
        /// </summary>
        private uint m_oldpencolor = 0xFF000000;
        /// <summary>
        /// True between PenDown and PenUp; the move and up handlers ignore events otherwise.
        /// </summary>
        private bool m_isdown = false;
        /// <summary>
        /// Picks the pressure path in PenMove for the whole stroke.
        /// </summary>
        private bool m_isstylus = false;
        /// <summary>
        /// Set by a stroke, a picture, undo, clear or a screenshot background; while it is false,
        /// SaveData skips saving unless an overlay was edited, m_ischangbk is 1 or isPinSave is
        /// given.
        /// </summary>
        private bool m_isneedsave = false;
        /// <summary>
        /// WPF can raise Loaded again, e.g. when the control is put back in the tree, so this stops
        /// overlays loading twice.
        /// </summary>
        private bool m_isload = false;

        public MyPenProject(int noteId, int mode, int x, int y, BitmapSource background)
        {
            InitializeComponent();
            m_noteid = noteId;
            m_mode = mode;
            m_isnone = true;

            //整页按屏幕大小，笔画图片按屏幕像素
            GetMyDpi.getdpi();
            Back.Width = SystemParameters.PrimaryScreenWidth;
            Back.Height = SystemParameters.PrimaryScreenHeight;
            // E.g. a 1920x1080 DIP screen at 144 DPI gives a 2880x1620 layer; at 96 DPI the sizes
            // match.
            m_w = (int)(Back.Width * GetMyDpi.dpi_X / 96);
            m_h = (int)(Back.Height * GetMyDpi.dpi_Y / 96);
            m_pointdraw = new PointDraw(m_w, m_h);
            m_draimg = new WriteableBitmap(m_w, m_h, GetMyDpi.dpi_X, GetMyDpi.dpi_Y, PixelFormats.Bgra32, null);
            lineimg.Source = m_draimg;
            m_drawline = new myDrawLine(m_draimg);
            m_pointdraw.SetPenInfo(m_drawline);

            if (m_noteid > 0)
            {
                NoteAPI.API_SetActiveNote(m_noteid);
                int[] info = new int[10];
                NoteAPI.API_GetInfo(m_noteid, info);
                // info[5] is the overlay index limit that SaveData stored.
                m_tcmax = info[5];
                string path = GetNoteImg();
                // Each side file is optional; if it is missing, the layer stays transparent or the
                // background empty.
                if (File.Exists(LinePath(path)))
                {
                    SetLineImg(NoteAPI.api_PathToImgControl(LinePath(path), 0, 0));
                }
                if (File.Exists(BackPath(path)))
                {
                    backimg.Source = NoteAPI.api_PathToImgControl(BackPath(path), 0, 0);
                }
            }
            else if (background != null)
            {
                //截图打开的新笔记：不画也要保存
                backimg.Source = background;
                m_isneedsave = true;
            }

            if (m_mode == 3)
            {
                Back.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0x41, 0x3F, 0x40));
            }
            else if (m_mode == 4)
            {
                Back.Background = new SolidColorBrush(Color.FromArgb(0xFF, 0xD1, 0xE1, 0xDE));
            }
            else
            {
                Back.Background = Brushes.White;
            }
        }

        /// <summary>
        /// 贴图要按 tcgrid 的大小摆放，所以排版以后才读。序号从 1 开始，到 info[5] 的上限为止，
        /// 超过上限后读到第一个不存在的为止。
        /// </summary>
        private void MyPenProject_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (m_isload || m_noteid <= 0)
            {
                return;
            }
            m_isload = true;
            m_isnone = true;
            NoteAPI.API_SetActiveNote(m_noteid);
            // E.g. m_tcmax 3 with overlays at 1 and 3: index 2 is skipped and index 4 ends the
            // loop.
            for (int i = 1; ; i++)
            {
                MyTC tc = new MyTC(i, m_RDList);
                tc.LoadTC(tcgrid);
                // A Parent set after LoadTC is what marks the overlay as present.
                if (tc.Parent != null)
                {
                    m_tclist.Add(tc);
                    // Raising the limit makes SaveData's delete loop cover every overlay found.
                    if (i > m_tcmax) m_tcmax = i;
                    SetTCFile(tc, i);
                }
                else if (i > m_tcmax)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// 贴图在 Loaded 里记下的第一份撤销快照，图片地址是这个贴图自己的文件。
        /// </summary>
        private void SetTCFile(MyTC tc, int index)
        {
            // Only filename is used; the other arrays and builders are outputs that get thrown
            // away.
            StringBuilder filename = new StringBuilder(260);
            NoteAPI.API_GetTc(index, new double[20], new uint[20], new uint[20], new uint[20],
                new StringBuilder(260), new StringBuilder(1048576), filename, new uint[2]);
            string file = filename.ToString();
            // Set in the overlay's own Loaded, since m_mrd may still be null before then; if it is
            // still null then, nothing is set.
            tc.Loaded += (s, e) =>
            {
                if (tc.m_mrd != null)
                {
                    tc.m_mrd.m_imgaddress = file;
                }
            };
        }

        private string GetNoteImg()
        {
            StringBuilder sb = new StringBuilder(260);
            NoteAPI.API_GetNoteImg(m_noteid, sb);
            return sb.ToString();
        }

        //笔画层和截图背景存在笔记图片旁边，重新打开时还能擦、能撤销，贴图也不会重复
        private static string LinePath(string path)
        {
            // E.g. notes\5.png becomes notes\5_line.png.
            return Path.ChangeExtension(path, null) + "_line.png";
        }

        private static string BackPath(string path)
        {
            return Path.ChangeExtension(path, null) + "_back.png";
        }

        //把图片写进笔画层，大小不同就缩放
        private void SetLineImg(BitmapSource src)
        {
            // Resizes a layer saved at another resolution, e.g. 1920x1080 into a 2880x1620 layer
            // is scaled by 1.5 both ways.
            if (src.PixelWidth != m_w || src.PixelHeight != m_h)
            {
                src = new TransformedBitmap(src, new ScaleTransform((double)m_w / src.PixelWidth, (double)m_h / src.PixelHeight));
            }
            // Bgra32 makes the bytes match the back buffer's layout.
            src = new FormatConvertedBitmap(src, PixelFormats.Bgra32, null, 0);
            // Min keeps the copy inside the back buffer if the converted size is not exactly m_w
            // by m_h.
            int w = Math.Min(m_w, src.PixelWidth);
            int h = Math.Min(m_h, src.PixelHeight);
            m_draimg.Lock();
            src.CopyPixels(new Int32Rect(0, 0, w, h), m_draimg.BackBuffer, m_draimg.BackBufferStride * m_h, m_draimg.BackBufferStride);
            // The whole layer is marked dirty so it redraws.
            m_draimg.AddDirtyRect(new Int32Rect(0, 0, m_w, m_h));
            m_draimg.Unlock();
        }

        private BitmapSource GetLineCopy()
        {
            // BitmapSource.Create copies the back buffer, so later drawing leaves this snapshot
            // alone; ClearAll uses it as its undo item.
            BitmapSource bs = BitmapSource.Create(m_w, m_h, m_draimg.DpiX, m_draimg.DpiY, PixelFormats.Bgra32, null,
                m_draimg.BackBuffer, m_draimg.BackBufferStride * m_h, m_draimg.BackBufferStride);
            bs.Freeze();
            return bs;
        }

        private void SetUndoEnabled(bool isenable)
        {
            // While whi is null, only the button update is skipped.
            if (whi != null)
            {
                whi.Top_cx.IsEnabled = isenable;
                whi.Top_cx1.IsEnabled = isenable;
            }
        }

        //-----------------------------------------笔输入
        private static bool IsOnTC(DependencyObject d)
        {
            while (d != null)
            {
                if (d is MyTC) return true;
                // Content elements such as text runs are not Visuals, so their logical parent is
                // used. A press that starts on an overlay is left to the overlay.
                d = d is Visual ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d);
            }
            return false;
        }

        private Point ToPixel(Point pt)
        {
            // Back coordinates are DIPs; e.g. x 960 on a 1920-wide Back with m_w 2880 gives 1440.
            return new Point(pt.X * m_w / Back.Width, pt.Y * m_h / Back.Height);
        }

        private void PenDown(Point pt, double dyali, bool isstylus)
        {
            if (m_activetc != null)
            {
                // Starting a stroke deselects the active overlay.
                m_activetc.UnActive();
                m_activetc = null;
            }
            //记下画这一笔之前的笔画层，松笔时只留下这一笔改动的那块
            if (m_beforebuf == null)
            {
                // Allocated once and reused; every stroke copies the full layer into it.
                m_beforebuf = new byte[m_draimg.BackBufferStride * m_h];
            }
            System.Runtime.InteropServices.Marshal.Copy(m_draimg.BackBuffer, m_beforebuf, 0, m_beforebuf.Length);
            SetUndoEnabled(true);
            m_isneedsave = true;
            m_isdown = true;
            m_isstylus = isstylus;
            // Pen settings live in static PointDraw fields, so they are applied again here in case
            // they changed.
            m_pointdraw.SetPenInfo(m_drawline);
            m_drawline.NewLine();
            // The down point goes through PenMove as the stroke's first point.
            PenMove(pt, dyali);
        }

        private void PenMove(Point pt, double dyali)
        {
            if (m_isstylus)
            {
                m_pointdraw.MovePenDrawPressure(ToPixel(pt), dyali, m_drawline);
            }
            else
            {
                m_pointdraw.MovePenDraw(ToPixel(pt), dyali, m_drawline);
            }
        }

        private void PenUp()
        {
            m_isdown = false;
            m_pointdraw.ClearData(false);
            // GetLineRect gives the area the stroke touched; an empty rect adds no undo item.
            Int32Rect rc = m_drawline.GetLineRect();
            if (!rc.IsEmpty)
            {
                // Copies the pre-stroke pixels of that rect row by row from m_beforebuf, whose
                // rows are BackBufferStride apart, into a packed buffer. E.g. X 10, width 5 reads
                // bytes 40..59 of each row.
                int stride = rc.Width * 4;
                byte[] px = new byte[stride * rc.Height];
                for (int y = 0; y < rc.Height; y++)
                {
                    Buffer.BlockCopy(m_beforebuf, (rc.Y + y) * m_draimg.BackBufferStride + rc.X * 4, px, y * stride, stride);
                }
                BitmapSource before = BitmapSource.Create(rc.Width, rc.Height, m_draimg.DpiX, m_draimg.DpiY, PixelFormats.Bgra32, null, px, stride);
                before.Freeze();
                // The undo item keeps only this patch, and m_rdrect records where it goes back.
                MyRDItem rd = new MyRDItem(null, before, null, 0);
                m_RDList.Add(rd);
                m_rdrect[rd] = rc;
            }
        }

        private void Back_MouseDown(object sender, MouseButtonEventArgs e)
        {
            //笔和触摸走 Stylus 事件
            if (e.StylusDevice != null || e.ChangedButton != MouseButton.Left || IsOnTC(e.OriginalSource as DependencyObject))
            {
                return;
            }
            PenDown(e.GetPosition(Back), 10, false);
            // Capture keeps moves coming when the pointer leaves Back.
            Back.CaptureMouse();
        }

        private void Back_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.StylusDevice != null || !m_isdown)
            {
                return;
            }
            //鼠标在窗口外松开时没有 MouseUp
            if (e.LeftButton == MouseButtonState.Released)
            {
                PenUp();
                Back.ReleaseMouseCapture();
                return;
            }
            PenMove(e.GetPosition(Back), 10);
        }

        private void Back_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (e.StylusDevice != null || !m_isdown)
            {
                return;
            }
            PenUp();
            Back.ReleaseMouseCapture();
        }

        private void Back_StylusDown(object sender, StylusDownEventArgs e)
        {
            if (IsOnTC(e.OriginalSource as DependencyObject))
            {
                return;
            }
            //有压感的笔用笔的压力，触摸按速度算
            bool ispress = e.StylusDevice.TabletDevice != null && e.StylusDevice.TabletDevice.Type == TabletDeviceType.Stylus;
            // The down event can carry several points: the first starts the stroke and the rest
            // continue it.
            StylusPointCollection pts = e.GetStylusPoints(Back);
            // PressureFactor runs from 0 to 1, so 0.5 passes 10, the same value the mouse uses.
            PenDown(new Point(pts[0].X, pts[0].Y), pts[0].PressureFactor * 20, ispress);
            for (int i = 1; i < pts.Count; i++)
            {
                PenMove(new Point(pts[i].X, pts[i].Y), pts[i].PressureFactor * 20);
            }
            // Stylus capture keeps StylusMove and StylusUp coming to Back.
            Stylus.Capture(Back);
        }

        private void Back_StylusMove(object sender, StylusEventArgs e)
        {
            if (!m_isdown)
            {
                return;
            }
            foreach (StylusPoint sp in e.GetStylusPoints(Back))
            {
                PenMove(new Point(sp.X, sp.Y), sp.PressureFactor * 20);
            }
        }

        private void Back_StylusUp(object sender, StylusEventArgs e)
        {
            if (!m_isdown)
            {
                return;
            }
            PenUp();
            Stylus.Capture(null);
        }

        //-----------------------------------------笔属性
        public void SetPenColor(uint argb)
        {
            // PointDraw's pen settings are static, so they reach every page; SetPenInfo pushes
            // them into this page's line drawer.
            m_oldpencolor = PointDraw.m_PenColor;
            PointDraw.m_PenColor = argb;
            m_pointdraw.SetPenInfo(m_drawline);
        }

        public void SetPenMode(int penMode)
        {
            PointDraw.m_PenMode = penMode;
            m_pointdraw.SetPenInfo(m_drawline);
        }

        //笔的大小各存一份：橡皮 0，铅笔 1，马克笔 2，毛笔 3，钢笔 4，蜡笔 5
        public void SetPenSize(int size, int penMode)
        {
            // Each tool keeps its own remembered size; an unknown mode only changes m_PenSize.
            switch (penMode)
            {
                case PointDraw.PenModeXP: PointDraw.m_PenSize0 = size; break;
                case PointDraw.PenModeQB: PointDraw.m_PenSize1 = size; break;
                case PointDraw.PenModeMK: PointDraw.m_PenSize2 = size; break;
                case PointDraw.PenModeMB: PointDraw.m_PenSize3 = size; break;
                case PointDraw.PenModeGB: PointDraw.m_PenSize4 = size; break;
                case PointDraw.PenModeLB: PointDraw.m_PenSize5 = size; break;
            }
            // m_PenSize is the size in use now.
            PointDraw.m_PenSize = size;
            m_pointdraw.SetPenInfo(m_drawline);
        }

        //-----------------------------------------贴图
        public void AddFileTC()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();
            dlg.Filter = "Pictures|*.png;*.jpg;*.jpeg;*.bmp;*.gif";
            if (dlg.ShowDialog() == true)
            {
                AddFileTCPath(dlg.FileName);
            }
        }

        public void AddFileTCPath(string imagePath)
        {
            //贴图用缓存目录里的副本：MyTC 撤销时会把图片写回贴图自己的文件，不能写到用户自己的文件
            Directory.CreateDirectory(App.g_gcpath);
            string tcfile = App.g_gcpath + "tc" + DateTime.Now.Ticks + Path.GetExtension(imagePath);
            // File.Copy does not overwrite, so an existing file with that name makes this throw.
            File.Copy(imagePath, tcfile);
            imagePath = tcfile;
            m_isnone = false;
            fileaddress = imagePath;
            MyTC tc = new MyTC(0, m_RDList);
            tc.NewTC(tcgrid, null, null, null, null, imagePath, MyTC.tctypeFile);
            m_tclist.Add(tc);
            // Grows by one for each added overlay and is saved as info[5].
            m_tcmax++;
            m_isneedsave = true;
            // The new overlay becomes the selected one, and any other is deselected.
            SetActiveTC(tc);
        }

        public void SetActiveTC(MyTC tc)
        {
            if (m_activetc != null && m_activetc != tc)
            {
                m_activetc.UnActive();
            }
            m_activetc = tc;
            tc.ActiveTC();
        }

        //-----------------------------------------撤销
        public void UnDo()
        {
            if (m_activetc != null)
            {
                m_activetc.UnActive();
                m_activetc = null;
            }
            // The last item decides the kind. One with m_tc is an overlay step, and one in
            // m_rdrect is a stroke patch. Any other with an image is a full layer from ClearAll.
            int n = m_RDList.Count - 1;
            if (n >= 0)
            {
                MyRDItem rd = m_RDList[n];
                m_RDList.RemoveAt(n);
                if (rd.m_tc != null)
                {
                    rd.m_tc.UnDo();
                    //撤销后的位置也要存进笔记
                    rd.m_tc.m_isneedsave = true;
                }
                else if (m_rdrect.ContainsKey(rd))
                {
                    //一笔的撤销：把那一块写回去
                    Int32Rect rc = m_rdrect[rd];
                    m_rdrect.Remove(rd);
                    byte[] px = new byte[rc.Width * 4 * rc.Height];
                    rd.m_backimg.CopyPixels(px, rc.Width * 4, 0);
                    // The patch is read from its own 0,0 and written back at rc.X, rc.Y.
                    m_draimg.WritePixels(new Int32Rect(0, 0, rc.Width, rc.Height), px, rc.Width * 4, rc.X, rc.Y);
                }
                else if (rd.m_backimg != null)
                {
                    SetLineImg(rd.m_backimg);
                }
                m_isneedsave = true;
            }
            // The buttons stay enabled while any item is left.
            SetUndoEnabled(m_RDList.Count > 0);
        }

        //清空页面：笔画和贴图都去掉，清空本身也能撤销
        public void ClearAll()
        {
            if (m_activetc != null)
            {
                m_activetc.UnActive();
                m_activetc = null;
            }
            // The snapshot is pushed before erasing, so UnDo restores the whole layer through
            // SetLineImg.
            m_RDList.Add(new MyRDItem(null, GetLineCopy(), null, 0));
            // A zero-filled buffer makes every pixel transparent.
            m_draimg.WritePixels(new Int32Rect(0, 0, m_w, m_h), new byte[m_draimg.BackBufferStride * m_h], m_draimg.BackBufferStride, 0);
            foreach (MyTC tc in m_tclist)
            {
                if (tc.Visibility == Visibility.Visible)
                {
                    tc.DeleteTC();
                }
            }
            m_isneedsave = true;
            SetUndoEnabled(true);
        }

        //-----------------------------------------保存
        /// <summary>
        /// 有改动（或 isPinSave）时保存：笔记图片是整页连贴图，笔画层和截图背景另存在旁边，
        /// 贴图用 SaveTC 存进笔记。index 返回笔记 id；没保存返回 null。
        /// </summary>
        public BitmapSource SaveData(bool showDialog, ref int index, bool isPinSave)
        {
            // After CloseProject, m_pointdraw is null, so a closed page never saves.
            if (m_pointdraw == null)
            {
                return null;
            }
            if (m_activetc != null)
            {
                m_activetc.UnActive();
                m_activetc = null;
            }
            bool isedit = m_isneedsave || m_ischangbk == 1;
            foreach (MyTC tc in m_tclist)
            {
                if (tc.isedit()) isedit = true;
            }
            if (!isedit && !isPinSave)
            {
                return null;
            }
            // With showDialog, any answer but Yes skips saving.
            if (showDialog && MessageBox.Show(App.GetString("PSketchsave"), "SuperPencil", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
            {
                return null;
            }

            if (m_noteid <= 0)
            {
                // A new page takes the caller's index if it is positive, otherwise a new note id.
                m_noteid = index > 0 ? index : NoteAPI.API_NewNote();
            }
            NoteAPI.API_SetActiveNote(m_noteid);
            //先把笔记的贴图都记为删掉，再存页面上看得见的：清空、删掉或撤销掉的贴图不再读回来，撤销回来的又存上
            for (int i = 1; i <= m_tcmax; i++)
            {
                NoteAPI.API_DeleteTc(i);
            }
            foreach (MyTC tc in m_tclist)
            {
                // Forced, so every overlay is written again after the deletes above.
                tc.m_isneedsave = true;
                tc.SaveTC();
            }
            BitmapSource bmp = m_pointdraw.GetFromItem(Back);
            string path = GetNoteImg();
            NoteAPI.api_SaveBitmapSource(bmp, path);
            NoteAPI.api_SaveBitmapSource(m_draimg, LinePath(path));
            BitmapSource back = backimg.Source as BitmapSource;
            if (back != null)
            {
                NoteAPI.api_SaveBitmapSource(back, BackPath(path));
            }
            // Only slots 1, 3, 4 and 5 are filled; the rest are written as 0.
            int[] info = new int[10];
            info[1] = m_mode;
            info[3] = (int)PointDraw.m_PenColor;
            info[4] = (int)m_oldpencolor;
            info[5] = m_tcmax;
            NoteAPI.API_SetInfo(m_noteid, info);

            m_isneedsave = false;
            m_ischangbk = 0;
            // index returns the note id, whether new or existing.
            index = m_noteid;
            return bmp;
        }

        public void Savedesk()
        {
            if (m_activetc != null)
            {
                m_activetc.UnActive();
                m_activetc = null;
            }
            Microsoft.Win32.SaveFileDialog dlg = new Microsoft.Win32.SaveFileDialog();
            dlg.Filter = "PNG|*.png";
            dlg.DefaultExt = ".png";
            if (dlg.ShowDialog() == true)
            {
                // Exports the rendered page to the chosen PNG without changing the note.
                NoteAPI.api_SaveBitmapSource(m_pointdraw.GetFromItem(Back), dlg.FileName);
            }
        }

        public void CloseProject()
        {
            if (m_isdown)
            {
                // Ends a stroke still in progress before the buffers are dropped.
                PenUp();
            }
            m_RDList.Clear();
            m_rdrect.Clear();
            m_beforebuf = null;
            m_tclist.Clear();
            m_activetc = null;
            tcgrid.Children.Clear();
            lineimg.Source = null;
            backimg.Source = null;
            m_drawline = null;
            m_draimg = null;
            // From now on SaveData returns null.
            m_pointdraw = null;
        }
    }
}
