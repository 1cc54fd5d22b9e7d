/*
 * Draws the resize frame around a selection: a Border bound to the control's own BorderBrush and
 * BorderThickness, plus eight dots placed by alignment on its corners and edge midpoints.
 * MaskCanvas sets the control's position and size and calls GetPlacement to learn which dot, if
 * any, a mouse press hit. The mapping is simply a dot's index in m_dots. Two public methods hide
 * or show all the dots together.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Shapes;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 选区的缩放框：边框和八个缩放点（ResizeThumbPlacement）。
    /// 按下哪个圆点由 MaskCanvas 用 GetPlacement 判断，拖动时它改变选区大小。
    /// </summary>
    public class IndicatorObject : ContentControl
    {
        /// <summary>
        /// Diameter of each dot in WPF units.
        /// </summary>
        private const double m_dotSize = 8;
        /// <summary>
        /// Index i holds the dot for placement i + 1; the constructor loop fixes that order.
        /// </summary>
        private Ellipse[] m_dots = new Ellipse[8];

        public IndicatorObject()
        {
            Grid grid = new Grid();
            Border border = new Border();
            // Source = this makes the border follow the BorderBrush and BorderThickness that
            // MaskCanvas sets on this control.
            border.SetBinding(Border.BorderBrushProperty, new Binding("BorderBrush") { Source = this });
            border.SetBinding(Border.BorderThicknessProperty, new Binding("BorderThickness") { Source = this });
            grid.Children.Add(border);

            // 圆点的位置：左、中、右 / 上、中、下，顺序与 ResizeThumbPlacement 的 1..8 相同
            HorizontalAlignment[] hs =
            {
                HorizontalAlignment.Left, HorizontalAlignment.Center, HorizontalAlignment.Right, HorizontalAlignment.Right,
                HorizontalAlignment.Right, HorizontalAlignment.Center, HorizontalAlignment.Left, HorizontalAlignment.Left
            };
            VerticalAlignment[] vs =
            {
                VerticalAlignment.Top, VerticalAlignment.Top, VerticalAlignment.Top, VerticalAlignment.Center,
                VerticalAlignment.Bottom, VerticalAlignment.Bottom, VerticalAlignment.Bottom, VerticalAlignment.Center
            };
            // Opposite corners share a cursor; for example, index 0 (top left) and index 4 (bottom
            // right) both use SizeNWSE.
            Cursor[] cursors =
            {
                Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE,
                Cursors.SizeNWSE, Cursors.SizeNS, Cursors.SizeNESW, Cursors.SizeWE
            };
            for (int i = 0; i < 8; i++)
            {
                Ellipse dot = new Ellipse();
                dot.Width = m_dotSize;
                dot.Height = m_dotSize;
                dot.Fill = Config.SelectionBorderBrush;
                dot.HorizontalAlignment = hs[i];
                dot.VerticalAlignment = vs[i];
                // 负边距让圆点的中心落在边框上
                dot.Margin = new Thickness(-m_dotSize / 2);
                dot.Cursor = cursors[i];
                m_dots[i] = dot;
                // The dots are added after the border, so they draw on top of it and receive the
                // mouse press themselves.
                grid.Children.Add(dot);
            }
            Content = grid;
        }

        /// <summary>
        /// 被按下的元素是哪个缩放点；不是缩放点时为 None。
        /// </summary>
        internal ResizeThumbPlacement GetPlacement(object source)
        {
            // 第 i 个圆点就是 ResizeThumbPlacement 的 i + 1；找不到时 -1 + 1 = None
            return (ResizeThumbPlacement)(System.Array.IndexOf(m_dots, source) + 1);
        }

        //取消圆点：椭圆截图时不能拖动缩放点
        public void quxiaoyuandian()
        {
            foreach (Ellipse dot in m_dots)
            {
                // Hidden dots take no mouse input, so a press where a dot was reaches another
                // element and GetPlacement returns None.
                dot.Visibility = Visibility.Hidden;
            }
        }

        //显示圆点
        public void xianshiyuandian()
        {
            foreach (Ellipse dot in m_dots)
            {
                dot.Visibility = Visibility.Visible;
            }
        }
    }
}
