/*
 * Routes pen input to one of three bitmap layers and pushes pen settings both to a myDrawLine
 * renderer and to the native NoteAPI. Mode, color and sizes are static, so every PointDraw shares
 * them: callers set them, call SetPenInfo, then feed points through MovePenDraw or
 * MovePenDrawPressure. XP mode draws on m_xp and every other mode on m_line, either through the
 * renderer or, for an unrecognised mode, through the native call writing into the layer's bitmap.
 * m_out is never drawn on here; it backs GetFromItem and GetOutImg.
 */
using System;
using System.Runtime.InteropServices;//uint array to pointer
using System.Windows;
using System.Windows.Media.Imaging;
namespace PENAPIFUN
{
    public class PointDraw
    {
        //-----------------------------------------笔属性
        //-----------笔味
        //单线，双曲线，3点曲线,七星，可变色，铅笔，得得笔
        public const int PenModeGB = 1;
        /// <summary>
        /// Any value not listed here, such as 6, makes IsD23D false, which sends drawing through
        /// the native API and matches no SetPenInfo case.
        /// </summary>
        public const int PenModeQB = 2;
        public const int PenModeMB = 3;
        public const int PenModeHSB = 4;
        public const int PenModeLB = 5;
        public const int PenModeFB = 7;
        public const int PenModeXP = 16;
        public const int PenModeMK = 32;
        //-----------笔宽
        public const int PenSizeSamll = 1;
        public const int PenSizeNormal = 2;
        public const int PenSizeLarge = 3;
        public static int m_PenMode = PenModeGB;//默认为钢笔正常模式
        public static int m_PenSize0 = 2;//XP笔固定尺寸
        public static int m_PenSize1 = 2;//DD笔固定尺寸
        public static int m_PenSize2 = 2;//马克笔固定尺寸
        public static int m_PenSize3 = 2;
        public static int m_PenSize4 = 2;
        public static int m_PenSize5 = 2;
        public static int m_PenSize = 2;
        /// <summary>
        /// Holds 0xFF in the top byte and zeros below; both receivers get it, except the native
        /// call in XP mode, which gets 0.
        /// </summary>
        public static UInt32 m_PenColor = 0xFF000000;

