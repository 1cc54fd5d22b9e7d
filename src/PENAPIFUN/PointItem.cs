/*
 * One stroke point stored as fractions of the canvas width and height plus pressure, all set by
 * the constructor.
 */
namespace PENAPIFUN
{
    /// <summary>
    /// 笔画上的一个点：x、y 是画布宽高的比例，m_yali 是压力。
    /// </summary>
    public class PointItem
    {
        public double m_x;
        public double m_y;
        public double m_yali;

        public PointItem(double x, double y, double yali)
        {
            m_x = x;
            m_y = y;
            m_yali = yali;
        }
    }
}
