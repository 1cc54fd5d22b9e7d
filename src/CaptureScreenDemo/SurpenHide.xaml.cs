using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 隐藏的所有者窗口：让气泡和桌面便签不出现在任务栏上。
    /// </summary>
    public partial class SurpenHide : Window
    {
        public static Window g_winhide;
        public static int g_isxianshixhd = 0;

        public SurpenHide()
        {
            InitializeComponent();
            g_winhide = this;
        }
    }
}
