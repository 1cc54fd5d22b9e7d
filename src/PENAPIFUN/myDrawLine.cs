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
        private bool m_isnewline = true;
        private double m_oldx, m_oldy, m_oldyali;
        private int[] m_rect = new int[4];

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
            CaptureScreenDemo.NoteAPI.API_DrawPenToData(m_oldx / w, m_oldy / h, m_oldyali, x / w, y / h, pressure,
                w, h, m_draimg.BackBufferStride, m_draimg.BackBuffer, m_rect, false);
            if (m_rect[2] > m_rect[0] && m_rect[3] > m_rect[1])
            {
                m_draimg.AddDirtyRect(new Int32Rect(m_rect[0], m_rect[1], m_rect[2] - m_rect[0], m_rect[3] - m_rect[1]));
            }
            m_draimg.Unlock();
            m_oldx = x;
            m_oldy = y;
            m_oldyali = pressure;
        }
    }
}
