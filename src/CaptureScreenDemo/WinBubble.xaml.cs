/*
 * A desktop bubble window that tells a click from a drag and reacts to each. On left button down,
 * it records its position and lets DragMove run until release, then compares. A move under 3 units
 * on both axes is a click and shows the shared SurpenPen toolbar beside it, inside the work area.
 * A bigger move snaps the bubble to the nearest work-area edge when WindowSetting.g_BubbleXiFu is
 * 1. The work area is taken from the screen under the bubble's centre and converted to
 * device-independent units with App.returnScreenXS.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 桌面上的悬浮气泡，点击打开笔工具栏。
    /// </summary>
    public partial class WinBubble : Window
    {
        /// <summary>
        /// x、y 是设备无关单位下的位置（调用方已经除以了屏幕缩放）。
        /// </summary>
        public WinBubble(double x, double y)
        {
            InitializeComponent();
            Left = x;
            Top = y;
        }

        /// <summary>
        /// DragMove 在松开鼠标后才返回：位置没变是点击，打开笔工具栏；变了是拖动，按设置吸附到屏幕边上。
        /// </summary>
        private void WinBubble_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            double oldleft = Left;
            double oldtop = Top;
            DragMove();

            Rect wa = getworkarea();
            // A move under 3 units in both directions still counts as a click. E.g. moved 2 right
            // and 1 down is a click; moved 5 right is a drag.
            if (Math.Abs(Left - oldleft) < 3 && Math.Abs(Top - oldtop) < 3)
            {
                // The toolbar is built once and kept in New_page.g_surpenypen, so later clicks
                // reuse it.
                if (New_page.g_surpenypen == null)
                {
                    New_page.g_surpenypen = new SurpenPen();
                }
                SurpenPen pen = New_page.g_surpenypen;
                // 放在气泡右边，右边放不下时放左边
                pen.Left = Left + ActualWidth;
                // E.g. bubble Left 1800, ActualWidth 60, pen Width 200, work area Right 1920:
                // 1860+200 > 1920, so the pen moves to 1600.
                if (pen.Left + pen.Width > wa.Right)
                {
                    pen.Left = Left - pen.Width;
                }
                pen.Top = Top;
                // Only the bottom edge is clamped; the top follows the bubble.
                if (pen.Top + pen.Height > wa.Bottom)
                {
                    pen.Top = wa.Bottom - pen.Height;
                }
                // Both flags on the shared toolbar are reset before it is shown and its close
                // timer started.
                pen.m_changclick = false;
                pen.m_isclick = false;
                pen.Show();
                pen.Activate();
                pen.m_timerClose.Start();
            }
            else if (WindowSetting.g_BubbleXiFu == 1)
            {
                // 吸附到最近的工作区边上，再保证整个气泡在工作区里
                double right = wa.Right - ActualWidth;
                double bottom = wa.Bottom - ActualHeight;
                double dl = Left - wa.Left;
                double dr = right - Left;
                double dt = Top - wa.Top;
                double db = bottom - Top;
                // A tie goes to the first match in the order left, right, top, bottom. E.g. work
                // area 0..1920 by 0..1040, bubble 60x60 at Left 100, Top 500: dl 100, dr 1760, dt
                // 500, db 480; min is dl, so Left becomes 0.
                double min = Math.Min(Math.Min(dl, dr), Math.Min(dt, db));
                if (min == dl)
                {
                    Left = wa.Left;
                }
                else if (min == dr)
                {
                    Left = right;
                }
                else if (min == dt)
                {
                    Top = wa.Top;
                }
                else
                {
                    Top = bottom;
                }
                // Clamping after the snap keeps the other axis inside the work area too, e.g. a
                // bubble dragged partly below the bottom and snapped to the left edge.
                Left = Math.Max(wa.Left, Math.Min(Left, right));
                Top = Math.Max(wa.Top, Math.Min(Top, bottom));
            }
        }

        /// <summary>
        /// 气泡在程序运行时一直都在，Alt+F4 关不掉它；程序退出时 WPF 不理会这里的取消，气泡随程序关掉。
        /// </summary>
        private void WinBubble_OnClosing(object sender, CancelEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>
        /// 气泡所在屏幕的工作区（不含任务栏），换算成设备无关单位。
        /// </summary>
        private Rect getworkarea()
        {
            double xs = App.returnScreenXS();
            // Screen.FromPoint needs physical pixels, so the centre in DIPs is multiplied by the
            // scale; WorkingArea comes back in pixels and is divided back.
            System.Drawing.Rectangle wa = System.Windows.Forms.Screen.FromPoint(new System.Drawing.Point(
                (int)((Left + ActualWidth / 2) * xs), (int)((Top + ActualHeight / 2) * xs))).WorkingArea;
            return new Rect(wa.Left / xs, wa.Top / xs, wa.Width / xs, wa.Height / xs);
        }
    }
}
