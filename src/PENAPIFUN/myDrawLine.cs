/*
 * Draws a pen stroke into a WriteableBitmap one segment at a time. Each DrawPoint call pushes the
 * pen settings to NoteAPI and joins the previous point to the new one with API_DrawPenToData,
 * which writes straight into the locked back buffer. NewLine must come before a stroke's first
 * point so that point is drawn as a dot and the changed-area box is reset. GetLineRect then gives
 * the box around the whole stroke.
 */
using System.Windows;
using System.Windows.Media.Imaging;

namespace PENAPIFUN
{
    /// <summary>
    /// 笔画渲染：把相邻两点之间的笔画画进绘图层的图片。
    /// </summary>
    public class myDrawLine
    {
        private WriteableBitmap m_draimg;
        private int m_PenMode = PointDraw.PenModeGB;
        private uint m_PenColor = 0xFF000000;
        private int m_PenSize = 2;
        /// <summary>
        /// Starts true, so the first point is a dot, but m_linerect starts all zero, so without
        /// NewLine the stroke box keeps its top-left at 0,0.
        /// </summary>
        private bool m_isnewline = true;
        private double m_oldx, m_oldy, m_oldyali;
        /// <summary>
        /// Filled by API_DrawPenToData with left, top, right and bottom of one segment's change,
        /// right and bottom exclusive.
        /// </summary>
        private int[] m_rect = new int[4];
        private int[] m_linerect = new int[4];   //这一笔改动的左、上、右、下

        public myDrawLine(WriteableBitmap draimg)
        {
            m_draimg = draimg;
        }

        public void SetPenInfo(int penMode, uint argbColor, int penSize)
        {
            m_PenMode = penMode;
            m_PenColor = argbColor;
            m_PenSize = penSize;
        }

        //新的一笔：下一个点只画一个点，不和上一笔连起来
        public void NewLine()
        {
            m_isnewline = true;
            m_linerect[0] = m_linerect[1] = int.MaxValue;
            m_linerect[2] = m_linerect[3] = 0;
        }

        //这一笔改动的范围，撤销时只记这一块
        public Int32Rect GetLineRect()
        {
            // After NewLine with nothing drawn, left is int.MaxValue and right is 0, so this gives
            // Empty.
            if (m_linerect[2] <= m_linerect[0] || m_linerect[3] <= m_linerect[1])
            {
                return Int32Rect.Empty;
            }
            return new Int32Rect(m_linerect[0], m_linerect[1], m_linerect[2] - m_linerect[0], m_linerect[3] - m_linerect[1]);
        }

        //x、y 是图片的像素坐标
        public void DrawPoint(double x, double y, double pressure)
        {
            if (m_isnewline)
            {
                m_oldx = x;
                m_oldy = y;
                m_oldyali = pressure;
                m_isnewline = false;
            }
            int w = m_draimg.PixelWidth;
            int h = m_draimg.PixelHeight;
            //橡皮用颜色 0，把像素变成透明
            CaptureScreenDemo.NoteAPI.API_SetPenInfo(m_PenMode, m_PenMode == PointDraw.PenModeXP ? 0 : m_PenColor, m_PenSize);
            m_draimg.Lock();
            // Points go in as fractions of the image size, e.g. x = 200 on a 400-pixel-wide image
            // gives 0.5.
            CaptureScreenDemo.NoteAPI.API_DrawPenToData(m_oldx / w, m_oldy / h, m_oldyali, x / w, y / h, pressure,
                w, h, m_draimg.BackBufferStride, m_draimg.BackBuffer, m_rect, false);
            if (m_rect[2] > m_rect[0] && m_rect[3] > m_rect[1])
            {
                m_draimg.AddDirtyRect(new Int32Rect(m_rect[0], m_rect[1], m_rect[2] - m_rect[0], m_rect[3] - m_rect[1]));
                m_linerect[0] = System.Math.Min(m_linerect[0], m_rect[0]);
                m_linerect[1] = System.Math.Min(m_linerect[1], m_rect[1]);
                m_linerect[2] = System.Math.Max(m_linerect[2], m_rect[2]);
                m_linerect[3] = System.Math.Max(m_linerect[3], m_rect[3]);
            }
            m_draimg.Unlock();
            // This point starts the next segment.
            m_oldx = x;
            m_oldy = y;
            m_oldyali = pressure;
        }
    }
}