        //----------------------------------------
        private PointItemS m_xp, m_line, m_out;
        /// <summary>
        /// DPI is read first so all three bitmaps share it; fill byte 255 makes the XP layer opaque
        /// white, while the line and output layers start at all-zero bytes, fully transparent.
        /// </summary>
        public PointDraw(int _w, int _h)
        {
            GetMyDpi.getdpi();
            int dpix = GetMyDpi.dpi_X;
            int dpiy = GetMyDpi.dpi_Y;
            m_xp = new PointItemS(255, _w, _h, dpix, dpiy, true);
            m_line = new PointItemS(0, _w, _h, dpix, dpiy, false);
            m_out = new PointItemS(0, _w, _h, dpix, dpiy, false);
        }
        /// <summary>
        /// Renders the panel at the output layer's size and DPI; null if rendering throws.
        /// </summary>
        public BitmapSource GetFromItem(System.Windows.Controls.Panel pItem)
        {
            return m_out.GetFromItem(pItem);
        }
        //绘制点=======后台调用
        public int MovePenDraw(Point pa, double dyali, myDrawLine myd23d)
        {
            //是不是还需要转换==判断绘制类型
            if (!IsD23D())
            {
                // Dropping the renderer makes PointItemS paint the segment itself through the
                // native call.
                myd23d = null;
            }
            // Returns 1 when the point moved more than one pixel from the previous point, else 0.
            if (PointDraw.m_PenMode == PointDraw.PenModeXP)
            {
                return m_xp.MovePenDraw(pa, dyali, myd23d);
            }
            else
            {
                return m_line.MovePenDraw(pa, dyali, myd23d);
            }
        }
        /// <summary>
        /// Same routing, but the caller's pressure is used as given rather than derived from
        /// movement.
        /// </summary>
        public int MovePenDrawPressure(Point pa, double dyali, myDrawLine myd23d)
        {
            if (!IsD23D())
            {
                myd23d = null;
            }
            if (PointDraw.m_PenMode == PointDraw.PenModeXP)
            {
                return m_xp.MovePenDrawPressure(pa, dyali, myd23d);
            }
            else
            {
                return m_line.MovePenDrawPressure(pa, dyali, myd23d);
            }
        }
        /// <summary>
        /// True for exactly the eight mode constants above, false for any other value.
        /// </summary>
        public bool IsD23D()
        {
            if (m_PenMode == PenModeXP) { return true; }
            if (m_PenMode == PenModeGB) { return true; }
            if (m_PenMode == PenModeMB) { return true; }
            if (m_PenMode == PenModeFB) { return true; }
            if (m_PenMode == PenModeLB) { return true; }
            if (m_PenMode == PenModeQB) { return true; }
            if (m_PenMode == PenModeHSB) { return true; }
            if (m_PenMode == PenModeMK) { return true; }
            return false;
        }
        /// <summary>
        /// Both layers read the same static previous point, so the sum is 0 or 2: true once a point
        /// has been drawn since the last clear.
        /// </summary>
        public bool IsDataDraw()
        {
            return m_xp.GetPointNum() + m_line.GetPointNum() > 0;
        }
        /// <summary>
        /// A layer rebuilds, and so wipes, its bitmap only when the size changed; images fetched
        /// earlier through the Get...Img methods are then stale.
        /// </summary>
        public void resetwh(int w, int h)
        {
            m_xp.resetwh(w, h, true);
            m_line.resetwh(w, h, false);
            m_out.resetwh(w, h, false);
        }
        /// <summary>
        /// The drawing layers are always wiped, the output layer only when isset is true; each
        /// clear also forgets the stroke's previous point.
        /// </summary>
        public void ClearData(bool isset)
        {
            m_xp.ClearData(isset);
            m_line.ClearData(isset);
            if (isset) { m_out.ClearData(isset); }
        }
        /// <summary>
        /// Modes HSB and FB have no size slot of their own, so they take the last size set
        /// (m_PenSize).
        /// </summary>
        public void SetPenInfo(myDrawLine myd23d)
        {
            // The renderer must be non-null for any recognised mode, since it is called unchecked.
            if (IsD23D())
            {
                switch (PointDraw.m_PenMode)
                {
                    case PointDraw.PenModeXP://xp
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize0);
                        break;
                    case PointDraw.PenModeQB://DD
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize1);
                        break;
                    case PointDraw.PenModeMK://DB
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize2);
                        break;
                    case PointDraw.PenModeMB://MB
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize3);
                        break;
                    case PointDraw.PenModeGB://3点钢笔
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize4);
                        break;
                    case PointDraw.PenModeLB://LB
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize5);
                        break;
                    case PointDraw.PenModeHSB:
                    case PointDraw.PenModeFB:
                        myd23d.SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize);
                        break;
                }
            }
            // The native API is updated for every recognised mode whether or not a renderer is
            // used.
            switch (PointDraw.m_PenMode)
            {
                case PointDraw.PenModeXP://xp
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, 0, PointDraw.m_PenSize0);
                    break;
                case PointDraw.PenModeQB://DD
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize1);
                    break;
                case PointDraw.PenModeMK://DB
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize2);
                    break;
                case PointDraw.PenModeMB://MB
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize3);
                    break;
                case PointDraw.PenModeGB://3点钢笔
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize4);
                    break;
                case PointDraw.PenModeLB://LB
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize5);
                    break;
                case PointDraw.PenModeHSB:
                case PointDraw.PenModeFB:
                    CaptureScreenDemo.NoteAPI.API_SetPenInfo(PointDraw.m_PenMode, PointDraw.m_PenColor, PointDraw.m_PenSize);
                    break;
            }
        }
        /// <summary>
        /// Each returns the bitmap the layer owns now; fetch again after resetwh.
        /// </summary>
        public BitmapSource GetXPImg()
        {
            return m_xp.m_draimg;
        }
        public System.Windows.Media.ImageSource GetLineImg()
        {
            return m_line.m_draimg;
        }
        public BitmapSource GetOutImg()
        {
            return m_out.m_draimg;
        }
    }
}
