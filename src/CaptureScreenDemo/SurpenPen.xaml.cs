using System;
using System.Windows;
using System.Windows.Threading;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 笔工具栏：截图、全屏截图、新建白板、笔记库、设置和两个快捷应用。
    /// </summary>
    public partial class SurpenPen : Window
    {
        public DispatcherTimer m_timerClose;
        public bool m_changclick;
        public bool m_isclick;

        public SurpenPen()
        {
            InitializeComponent();
        }

        public void doclear() { throw new NotImplementedException(); }
        public void appgetico() { throw new NotImplementedException(); }
    }
}
