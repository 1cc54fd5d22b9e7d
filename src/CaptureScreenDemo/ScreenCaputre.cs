/*
 * Starts a region capture: it resets the selection shape, stores a fresh screen snapshot in
 * MaskWindow's static field, then creates, shows and activates the mask. The snapshot is taken
 * before the mask is shown, so the mask is not in it.
 */
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 区域截图：拍下屏幕快照，打开遮罩窗口让用户选择区域。
    /// </summary>
    public class ScreenCaputre
    {
        public MaskWindow m_mask;

        /// <summary>
        /// timeoutSeconds 秒内没有选区就取消；只点一下时选区取 defaultSize（上次的大小）；mode 是开始时的形状（1 矩形，2 椭圆）。
        /// </summary>
        public void StartCaputre(int timeoutSeconds, Size? defaultSize, int mode)
        {
            MaskCanvas.ClearSelection(mode);
            MaskWindow.screenSnapshot = HelperMethods.GetScreenSnapshot();
            m_mask = new MaskWindow(timeoutSeconds, defaultSize);
            m_mask.Show();
            m_mask.Activate();
        }
    }
}
