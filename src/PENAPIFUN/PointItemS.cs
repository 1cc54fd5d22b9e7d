/*
 * Holds one drawing layer as a WriteableBitmap and turns successive pen points into stroke
 * segments on it. Points are kept normalised to the bitmap size in the static newpt and oldpt,
 * shared by every instance, so clearing any layer resets the previous point for all. Each move
 * either hands the point to a myDrawLine renderer or has the native NoteAPI paint the segment from
 * oldpt into the back buffer, then marks the touched rectangle dirty. MovePenDraw derives pressure
 * from how far the pen moved, while MovePenDrawPressure uses the caller's value.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;//uint array to pointer
using System.Windows;
using System.Windows.Media.Imaging;

namespace PENAPIFUN
{
    public class PointItemS
    {
        public static PointItem newpt, oldpt;
        /// <summary>
        /// Copied into all four bytes of every pixel when the layer is cleared.
        /// </summary>
        private byte m_clrColor;
        private int m_w, m_h;
        public WriteableBitmap m_draimg;

        private bool m_isxp;
        private DateTime newtime, oldtime;
        private Point newpit, oldpit;
        /// <summary>
        /// Becomes 1 on the first MovePenDraw call and stays 1, since each later call raises it to
        /// 2 and lowers it again.
        /// </summary>
        private int m_tice = 0;
        /// <summary>
        /// Counts every point this instance draws; ClearData leaves it unchanged.
        /// </summary>
        private int m_ptcount = 0;
        /// <summary>
        /// Because the points are static, the next point on any layer starts a new stroke instead
        /// of joining the old one.
        /// </summary>
        public void ClearOldpt()
        {
            newpt = null;
            oldpt = null;
            GC.Collect();
        }
        public int GetPointNum()
        {
            if (oldpt == null) { return 0; }
            return 1;
        }
        public int m_dpix = 96;
        public int m_dpiy = 96;
        private List<PointItem> m_lineS = new List<PointItem>();
        /// <summary>
        /// m_isxp is set before resetwh, so a bitmap is made only if the size differs from the
        /// initial 0 by 0; with both dimensions 0, m_draimg stays null.
        /// </summary>
        public PointItemS(byte _clrColor, int _w, int _h, int dpix
            , int dpiy, bool isxp)
        {
            m_isxp = isxp;
            if (m_dpix != dpix)
            {
                m_dpix = dpix;

            }
            if (m_dpiy != dpiy)
            {
                m_dpiy = dpiy;

            }
            m_clrColor = _clrColor;
            resetwh(_w, _h, m_isxp);
        }
        /// <summary>
        /// A rebuild clears the new bitmap to the fill color, which also resets the previous point;
        /// premultiplied Pbgra32 is used for the XP layer, Bgra32 otherwise.
        /// </summary>
        public void resetwh(int w, int h, bool isxp)
        {
            if (w != m_w || h != m_h || m_isxp != isxp)
            {
                m_isxp = isxp;
                m_w = w;
                m_h = h;
                if (isxp)
                {
                    m_draimg = new WriteableBitmap(m_w, m_h, m_dpix, m_dpiy,
                    System.Windows.Media.PixelFormats.Pbgra32, null);
                }
                else
                {
                    m_draimg = new WriteableBitmap(m_w, m_h, m_dpix, m_dpiy,
                    System.Windows.Media.PixelFormats.Bgra32, null);
                }
                ClearData(true);
            }
        }

        /// <summary>
        /// Filled by the native draw call and read afterwards as left, top, right, bottom of the
        /// area it touched.
        /// </summary>
        int[] m_rect = new int[4];

        /// <summary>
        /// Fill byte 255 gives 0xFFFFFFFF per pixel and 0 gives 0x00000000; the buffer stays locked
        /// while written, and the full-size dirty rectangle makes WPF show the change.
        /// </summary>
        public void ClearData(bool isset)
        {
            UInt32 col = m_clrColor;
            col = (col << 24) + (col << 16) + (col << 8) + col;
            m_draimg.Lock();
            IntPtr pBackBuffer = m_draimg.BackBuffer;
            int backBufferStride = m_draimg.BackBufferStride;
            for (int y = 0; y < m_h; y++)
            {
                unsafe
                {
                    uint* pDest = (uint*)pBackBuffer;
                    for (int x = 0; x < m_w; x++)
                    {
                        *((int*)pDest + x) = (int)col;
                    }
                }
                // Rows advance by the stride, not m_w * 4, because the back buffer may pad each
                // row.
                pBackBuffer += backBufferStride;
            }
            // 指定失效矩形
            m_draimg.AddDirtyRect(new Int32Rect(0, 0, m_w, m_h));
            m_draimg.Unlock();
            ClearOldpt();
        }








        /// <summary>
        /// Captures the panel into a new Pbgra32 bitmap matching this layer's size and DPI; any
        /// exception yields null.
        /// </summary>
        public BitmapSource GetFromItem(System.Windows.Controls.Panel pItem)
        {
            BitmapSource src = null;
            try
            {
                RenderTargetBitmap renderBitmap =
    new RenderTargetBitmap(m_draimg.PixelWidth, m_draimg.PixelHeight, m_draimg.DpiX, m_draimg.DpiY, System.Windows.Media.PixelFormats.Pbgra32);
                if (renderBitmap != null)
                {
                    renderBitmap.Render(pItem);
                    src = renderBitmap.Clone();
                    GC.Collect();
                }
            }
            catch
            {
                src = null;
            }
            return src;
        }


        /// <summary>
        /// Absolute difference in whole milliseconds: times 1.5 s apart, in either order, give
        /// 1500.
        /// </summary>
        private int DateDiff(DateTime DateTime1, DateTime DateTime2)
        {
            int dateDiff = 0;
            TimeSpan ts1 = new TimeSpan(DateTime1.Ticks);
            TimeSpan ts2 = new TimeSpan(DateTime2.Ticks);
            TimeSpan ts = ts1.Subtract(ts2).Duration();
            dateDiff = ts.Days * 24 * 60 * 60 * 1000 + ts.Hours * 60 * 60 * 1000 + ts.Minutes * 60 * 1000
                + ts.Seconds * 1000 + ts.Milliseconds;
            return dateDiff;
        }






        /// <summary>
        /// Positive root of a*p*p + (6 - a)*p = dist with a = 0.253: dist 1 gives about 0.17 and
        /// dist 200 about 18.97.
        /// </summary>
        private double transdistopress(double dist)
        {
            double a = 0.253;
            double p = (Math.Sqrt((6 - a) * (6 - a) + 4 * a * dist) + a - 6);
            p = p / (2 * a);
            return p;
        }












        public int MovePenDraw(Point pa, double dyali, myDrawLine myd23d)
        {
            int ret = 0;
            double dypress = dyali;


            {
                {
                    newpit = pa;
                    m_tice++;
                    newtime = DateTime.Now;
                    // True on every call after the first; the first call keeps dyali as passed.
                    if (m_tice == 2)
                    {
                        double len = MyTC.getlen(newpit.X - oldpit.X, newpit.Y - oldpit.Y);

                        // Clamping bounds the mapped value: len 1 gives 30 - 2*0.17, about 29.65,
                        // and len 200 about -7.9, floored to 0, so longer moves draw thinner.
                        if (len > 200) { len = 200; }
                        if (len < 1) { len = 1; }
                        double oldp = transdistopress(len);
                        oldp = 30 - oldp * 2;
                        if (oldp < 0) { oldp = 0; }
                        if (oldp > 100) { oldp = 100; }
                        double pyali = 10;
                        if (oldpt != null) { pyali = oldpt.m_yali; }
                        // Since b + pyali equals oldp, dypress is the average with the previous
                        // pressure (10 if none): len 200 after pressure 10 gives 5.
                        oldp = (oldp + pyali) / 2;
                        double b = oldp - pyali;
                        dypress = b + pyali;
                        m_tice--;
                    }
                    // Stored as fractions of the bitmap size; the renderer gets pixel coordinates
                    // back, the native call gets fractions plus size and stride.
                    newpt = new PointItem(pa.X / m_w, pa.Y / m_h, dyali);
                    // On a stroke's first point the segment starts and ends at the same point.
                    if (oldpt == null) { oldpt = newpt; }



                    newpt.m_yali = dypress;
                    // Until m_ptcount is first set, the start point takes the same pressure, so the
                    // first segment has an even width.
                    if (m_ptcount == 0)
                    {
                        oldpt.m_yali = dypress;
                    }

                    if (myd23d != null)
                    {
                        myd23d.DrawPoint(newpt.m_x * m_w, newpt.m_y * m_h, newpt.m_yali);

                    }
                    else
                    {
                        CaptureScreenDemo.NoteAPI.API_DrawPenToData(oldpt.m_x, oldpt.m_y, oldpt.m_yali, newpt.m_x, newpt.m_y,
                            newpt.m_yali, m_w, m_h, m_draimg.BackBufferStride, m_draimg.BackBuffer, m_rect, false);
                    }
                    // Squared pixel distance; a one-pixel step gives exactly 1, not above 1, so
                    // the call returns 0 and marks nothing dirty.
                    double cx = (oldpt.m_x - newpt.m_x) * m_w;
                    double cy = (oldpt.m_y - newpt.m_y) * m_h;
                    double len1 = cx * cx + cy * cy;
                    oldpt = newpt;
                    oldtime = newtime;
                    oldpit = newpit;
                    oldpt.m_yali = newpt.m_yali;
                    m_ptcount++;
                    if (len1 > 1)
                    {
                        // The renderer path leaves this bitmap untouched, so only the native path
                        // needs a dirty rectangle.
                        if (myd23d == null)
                        {//需要使用API时才设置脏区域
                            m_draimg.Lock();
                            m_draimg.AddDirtyRect(new Int32Rect(
                                m_rect[0],
                                m_rect[1],
                                m_rect[2] - m_rect[0],
                                m_rect[3] - m_rect[1]
                                ));
                            m_draimg.Unlock();
                        }
                        ret = 1;

                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Same draw step without the speed mapping or timing state: dyali is the new point's
        /// pressure.
        /// </summary>
        public int MovePenDrawPressure(Point pa, double dyali, myDrawLine myd23d)
        {
            int ret = 0;
            {
                newpt = new PointItem(pa.X / m_w, pa.Y / m_h, dyali);
                if (oldpt == null) { oldpt = newpt; }
                if (myd23d != null)
                {
                    myd23d.DrawPoint(newpt.m_x * m_w, newpt.m_y * m_h, newpt.m_yali);

                }
                else
                {
                    CaptureScreenDemo.NoteAPI.API_DrawPenToData(oldpt.m_x, oldpt.m_y, oldpt.m_yali, newpt.m_x, newpt.m_y,
                        newpt.m_yali, m_w, m_h, m_draimg.BackBufferStride, m_draimg.BackBuffer, m_rect, false);
                }
                double cx = (oldpt.m_x - newpt.m_x) * m_w;
                double cy = (oldpt.m_y - newpt.m_y) * m_h;
                double len = cx * cx + cy * cy;
                oldpt = newpt;
                m_ptcount++;
                if (len > 1)
                {
                    if (myd23d == null)
                    {//需要使用API时才设置脏区域
                        m_draimg.Lock();
                        m_draimg.AddDirtyRect(new Int32Rect(
                            m_rect[0],
                            m_rect[1],
                            m_rect[2] - m_rect[0],
                            m_rect[3] - m_rect[1]
                            ));
                        m_draimg.Unlock();
                    }
                    ret = 1;
                }
            }
            return ret;
        }
    }
}
