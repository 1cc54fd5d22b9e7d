using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 截图遮罩上的画布：拖动选择区域，显示选框、缩放框和截图菜单。
    /// </summary>
    public class MaskCanvas : Canvas
    {
        public static Rect selectrect;
        public Rectangle selectionBorder = new Rectangle();
        public IndicatorObject indicator = new IndicatorObject();
        public Geometry SlePathGeometry;
        public UIElement selectElips = new Ellipse();

        public static void getisclear(int mode) { throw new NotImplementedException(); }
    }
}
