using System;
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 区域截图：拍下屏幕快照，打开遮罩窗口让用户选择区域。
    /// </summary>
    public class ScreenCaputre
    {
        public MaskWindow m_mask;

        public void StartCaputre(int timeoutSeconds, Size? defaultSize, int mode) { throw new NotImplementedException(); }
    }
}
