/*
 * Implements a WPF control that sits in a parent Grid as a framed sticker showing either rich text
 * or an image, which the user can drag, resize, rotate and delete with mouse, touch or stylus.
 * Mouse, touch and stylus handlers all lead into doMouseDown, doMouseMove and doMouseUp. These
 * pick a gesture from where the press lands (bottom-right resize, top-left rotate, top-right
 * delete, elsewhere drag) and track it in m_tuchstate, m_down and m_downhandle. Placement is held
 * as the frame size, a Margin and a rotation matrix, and is exchanged with undo snapshots
 * (CreateRd, UnDo) and with NoteAPI (SaveTC, LoadTC) as coordinates divided by the parent's size.
 * Edits set m_isneedsave and m_canundo; pushundo turns pending edits into a snapshot and SaveTC
 * writes only while m_isneedsave is set. NewTC must run first, since most members read Parent as
 * the Grid it adds the control to.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using CaptureScreenDemo;
using CaptureScreenDemo.Controls;
using DrawingColor = System.Drawing.Color;
using Size = System.Windows.Size;
using TextBox = System.Windows.Controls.TextBox;

namespace PENAPIFUN
{
    public partial class MyTC
    {
        /// <summary>
        /// Snapshot taken by the latest pushundo. pushundo moves it onto m_RDList before replacing
        /// it, and UnDo sets it to whichever snapshot it restored.
        /// </summary>
        public MyRDItemTC m_mrd = null;
        /// <summary>
        /// Stack of older snapshots for this control; UnDo pops from the end.
        /// </summary>
        private List<MyRDItemTC> m_RDList = new List<MyRDItemTC>();
        /// <summary>
        /// List owned by the caller and shared with it. pushundo appends one entry per recorded
        /// step, and MyTC_OnLoaded may clear it.
        /// </summary>
        private List<MyRDItem> m_RDListParent;

        /// <summary>
        /// Set by every edit (text change, colour, move, resize, rotate, delete) and cleared by
        /// pushundo and UnDo, so pushundo records at most one snapshot per batch of edits.
        /// </summary>
        private bool m_canundo = false;             //上次操作可以undo的
        /// <summary>
        /// SaveTC writes only while this is true and then clears it; LoadTC clears it so loaded
        /// content does not count as a change.
        /// </summary>
        public bool m_isneedsave = false;           //是否要保存，如果没有操作过null

        static public bool m_isframedit = false;

        /// <summary>
        /// Index of this item in the NoteAPI store; 0 means not stored yet, in which case SaveTC
        /// calls API_AddTc and keeps the index it returns.
        /// </summary>
        private int m_tcindex = 0;

        /// <summary>
        /// Content type codes exchanged with NoteAPI; SetTCInfo shows the text box for tctypeText
        /// and the image for tctypeFile.
        /// </summary>
        public const uint tctypeText = 1;
        public const uint tctypeFile = 3;

        public const int default_frame_w = 300;     //默认的框的大小
        public const int default_frame_h = 300;
        public const int default_image_w = 200;    //默认图像大小
        public const int default_image_h = 200;

        /// <summary>
        /// Resizing clamps to these sizes, SetTCInfo stops shrinking an image once either side is
        /// below them, and CreateRd substitutes half the work area for a smaller frame.
        /// </summary>
        public const int min_frame_w = 60;          //框的最小尺
        public const int min_frame_h = 60;

        public const uint default_Font_Size = 15;   //默认字体大小
        /// <summary>
        /// Packed as ARGB from the high byte to the low byte, matching the shifts in SetColor and
        /// SetTCInfo.
        /// </summary>
        public const uint default_Font_Color = 0xFF0000FF; //默认字体色
        /// <summary>
        /// Applied as the document LineHeight only when greater than zero.
        /// </summary>
        public const uint default_Font_HJG = 10;    //默认行间隔
        public const string default_FontName = "simhei.ttf";//simhei.ttf
        
        /// <summary>
        /// Ratio of frame width to the press point's doubled offset from the frame centre. Resizing
        /// multiplies the current doubled offset by it, so the press point keeps its proportional
        /// place. Example: width 300, press at x=290 gives 300/280≈1.071; a move to x=340 gives
        /// (680-300)*1.071≈407.
        /// </summary>
        private double mouseDownXscale2 = 1;
        private double mouseDownYscale2 = 1;
        /// <summary>
        /// Rotation in degrees kept in [0, 360). It mirrors the rotation in frame.RenderTransform
        /// and is stored at index 4 of saved and snapshot data.
        /// </summary>
        private double m_angle = 0;
        /// <summary>
        /// Gesture state set by doMouseDown and reset to 0 by doMouseUp and SetTCInfo.
        /// </summary>
        private int m_tuchstate = 0;
        /// <summary>
        /// True during a resize or rotate, m_down during a drag; while either is set, doMouseDown
        /// ignores new presses and doMouseMove acts on the gesture.
        /// </summary>
        private bool m_downhandle = false;
        private bool m_down = false;
        /// <summary>
        /// mouseDownCent and mouseDownPoint are in the parent's coordinates, taken at the press.
        /// </summary>
        private Point mouseDownCent;
        private Point mouseDownPoint;
        /// <summary>
        /// Angle of the press point around the frame centre, measured in the frame's own unrotated
        /// coordinates.
        /// </summary>
        private double mouseDownAngle;

        /// <summary>
        /// Set by NewTC; chooses text or image behaviour in SetTCInfo, SetColor and SaveTC.
        /// </summary>
        private uint m_tctype = tctypeFile;
        /// <summary>
        /// Image path; passed to API_AddTc, copied into MyPenProject.fileaddress on each press, and
        /// stored in snapshots.
        /// </summary>
        private string m_fileName;
        private uint m_FontSize = default_Font_Size;
        public uint m_FontColor = default_Font_Color;
        private uint m_FontHJG = default_Font_HJG;
        private string m_FontName = default_FontName;

        /// <summary>
        /// Shared by all instances; the delete branch of doMouseDown sets it to the deleted
        /// control's image.
        /// </summary>
        public static BitmapSource m_imgSource;

        /// <summary>
        /// Builds an undo snapshot. Indices 0-1 hold the frame's top-left corner and 5-6 its
        /// bottom-right corner, both mapped into the parent; 2-3 hold the frame size and 4 the
        /// angle. All positions and sizes are divided by the parent size. Example: parent 1000x800
        /// and an unrotated 300x300 frame from (350,250) to (650,550) give 0.35, 0.3125, 0.3,
        /// 0.375, 0, 0.65, 0.6875.
        /// </summary>
        public MyRDItemTC CreateRd()//记录数据
        {
            var mr = new MyRDItemTC();
            mr.m_dITTansformInfo = new double[20];
            mr.m_imgaddress = m_fileName;

            // Half the work area is the fallback frame size used below.
            var workArea = SystemParameters.WorkArea; //获取主工作区屏幕大小
            double scrWidth = workArea.Width / 2;
            double scrHeight = SystemParameters.WorkArea.Height / 2;

            // Precondition: the control is a direct child of a Grid, which TransformToAncestor
            // also needs as an ancestor.
            var panel = Parent as Grid;
            var parentwidth = panel.ActualWidth;
            var parentheight = panel.ActualHeight;

            var ftwidth = frame.ActualWidth;
            var ftheight = frame.ActualHeight;
            // Explicit Width and Height are preferred because ActualWidth and ActualHeight only
            // update after a layout pass.
            if (frame.Height > 0 && frame.Width > 0)
            {
                ftwidth = frame.Width;
                ftheight = frame.Height;
            }
            if (ftwidth < min_frame_w) ftwidth = scrWidth;
            if (ftheight < min_frame_h) ftheight = scrHeight;
            GeneralTransform gteStepl = frame.TransformToAncestor(panel);
            if (gteStepl != null)
            {
                Point pointA;
                Point pointD;
                pointA = gteStepl.Transform(new Point(0, 0));
                // The two corners go through the frame's rotation, so their midpoint is the true
                // centre even when rotated; SetTCInfo relies on this.
                pointD = gteStepl.Transform(new Point(frame.ActualWidth, frame.ActualHeight));

                mr.m_dITTansformInfo[0] = pointA.X / parentwidth;
                mr.m_dITTansformInfo[1] = pointA.Y / parentheight;
                mr.m_dITTansformInfo[2] = ftwidth / parentwidth;
                mr.m_dITTansformInfo[3] = ftheight / parentheight;
                mr.m_dITTansformInfo[4] = m_angle;
                mr.m_dITTansformInfo[5] = pointD.X / parentwidth;
                mr.m_dITTansformInfo[6] = pointD.Y / parentheight;
            }

            // Text controls store text and font data; image controls keep a reference to the
            // current image source instead.
            if (text.Visibility == Visibility.Visible)
            {
                mr.m_nTextFontInfo = new UInt32[20];
                mr.m_nTextFontInfo[0] = m_FontSize;
                mr.m_nTextFontInfo[1] = m_FontColor;
                if (m_FontHJG > 0)
                {
                    mr.m_nTextFontInfo[2] = m_FontHJG;
                }
                mr.m_sfontname = m_FontName;

                mr.m_text = GetText();
            }
            else
            {
                mr.m_img = img.Source;
            }

            // DeleteTC hides the control, so a hidden state is recorded as deleted and UnDo can
            // hide or show the control again from it.
            if (Visibility == Visibility.Hidden)
            {
                mr.m_isdelete = true;
            }
            else
            {
                mr.m_isdelete = false;
            }
            return mr;
        }
        /// <summary>
        /// Records an undo step only when edits are pending. It adds a parent entry when baddparent
        /// is set, pushes the previous snapshot, takes a fresh one and clears m_canundo. Calls made
        /// before and after each gesture therefore add one step per actual change. MyTC_OnLoaded
        /// passes false to record a baseline without a parent entry.
        /// </summary>
        public void pushundo(bool baddparent=true)
        {
            if (m_canundo)
            {
                // A step added to the parent list re-enables the two controls on New_page.g_whit.
                if (baddparent && New_page.g_whit != null)
                {
                    New_page.g_whit.Top_cx.IsEnabled = true;
                    New_page.g_whit.Top_cx1.IsEnabled = true;
                }

                if (baddparent)
                {
                    // The parent entry holds only a reference to this control; the snapshot itself
                    // stays in this control's own lists.
                    m_RDListParent.Add(new MyRDItem(null, null,this,0));
                }

                if (m_mrd != null)
                {
                    m_RDList.Add(m_mrd);
                }
                // The new snapshot holds the state as of this call, and the stack holds every
                // earlier one.
                m_mrd = CreateRd();
                m_RDList.Remove(m_mrd);
                m_canundo = false;
            }
        }

        /// <summary>
        /// With pending edits, restores m_mrd, the state at the last pushundo, and returns false.
        /// Otherwise it pops the newest stacked snapshot and returns true. With nothing left, or a
        /// snapshot marked deleted, the control is hidden. The restored snapshot becomes m_mrd.
        /// </summary>
        public bool UnDo()
        {
            MyRDItemTC tc = null;
            bool bDel = true;

            if (m_canundo)
            {
                bDel = false;
                tc = m_mrd;
            }
            else
            {
                var n = m_RDList.Count - 1;
                if (n>=0)
                {
                    tc = m_RDList[n];
                }
            }
            if (tc!=null) m_RDList.Remove(tc);

            if (tc == null || tc.m_isdelete)
            {
                Visibility = Visibility.Hidden;

            }
            else
            {
                Visibility = Visibility.Visible;
                // gd is null, so SetTCInfo reads the geometry against the Grid parent.
                SetTCInfo(tc.m_dITTansformInfo, tc.m_nTextFontInfo, 
                    tc.m_sfontname, tc.m_text, 
                    tc.m_img as BitmapSource, null);
                // The snapshot's image is written to its stored path through NoteAPI.
                NoteAPI.api_SaveBitmapSource(tc.m_img as BitmapSource, tc.m_imgaddress);
            }
            m_mrd = tc;
            m_canundo = false;
            return bDel;
        }

        /// <summary>
        /// index is 0 for new items and an existing NoteAPI index for LoadTC; _RDListP is shared
        /// with the caller.
        /// </summary>
        public MyTC(int index,List<MyRDItem> _RDListP)
        {
            m_RDListParent = _RDListP;
            m_tcindex = index;
            InitializeComponent();

            // Frame size is set after InitializeComponent because that call creates frame.
            frame.Width = default_frame_w;
            frame.Height = default_frame_h;
        }

        /// <summary>
        /// Acts only on text controls and only when the colour changes, so repeated calls add no
        /// undo step. The shifts isolate one byte each: 0x11223344 gives A=0x11, R=0x22, G=0x33,
        /// B=0x44.
        /// </summary>
        public void SetColor(uint uData)
        {
            if (uData != m_FontColor &&
                m_tctype == tctypeText)
            {
                m_FontColor = uData;
                text.Foreground =
                    new SolidColorBrush(Color.FromArgb((byte) (m_FontColor >> 24), (byte)(m_FontColor<<8 >> 24),
                                                       (byte)(m_FontColor << 16 >> 24), (byte)(m_FontColor << 24 >> 24)));
                m_isneedsave = m_canundo = true;
            }
        }
        /// <summary>
        /// Returns true exactly once after DeleteTC, clearing the flag. After that it returns true
        /// while the control is visible with unsaved changes.
        /// </summary>
        public bool isedit()
        {
            if (isdelet == 1)
            {
                isdelet = 0;
                return true;
            }
            if (Visibility == Visibility.Visible && m_isneedsave)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Replaces the whole document through one TextRange spanning all content.
        /// </summary>
        private void SetText(string txtContent)
        {
            var doc = text.Document;
            var content = new TextRange(doc.ContentStart,
                                        doc.ContentEnd);
            content.Text = txtContent;
        }

        /// <summary>
        /// TextRange.Text over a FlowDocument ends with "\r\n" for the last paragraph; timer_Tick
        /// and UnActive compare against that form.
        /// </summary>
        public string GetText()
        {
            var doc = text.Document;
            var content = new TextRange(doc.ContentStart,
                                        doc.ContentEnd);
            return content.Text;
        }

        /// <summary>
        /// Hides both variants of the three corner handles, whose hit areas doMouseDown tests:
        /// item4 bottom-right, item5 top-left, item6 top-right.
        /// </summary>
        public void hidanjian()        {
            item4.Visibility = Visibility.Hidden;
            item4_1.Visibility = Visibility.Hidden;
            item5.Visibility = Visibility.Hidden;
            item5_1.Visibility = Visibility.Hidden;
            item6.Visibility = Visibility.Hidden;
            item6_1.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// Given geometry, places the frame from the divided values; without it, sizes the frame to
        /// the image or the default, centres it and resets the angle. It then switches to text or
        /// image display by m_tctype. gd lets a caller pass the Grid; otherwise Parent must be one.
        /// </summary>
        public void SetTCInfo(double[] dITTansforminfo, UInt32[] nTextFontInfo,
            string sfontname,string stext,BitmapSource imgSource,Grid gd)        {

            var workArea = SystemParameters.WorkArea; //获取主工作区屏幕大小
            double scrWidth = workArea.Width/2;
            double scrHeight = SystemParameters.WorkArea.Height/2;
            if (gd == null)
            {
                gd = Parent as Grid;
            }

            var parentwidth = gd.ActualWidth;
            var parentheight = gd.ActualHeight;

            if (dITTansforminfo != null)
            {
                double dang = 0.0;
                double left = dITTansforminfo[0]*parentwidth;
                double top = dITTansforminfo[1]*parentheight;
                double width = dITTansforminfo[2]*parentwidth;
                double height = dITTansforminfo[3]*parentheight;
                // The matrix already holds the old m_angle, so only the difference is rotated in,
                // leaving the frame at the stored angle.
                dang = dITTansforminfo[4] - m_angle;
                m_angle = dITTansforminfo[4];
                double right = dITTansforminfo[5]*parentwidth;
                double bottom = dITTansforminfo[6]*parentheight;
                frame.Width = width;
                frame.Height = height;
                // The centre comes from the two stored corners, which stay opposite under
                // rotation.
                double centx = (left + right)/2.0;
                double centy = (top + bottom) / 2.0;
                double left2 = centx - width / 2.0;
                double top2 = centy - height / 2.0;
                // The frame is positioned by Margin, and 2*left2+width-parentwidth equals
                // 2*centx-parentwidth. Example: parent 1000 and centre 600 give margin 200, which
                // moves a centred frame 100 right; centre 500 gives 0.
                frame.Margin =
                    new Thickness(left2 * 2 + width - parentwidth , top2 * 2 + height - parentheight , 0, 0);

                var matrix1 = ((MatrixTransform) frame.RenderTransform).Matrix;
                matrix1.Rotate(dang);
                frame.RenderTransform = new MatrixTransform(matrix1);
            }
            else
            {
                if (imgSource != null)
                {
                    int nw, nh;
                    nw = imgSource.PixelWidth;
                    nh = imgSource.PixelHeight;
                    // Shrinks by three quarters per pass until the image fits half the work area
                    // or a side drops below the minimum. Example: 2000x1000 with a 960x520 limit
                    // gives 1500x750, 1125x562, 843x421.
                    while (nw > scrWidth || nh > scrHeight)
                    {
                        if (nw < min_frame_w || nh < min_frame_h) break;
                        nw = nw * 3 / 4;
                        nh = nh * 3 / 4;
                    }
                    // Adds 40 pixels of padding around the image; the delete branch subtracts the
                    // same 40.
                    frame.Width = nw + 40;
                    frame.Height = nh + 40;
                }
                else
                {
                    frame.Width = default_frame_w;
                    frame.Height = default_frame_h;
                }

                m_angle = 0;
                frame.Margin = new Thickness(0,0,0,0);
                var matrix1 = ((MatrixTransform)frame.RenderTransform).Matrix;
                matrix1.Rotate(m_angle);
                frame.RenderTransform = new MatrixTransform(matrix1);
            }
            if (m_tctype == tctypeText)
            {
                if (stext != null)
                {
                    SetText(stext);
                }
                if (sfontname != null)
                {
                    m_FontName = sfontname;
                }
                // Font data layout: [0] size, [1] packed colour, [2] line spacing.
                if(nTextFontInfo!=null)
                {
                    m_FontSize = nTextFontInfo[0];
                    m_FontColor = nTextFontInfo[1];
                    m_FontHJG = nTextFontInfo[2];
                }
                else
                {

                    // Without font data the colour is this fixed packed value, not
                    // default_Font_Color.
                    m_FontColor = 4293075490;
                }

                text.FontSize = m_FontSize;
                text.FontFamily = new FontFamily(m_FontName);
                text.Foreground = new SolidColorBrush(Color.FromArgb((byte)(m_FontColor >> 24), (byte)(m_FontColor << 8 >> 24), (byte)(m_FontColor << 16 >> 24), (byte)(m_FontColor << 24 >> 24)));
                if (m_FontHJG > 0)
                {
                    text.Document.LineHeight = m_FontHJG;
                }
                // Text mode makes the text box editable and hit-testable and hides the image.
                text.Visibility = Visibility.Visible;
                img.Visibility = Visibility.Hidden;
                text.IsEnabled = true;
            	text.IsHitTestVisible = true;
            	text.Focusable = true;
            }
            else if (m_tctype == tctypeFile)
            {
                img.Source = imgSource;
                text.Visibility = Visibility.Hidden;
                img.Visibility = Visibility.Visible;
            }
            // Any gesture in progress is cancelled after new content is applied.
            m_tuchstate = 0;
        }

        /// <summary>
        /// Shared by all instances; each NewTC and each press takes the next value, so the latest
        /// control touched is drawn above the others.
        /// </summary>
        static int g_settuc = 1;
        /// <summary>
        /// Sets the type and placeholder text, loads the image for file items, adds the control to
        /// gd and applies the content. The control must be in gd before the later calls that read
        /// Parent. m_isneedsave is set so a new item gets saved; LoadTC clears it again.
        /// </summary>
        public void NewTC(Grid gd, double[] dITTansforminfo, UInt32[] nTextFontInfo,
            string sfontname, string stext, string sfilename,uint nTcType)
        {
            // m_mrtext is the placeholder text that timer_Tick clears and UnActive restores.
            m_mrtext = stext;
            BitmapSource bmp = null;
            m_tctype = nTcType;
            if (m_tctype == tctypeFile)
            {
                m_fileName = sfilename;
                if (sfilename != null)
                {
                    // A null filename leaves bmp null, so SetTCInfo uses the default frame size.
                    bmp = NoteAPI.api_PathToImgControl(sfilename,0,0);
                }
            }

            gd.Children.Add(this);
            Panel.SetZIndex(this,g_settuc++);
            SetTCInfo(dITTansforminfo, nTextFontInfo, sfontname, stext, bmp, gd);
            m_isneedsave = true;
            // Listening on the parent keeps a drag or resize going when the pointer leaves the
            // frame.
            gd.MouseMove += frame_MouseMove;
        }

        /// <summary>
        /// Writes the item to NoteAPI only when there are unsaved changes and it is visible. The
        /// layout is that of CreateRd plus the z-order at index 7, using actual sizes. The first
        /// save adds the item and keeps its index; later saves update it. The return value is
        /// always 1.
        /// </summary>
        public int SaveTC()
        {
            var panel = Parent as Panel;
            GeneralTransform gteStepl = frame.TransformToAncestor(panel);
            double parentwidth = panel.ActualWidth;
            double parentheight = panel.ActualHeight;
            if (m_isneedsave && Visibility == Visibility.Visible)
            {
                var dtfInfo = new double[20];
                var nFont = new UInt32[20];
                var nType = new UInt32[2];
                Point pointA = gteStepl.Transform(new Point(0, 0));
                Point pointD = gteStepl.Transform(new Point(frame.ActualWidth,frame.ActualHeight));
                dtfInfo[0] = pointA.X/parentwidth;
                dtfInfo[1] = pointA.Y/parentheight;
                dtfInfo[2] = frame.ActualWidth/parentwidth;
                dtfInfo[3] = frame.ActualHeight/parentheight;
                dtfInfo[4] = m_angle;
                dtfInfo[5] = pointD.X / parentwidth;
                dtfInfo[6] = pointD.Y / parentheight;
                dtfInfo[7] = Panel.GetZIndex(this);

                nFont[0] = m_FontSize;
                nFont[1] = m_FontColor;
                nFont[2] = m_FontHJG;

                nType[0] = tctypeFile;
                // The type is read from which part is showing, not from m_tctype.
                if (text.Visibility == Visibility.Visible)
                {
                    nType[0] = tctypeText;
                }
                if (m_tcindex == 0)
                {

                    m_tcindex = NoteAPI.API_AddTc(dtfInfo, null, null, nFont, m_FontName, GetText(), m_fileName, nType[0]);
                }
                else
                {
                    NoteAPI.API_SetTc(m_tcindex, dtfInfo, null, null, nFont, m_FontName, GetText());
                }
                m_isneedsave = false;
            }
            return 1;
        }

        /// <summary>
        /// Reads the item at m_tcindex into fixed buffers (260 characters for names, 1048576 for
        /// text). On a positive result it rebuilds the control through NewTC, passing nFont3 as the
        /// font data.
        /// </summary>
        public void LoadTC(Grid gd)
        {
            var dtfInfo = new double[20];
            var nFont = new UInt32[20];
            var nFont2 = new UInt32[20];
            var nFont3 = new UInt32[20];

            var fontname = new StringBuilder(260);
            var textcontent = new StringBuilder(1048576);
            var filename = new StringBuilder(260);
            var nType = new UInt32[2];
            //下面两个传递指针进去就可以读进stringbuilder了
            int n = NoteAPI.API_GetTc(m_tcindex,  dtfInfo, nFont2, nFont, nFont3,
                fontname, textcontent, filename, nType);
            if (n > 0)
            {
                NewTC(gd, dtfInfo, nFont3, fontname.ToString(),  
                    textcontent.ToString(), filename.ToString(),nType[0]);
                m_isneedsave = false;   //从笔记读回来的贴图不算改动

            }
        }

        /// <summary>
        /// A set isstylus marks this event as coming from a pen already handled by stylus_down, so
        /// it is skipped and the flag reset. istouch lets the next tctouch_down or stylus_down
        /// start a press.
        /// </summary>
        private void frame_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (isstylus==false)
            {
                doMouseDown(e.GetPosition(frame));
            }
            istouch = true;
            isstylus = false;
        }

        private void frame_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (isstylus == false)
            {
                doMouseUp();
            }
            isstylus = false;
        }
        /// <summary>
        /// Runs each second while a press is held without moving, since doMouseMove and doMouseUp
        /// stop the timer. It makes the text editable and clears the text while it still equals the
        /// placeholder plus the trailing "\r\n".
        /// </summary>
        void timer_Tick(object sender, EventArgs e)
        {
            if (text.Visibility == Visibility.Visible)
            {
                text.IsHitTestVisible = true;
                text.IsEnabled = true;
                var doc = text.Document;
                var content = new TextRange(doc.ContentStart, doc.ContentEnd);
                text.BorderThickness = new Thickness(3);
                if (content.Text == m_mrtext + "\r\n")
                {
                    content.Text="";
                }
            }
        }

        public static double getlen(double dx,double dy)
        {
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// Degrees in screen coordinates where y grows downward, so positive angles turn clockwise
        /// on screen: (1,1) gives about 45 and (-1,0) about 180.
        /// </summary>
        public static double getangle(double dx, double dy)
        {
            return Math.Atan2(dy,dx)*180.0/3.14159;
        }

        /// <summary>
        /// Walks the logical Parent chain to the nearest MyPenProject, returning null if there is
        /// none.
        /// </summary>
        MyPenProject GetProject()
        {
            FrameworkElement fk = this.Parent as FrameworkElement;
            while (fk != null)
            {
                if (fk is MyPenProject)
                {
                    return fk as MyPenProject;
                }
                fk = fk.Parent as FrameworkElement;
            }
            return null;
        }
        public bool timestart = false;
        /// <summary>
        /// Starts a one-second timer for timer_Tick and shows the text cursor; timestart tells
        /// doMouseMove and doMouseUp to stop it.
        /// </summary>
        public void timers()
        {
            timestart = true;
            timer = new DispatcherTimer();
            timer.Interval = TimeSpan.FromMilliseconds(1000);//一秒  
            this.Cursor = Cursors.IBeam;
            timer.Tick += timer_Tick;//声明  
            timer.Start();
        } 
        
        /// <summary>
        /// Raises the control, records pending edits, then picks a gesture from the press point in
        /// frame coordinates. Rotate and delete also need isactive, which only ActiveTC sets, so a
        /// press on an inactive control falls through to a drag.
        /// </summary>
        private void doMouseDown(Point ptXYFram)
        {
            Panel.SetZIndex(this,g_settuc++);
            FrameworkElement fk;
            pushundo();
            text.BorderThickness = new Thickness(3);
            timers();
            if (text.Visibility == Visibility.Visible)
            {
                istext = true;
            }

            if (ptXYFram.X > 0 && ptXYFram.X < frame.ActualWidth
                && ptXYFram.Y > 0 && ptXYFram.Y < frame.ActualHeight && !m_downhandle && !m_down)
            {

                MyPenProject.fileaddress = m_fileName;
                if (ptXYFram.X > frame.ActualWidth - item4.ActualWidth && ptXYFram.Y > frame.ActualHeight - item4.ActualHeight)
                {
                    //进行缩放初始化设置
                    CaptureMouse();
                    // m_downhandle marks resize or rotate; m_tuchstate 1 is resize and 3 is rotate.
                    m_downhandle = true;
                    item4_1.Visibility = Visibility.Hidden;
                    item4.Visibility = Visibility.Visible;

                    item5.Visibility = Visibility.Hidden;
                    item5_1.Visibility = Visibility.Hidden;
                    item6.Visibility = Visibility.Hidden;
                    item6_1.Visibility = Visibility.Hidden;
                    fk = Parent as FrameworkElement;
                    var gte = frame.TransformToAncestor(fk);
                    // Press point and frame centre are converted to parent coordinates for the
                    // drag and rotate maths.
                    mouseDownPoint = gte.Transform(ptXYFram);
                    mouseDownCent = gte.Transform(new Point(frame.ActualWidth/2,frame.ActualHeight/2));

                    // Doubled offset of the press from the frame centre, as the frame is centred
                    // and grows on both sides.
                    var mx = 2*ptXYFram.X - frame.ActualWidth;
                    var my = 2*ptXYFram.Y - frame.ActualHeight;
                    mouseDownXscale2 = frame.ActualWidth/mx;
                    mouseDownYscale2 = frame.ActualHeight/my;
                    mouseDownAngle = getangle(mx,my);
                    Cursor = Cursors.SizeNWSE;
                    m_tuchstate = 1;
                }
                else if (ptXYFram.X < item5.ActualWidth && ptXYFram.Y < item5.ActualHeight && isactive)
                {
                    //进行旋转初始化设置
                    m_tuchstate = 3;
                    CaptureMouse();
                    m_downhandle = true;
                    item5_1.Visibility = Visibility.Hidden;
                    item5.Visibility = Visibility.Visible;

                    item4.Visibility = Visibility.Hidden;
                    item4_1.Visibility = Visibility.Hidden;
                    item6.Visibility = Visibility.Hidden;
                    item6_1.Visibility = Visibility.Hidden;
                    fk = Parent as FrameworkElement;
                    var gte = frame.TransformToAncestor(fk);
                    mouseDownPoint = gte.Transform(ptXYFram);
                    mouseDownCent = gte.Transform(new Point(frame.ActualWidth / 2, frame.ActualHeight / 2));

                    var mx = 2 * ptXYFram.X - frame.ActualWidth;
                    var my = 2 * ptXYFram.Y - frame.ActualHeight;
                    mouseDownXscale2 = frame.ActualWidth / mx;
                    mouseDownYscale2 = frame.ActualHeight / my;
                    mouseDownAngle = getangle(mx, my);
                    Cursor = Cursors.Wait;
                }
                else if (ptXYFram.X > frame.ActualWidth - item6.ActualWidth && ptXYFram.Y < item6.ActualHeight && isactive)
                {
                    //执行删除动作

                    item4.Visibility = Visibility.Hidden;
                    item4_1.Visibility = Visibility.Hidden;
                    item5.Visibility = Visibility.Hidden;
                    item5_1.Visibility = Visibility.Hidden;
                    item6.Visibility = Visibility.Visible;
                    item6_1.Visibility = Visibility.Hidden;
                    // DeleteTC hides the control and records a deleted snapshot; API_DeleteTc then
                    // removes the stored item by its index.
                    DeleteTC();
                    NoteAPI.API_DeleteTc(m_tcindex);


                    m_imgSource = img.Source as BitmapSource;

                    // Image size inside the 40 pixels of padding added by SetTCInfo.
                    int nw = (int)frame.Width - 40;
                    int nh = (int)frame.Height - 40;
                    var drabmp = m_imgSource != null ? NoteAPI.api_bitmaptobytes(m_imgSource) : null;
                    int dragw = 300;   //画垃圾桶的宽度
                    // An image narrower than 300 is scaled to the frame's inner size, then widened
                    // to 300 pixels through API_PaintSmallPicWhite.
                    if (m_imgSource != null && frame.Width - 40 < dragw)
                    {
                        var newbytes = new byte[nh * nw * 4];
                        NoteAPI.API_PaintZoomPic(drabmp, m_imgSource.PixelWidth, m_imgSource.PixelHeight, newbytes, nw, nh);

                        var outbytes = new byte[dragw * nh * 4]; //300 = 垃圾桶的宽度
                        NoteAPI.API_PaintSmallPicWhite(newbytes, nw, nh, outbytes, dragw, nh);
                        new_draimg = new WriteableBitmap(dragw, nh, 96, 96, PixelFormats.Bgra32, null);
                        // Stride 1200 is 300 pixels times 4 bytes per Bgra32 pixel.
                        new_draimg.WritePixels(new Int32Rect(0, 0, dragw, nh), outbytes, 1200, 0);

                    }

                    var panel = Parent as Panel;
                    var parentwidth = panel.ActualWidth;
                    var parentheight = panel.ActualHeight;
                    // Frame size and angle go back to the snapshot taken by pushundo; m_mrd is
                    // non-null from MyTC_OnLoaded onward.
                    var dw = m_mrd.m_dITTansformInfo[2] * parentwidth;
                    var dh = m_mrd.m_dITTansformInfo[3] * parentheight;
                    m_angle = m_mrd.m_dITTansformInfo[4];

                    frame.Width = dw;
                    frame.Height = dh;

                }
                else
                {
                    // Drag: shows the idle handle variants and keeps the press point and centre in
                    // parent coordinates for doMouseMove.
                    Cursor = Cursors.Hand;
                    m_down = true;
                    item4.Visibility = Visibility.Hidden;
                    item4_1.Visibility = Visibility.Visible;
                    item5.Visibility = Visibility.Hidden;
                    item5_1.Visibility = Visibility.Visible;
                    item6.Visibility = Visibility.Hidden;
                    item6_1.Visibility = Visibility.Visible;
                    fk = Parent as FrameworkElement;
                    var gte = frame.TransformToAncestor(fk);
                    mouseDownPoint = gte.Transform(ptXYFram);
                    mouseDownCent = gte.Transform(new Point(frame.ActualWidth / 2, frame.ActualHeight / 2));
                }
                // The press also makes this the project's active control.
                MyPenProject mpp = GetProject();
                if (mpp != null)
                {
                    mpp.SetActiveTC(this);
                }
            }
            istext = false;
        }        

        /// <summary>
        /// Ends any gesture: stops the hold timer, releases capture and records the finished
        /// gesture as one undo step. It is also used by UnActive and by frame_MouseMove when the
        /// button is found released.
        /// </summary>
        private void doMouseUp()
        {
            Cursor = Cursors.Arrow;
            if (timestart)
            {
                timer.Stop();
                timestart = false;
            }
            
            if (m_downhandle)
            {
                ReleaseMouseCapture();
                m_downhandle = false;
                Cursor = Cursors.Arrow;
                pushundo();
            }
            if (m_down)
            {
                ReleaseMouseCapture();
                m_down = false;
                Cursor = Cursors.Arrow;
                pushundo();
            }

            m_tuchstate = 0;
        }

        /// <summary>
        /// Moving cancels the hold timer. In a resize or rotate, the four transformed frame
        /// corners, in parent coordinates, decide whether a step may grow or turn further.
        /// </summary>
        private void doMouseMove(Point ptXYFram)
        {
            if (timestart)
            {
                timer.Stop();
            }
            if (m_downhandle)
            {
                FrameworkElement fk = Parent as FrameworkElement;
                var gte = frame.TransformToAncestor(fk);
                var pfk = gte.Transform(ptXYFram);
                // Corners may go at most 20 pixels beyond the parent's edges before growth or
                // rotation outward is refused.
                int haibyond = -20;
        var point1 = gte.Transform(new Point( 0,  0));
    var point2 = gte.Transform(new Point( frame.ActualWidth,  0));
    var point3 = gte.Transform(new Point(0,frame.ActualHeight));
    var point4 = gte.Transform(new Point( frame.ActualWidth,frame.ActualHeight));
            if (m_tuchstate == 0)
            {
                var l = getlen(pfk.X - mouseDownPoint.X,pfk.Y - mouseDownPoint.Y);
                if (l > 20)
                {
                    var an = getangle(pfk.X - mouseDownPoint.X, pfk.Y - mouseDownPoint.Y) - (m_angle + 45);
                    if (an < 0) an += 360;
                    if (an < 30 || an > 330 || (an > 150 && an < 210))
                    {
                        Cursor = Cursors.SizeNWSE;
                    }
                    else
                    {
                        Cursor = Cursors.SizeNWSE;
                    }
                }

            }

            // Image controls resize width and height separately. Growth stops while any corner is
            // more than 20 pixels outside, but shrinking is always allowed because d is then no
            // larger than the current size.
            if (m_tuchstate == 1)
            {
                if (this.text.Visibility == Visibility.Hidden)
                {
                    var d = (2 * ptXYFram.X - frame.ActualWidth) * mouseDownXscale2;
                if (d < min_frame_w) d = min_frame_w;
                if (d > frame.ActualWidth)
                    {
                        if (point1.X < haibyond || point2.X < haibyond || point3.X < haibyond || point4.X < haibyond || point1.X > fk.ActualWidth - haibyond ||
    point2.X > fk.ActualWidth - haibyond || point3.X > fk.ActualWidth - haibyond || point4.X > fk.ActualWidth - haibyond)
                        {
                            return;
                        }
                        if (point1.Y < haibyond || point2.Y < haibyond || point3.Y < haibyond || point4.Y < haibyond || point3.Y > fk.ActualHeight - haibyond || point4.Y > fk.ActualHeight - haibyond || point1.Y > fk.ActualHeight - haibyond || point2.Y > fk.ActualHeight - haibyond)
                        {
                            return;
                        }
                    }
                    frame.Width = d;
                    var d22 = (2 * ptXYFram.Y - frame.ActualHeight) * mouseDownYscale2;
                if (d22 < min_frame_h) d22 = min_frame_h;
                if (d22 > frame.ActualHeight)
                    {
                        if (point1.X < haibyond || point2.X < haibyond || point3.X < haibyond || point4.X < haibyond || point1.X > fk.ActualWidth - haibyond ||
    point2.X > fk.ActualWidth - haibyond || point3.X > fk.ActualWidth - haibyond || point4.X > fk.ActualWidth - haibyond)
                        {
                            return;
                        }
                        if (point1.Y < haibyond || point2.Y < haibyond || point3.Y < haibyond || point4.Y < haibyond || point3.Y > fk.ActualHeight - haibyond || point4.Y > fk.ActualHeight - haibyond || point1.Y > fk.ActualHeight - haibyond || point2.Y > fk.ActualHeight - haibyond)
                        {
                            return;
                        }
                    }
                    frame.Height = d22;
                    
                }
                else
                {
                    // Text controls keep their aspect ratio and scale the font with the frame.
                    double neww = (2 * ptXYFram.X - frame.ActualWidth) * mouseDownXscale2;
                    if (neww < min_frame_w) neww=min_frame_w;
                    double wratio = neww / frame.Width;
                    double newh = (2 * ptXYFram.Y - frame.ActualHeight) * mouseDownYscale2;
                    if (newh < min_frame_h) newh = min_frame_h;
                    double hratio = newh / frame.Height;
                    // The smaller ratio drives both sides. Example: a 300x200 frame with neww 360
                    // (1.2) and newh 220 (1.1) becomes 330x220, and font 15 becomes 16.5, stored
                    // as 16.
                    if (wratio >= hratio)
                    {
                        if (hratio>=1)
                        {
                            if (point1.X < haibyond || point2.X < haibyond || point3.X < haibyond || point4.X < haibyond || point1.X > fk.ActualWidth-haibyond ||
                            point2.X > fk.ActualWidth-haibyond || point3.X > fk.ActualWidth-haibyond || point4.X > fk.ActualWidth-haibyond)
                            {
                                return;
                            }
                            if (point1.Y < haibyond || point2.Y < haibyond || point3.Y < haibyond || point4.Y < haibyond || point3.Y > fk.ActualHeight-haibyond || point4.Y > fk.ActualHeight-haibyond || point1.Y > fk.ActualHeight-haibyond || point2.Y > fk.ActualHeight-haibyond)
                            {
                                return;
                            }

                        }
                        this.frame.Height = newh;
                        this.frame.Width = this.frame.Width * hratio;
                        var fontsize = text.FontSize * hratio;
                        text.FontSize = fontsize;
                        m_FontSize = (uint)fontsize;
                    }
                    else
                    {
                        if (wratio>=1)
                        {
                            if (point1.X < haibyond||point2.X < haibyond||point3.X < haibyond||point4.X < haibyond || point1.X > fk.ActualWidth-haibyond ||
    point2.X > fk.ActualWidth-haibyond||point3.X > fk.ActualWidth-haibyond||point4.X > fk.ActualWidth-haibyond)
                            {
                                return;
                            }
                            if (point1.Y < haibyond || point2.Y < haibyond || point3.Y < haibyond || point4.Y < haibyond || point3.Y > fk.ActualHeight-haibyond || point4.Y > fk.ActualHeight-haibyond || point1.Y > fk.ActualHeight-haibyond|| point2.Y > fk.ActualHeight-haibyond)
                            {
                                return;
                            }
                        }

                        this.frame.Width = neww;
                        this.frame.Height = this.frame.Height * wratio;
                        var fontsize = text.FontSize * wratio;
                        text.FontSize = fontsize;
                        m_FontSize = (uint)fontsize;
                    }
                }
                m_isneedsave = m_canundo = true;
                
            }

                if (m_tuchstate == 3)
                {
                    double fDeg = 0.0;
                    double fDel;
                    // The pointer's angle around the centre in parent coordinates, minus its angle
                    // in unrotated frame coordinates, is the absolute rotation the frame should
                    // have. Example: a press at local (10,10) on a 300x300 frame gives -135; a
                    // pointer straight above the centre gives -90, so fDeg is 45.
                    fDeg = getangle(pfk.X - mouseDownCent.X,pfk.Y - mouseDownCent.Y) - mouseDownAngle;
                    // fDel is the old angle minus the new one, so rotating by -fDel adds the
                    // change to the matrix.
                    fDel = m_angle - fDeg;

                    // Each check stops a rotation step in the direction that would push a corner
                    // further outside the parent, while still allowing rotation back inside. A
                    // stopped step leaves m_angle as the matrix shows it.
                    if (point1.X < haibyond|| point4.X > fk.ActualWidth- haibyond||point4.X < haibyond || point1.X > fk.ActualWidth- haibyond)
                    {
                        if (fDeg<0)
                        {
                            return;
                        }
                    }
                    if (point3.X < haibyond || point2.X > fk.ActualWidth- haibyond||point2.X < haibyond || point3.X > fk.ActualWidth- haibyond)
                    {
                        if (fDeg>0)
                        {
                            return;
                        }

                    }
                    if (point1.Y < haibyond || point4.Y > fk.ActualHeight- haibyond|| point1.Y > fk.ActualHeight- haibyond || point4.Y < haibyond)
                    {
                        if (fDeg>0)
                        {
                            return;
                        }

                    }
                    if (point2.Y < haibyond || point3.Y > fk.ActualHeight- haibyond|| point2.Y > fk.ActualHeight- haibyond || point3.Y < haibyond)
                    {
                        if (fDeg<0)
                        {
                            return;
                        }

                    }
                    m_angle = fDeg;
                    if (m_angle < 0) m_angle += 360;
                    if (m_angle >= 360) m_angle -= 360;

                    var matrix1 = ((MatrixTransform) frame.RenderTransform).Matrix;
                    matrix1.Rotate(-fDel);
                    frame.RenderTransform = new MatrixTransform(matrix1);
                    m_isneedsave = m_canundo = true;
                }
            }
            else if (m_down)
            {
                var gd = Parent as Grid;
                var gte = frame.TransformToAncestor(gd);
                var pgd = gte.Transform(ptXYFram);
                double left = 2 * (mouseDownCent.X - mouseDownPoint.X + pgd.X) - gd.ActualWidth;
                double top = 2 * (mouseDownCent.Y - mouseDownPoint.Y + pgd.Y) - gd.ActualHeight;
                // Clamps keep the unrotated frame inside the Grid: with parent 1000 and frame 300
                // the margin stays in [-700, 700], so the centre stays in [150, 850].
                if (left < frame.ActualWidth - gd.ActualWidth) left = frame.ActualWidth - gd.ActualWidth;
                if (left > gd.ActualWidth - frame.ActualWidth) left = gd.ActualWidth - frame.ActualWidth;
                if (top < frame.ActualHeight - gd.ActualHeight) top = frame.ActualHeight - gd.ActualHeight;
                if (top > gd.ActualHeight - frame.ActualHeight) top = gd.ActualHeight - frame.ActualHeight;
                frame.Margin = new Thickness(left, top, 0, 0);
                m_isneedsave = m_canundo = true;
            }
        }

        /// <summary>
        /// Also attached to the parent Grid by NewTC. A released button found here ends the
        /// gesture, as the release may have happened outside the control.
        /// </summary>
        public void frame_MouseMove(object sender, MouseEventArgs e)
        {
            if (m_down || m_downhandle)
            {
                if(e.LeftButton == MouseButtonState.Released)
                {
                    doMouseUp();
                    return;
                }
                doMouseMove(e.GetPosition(frame));
                if (text.Visibility==Visibility.Visible)
                {
                    ischanged = true;
                }

            }
        }

        /// <summary>
        /// Typing marks the control unsaved and undoable.
        /// </summary>
        private void text_TextChanged(object sender, TextChangedEventArgs e)
        {
            m_isneedsave = m_canundo = true;
        }
        

        public void Active()
        {
        }
        /// <summary>
        /// Records pending edits, drops the border and handles, and ends any gesture. For text it
        /// locks editing and puts the placeholder back if the text is empty.
        /// </summary>
        public void UnActive()
        {
            pushundo();
            text.BorderThickness = new Thickness(0);
            isactive = false;
            doMouseUp();
            if (text.Visibility == Visibility.Visible)
            {
                text.IsEnabled = false;
            	text.IsHitTestVisible = false;
                var str = GetText();
                // An emptied RichTextBox reads as "" or as a lone trailing "\r\n".
                if (str == "" || str == "\r\n")
                {
                    SetText(m_mrtext);
                }
            }
            item4.Visibility = Visibility.Hidden;
            item4_1.Visibility = Visibility.Hidden;
            item5.Visibility = Visibility.Hidden;
            item5_1.Visibility = Visibility.Hidden;
            item6.Visibility = Visibility.Hidden;
            item6_1.Visibility = Visibility.Hidden;
            border0.Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// border1 shows only while the pointer is over the control.
        /// </summary>
        void UserControl_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            border1.Visibility = Visibility.Hidden;
        }

        void UserControl_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            border1.Visibility = Visibility.Visible;
        }

        /// <summary>
        /// Enables the rotate and delete handles in doMouseDown and shows the idle handle variants.
        /// </summary>
        public void ActiveTC()
        {
            isactive = true;
            item4_1.Visibility = Visibility.Visible;
            item4.Visibility = Visibility.Hidden;
            item5_1.Visibility = Visibility.Visible;
            item5.Visibility = Visibility.Hidden;
            item6_1.Visibility = Visibility.Visible;
            item6.Visibility = Visibility.Hidden;
        }
        /// <summary>
        /// One-shot flag set by DeleteTC and cleared when isedit reports it.
        /// </summary>
        private int isdelet = 0;

        /// <summary>
        /// Forcing m_canundo makes pushundo record a snapshot marked deleted; the step before it
        /// stays on the stack, so UnDo shows the control again.
        /// </summary>
        public void DeleteTC()
        {
            isdelet = 1;
            Visibility = Visibility.Hidden;
            m_canundo = true;
            pushundo();
        }

        /// <summary>
        /// True during a multi-finger manipulation; tctouch_down then starts no press, so touch
        /// gestures do not also drag.
        /// </summary>
        public bool touchrota = false;
		private bool istouch = false;
		private bool isstylus = false;
        private void frame_ManipulationStarting(object sender, ManipulationStartingEventArgs e)//触摸开始
        {
            pushundo();
        }

        /// <summary>
        /// Single-finger deltas are cancelled, leaving that input to the touch and mouse handlers.
        /// Two or more fingers rotate and scale the frame directly.
        /// </summary>
        private void frame_ManipulationDelta(object sender, ManipulationDeltaEventArgs e)
        {
            //触摸进行
            var count = e.Manipulators.Count();
            if (count == 1)
            {
                e.Cancel();
            }
            if (count > 1)
            {
                touchrota = true;
                item4.Visibility = Visibility.Hidden;
                item4_1.Visibility = Visibility.Hidden;
                item5.Visibility = Visibility.Hidden;
                item5_1.Visibility = Visibility.Hidden;
                item6.Visibility = Visibility.Hidden;
                item6_1.Visibility = Visibility.Hidden;
                var matrix = ((MatrixTransform) frame.RenderTransform).Matrix;

                // Rotation is about the frame centre (RenderTransformOrigin), and m_angle follows it
                // in [0, 360) so that saved data matches.
                matrix.RotateAt(e.DeltaManipulation.Rotation, 0, 0);
                var rot = e.DeltaManipulation.Rotation;
                var itemManipulation = e.DeltaManipulation;
                // Scaling changes the frame size rather than the matrix, so the matrix carries
                // only rotation, matching how SetTCInfo and SaveTC treat size and angle
                // separately.
                frame.Width = frame.ActualWidth * itemManipulation.Scale.X;
                frame.Height = frame.ActualHeight * itemManipulation.Scale.Y;
                m_angle += rot;
                if (m_angle < 0) m_angle += 360;
                if (m_angle >= 360) m_angle -= 360;
                ((MatrixTransform) frame.RenderTransform).Matrix = matrix;
            }
            // This also runs for cancelled single-finger deltas, so any manipulation marks the
            // control changed.
            m_isneedsave = m_canundo = true;
        }

        private void frame_ManipulationCompleted(object sender, ManipulationCompletedEventArgs e)//触摸结束
        {
            touchrota = false;
            pushundo();
        }

        /// <summary>
        /// Keeps the image's aspect ratio from its previous Width and Height: 200x100 resized to
        /// width 300 becomes 300x150.
        /// </summary>
        private void img_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var ratio = img.Width/img.Height;
            double width = e.NewSize.Width;
            img.Width = width;
            img.Height = width/ratio;
        }

        /// <summary>
        /// Records a baseline snapshot when the control loads, so m_mrd is set before any gesture.
        /// When MyPenProject.m_isnone is set, both undo lists are cleared first and no parent entry
        /// is added.
        /// </summary>
        private void MyTC_OnLoaded(object sender, RoutedEventArgs e)
        {
            if (MyPenProject.m_isnone)
            {
                m_RDList.Clear();
                m_RDListParent.Clear();
            }
            m_canundo = true;
            pushundo(!MyPenProject.m_isnone);
        }

        /// <summary>
        /// Starts a press only outside multi-finger manipulation and only after frame_MouseDown or
        /// stylus_down has set istouch.
        /// </summary>
        private void tctouch_down(object sender, TouchEventArgs e)
        {
            var temp = e.GetTouchPoint(frame).Position;
            if (!touchrota)
            {
                if (istouch)
                {
                    doMouseDown(temp);
                    istouch = false;
                }
            }
            
        }
        public void frame_touchmove(object sender, TouchEventArgs e)
        {
            doMouseMove(e.GetTouchPoint(frame).Position);
        }

        private void tctouch_up(object sender, TouchEventArgs e)
        {
            doMouseUp();
        }

        private void txtmouse_up(object sender, MouseButtonEventArgs e)
        {
            doMouseUp();
        }

        /// <summary>
        /// Sets isstylus so the mouse events promoted from this pen are skipped. istouch alternates
        /// here: one call starts a press and clears it, the next sets it again.
        /// </summary>
        private void stylus_down(object sender, StylusDownEventArgs e)
        {
            isstylus = true;
            if (istouch)
            {
                doMouseDown(e.GetPosition(frame));
                istouch = false;
            }
            else
            {
                istouch = true;
            }
        }

        /// <summary>
        /// The following promoted MouseUp sees isstylus and does not end the gesture a second time.
        /// </summary>
        private void stylus_up(object sender, StylusEventArgs e)
        {
            isstylus = true;
            doMouseUp();
        }

        private bool isactive = false;
        /// <summary>
        /// Shared by all instances; frame_MouseMove sets it while a text control is moved or
        /// resized.
        /// </summary>
        public static bool ischanged = true;
        private static bool istext = false;
        public string m_mrtext;
        /// <summary>
        /// Hold timer created by timers for timer_Tick.
        /// </summary>
        DispatcherTimer timer = null;
        
        /// <summary>
        /// Focus and the caret at the end let typing continue the existing text once the control
        /// loads.
        /// </summary>
        private void RichTextBox_OnLoaded(object sender, RoutedEventArgs e)
        {

            text.Focus();
            text.BorderThickness = new Thickness(3);
            text.CaretPosition = text.Document.ContentEnd;
        }

        /// <summary>
        /// Image built in the delete branch of doMouseDown, 300 pixels wide in Bgra32.
        /// </summary>
        WriteableBitmap new_draimg=null;
    }
}
