using System;
using System.Windows.Controls;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 选区的缩放框：边框和八个缩放点（ResizeThumbPlacement）。
    /// </summary>
    public class IndicatorObject : ContentControl
    {
        public void quxiaoyuandian() { throw new NotImplementedException(); }
        public void xianshiyuandian() { throw new NotImplementedException(); }
    }
}
