using System;

namespace PENAPIFUN
{
    /// <summary>
    /// 笔画渲染：把相邻两点之间的笔画画进绘图层的图片。
    /// </summary>
    public class myDrawLine
    {
        public void SetPenInfo(int penMode, uint argbColor, int penSize) { throw new NotImplementedException(); }
        public void DrawPoint(double x, double y, double pressure) { throw new NotImplementedException(); }
    }
}
