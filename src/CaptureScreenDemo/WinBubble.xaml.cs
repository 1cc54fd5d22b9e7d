using System;
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 桌面上的悬浮气泡，点击打开笔工具栏。
    /// </summary>
    public partial class WinBubble : Window
    {
        public WinBubble(double x, double y)
        {
            InitializeComponent();
            throw new NotImplementedException();
        }
    }
}
