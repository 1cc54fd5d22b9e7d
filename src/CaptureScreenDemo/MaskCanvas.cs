/*
 * Runs the mouse-driven selection on the capture overlay. A press outside the menu either starts a
 * new rectangle at the press point or, when it lands on an indicator dot, resizes the rectangle
 * kept from the press. While the mouse is captured, moves update the static selectrect, clamped to
 * the canvas. Release applies the default size for a bare click, clears a selection narrower or
 * shorter than 1 unit, or places and shows the menu. UpdateSelection moves the mask hole, the
 * border, the ellipse, the indicator and the corner geometry to selectrect, so code that changes
 * selectrect must call it afterwards.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 截图遮罩上的画布：拖动选择区域，显示选框、缩放框和截图菜单。
    /// </summary>
    public class MaskCanvas : Canvas
    {
        /// <summary>
        /// 选区，屏幕单位（WPF 单位）；CaptureMenu.save 再乘以屏幕缩放得到快照里的像素。
        /// </summary>
        public static Rect selectrect;
        /// <summary>
        /// The field is static, so the shape survives into the next MaskCanvas; here it changes
        /// only through ClearSelection.
        /// </summary>
        private static int g_mode = 1; //下一次截图开始时的形状：矩形框为1，椭圆为2

        public Rectangle selectionBorder = new Rectangle();
        public IndicatorObject indicator = new IndicatorObject();
        /// <summary>
        /// 选区矩形减去内切椭圆，坐标相对 selectionBorder；椭圆截图时作为 selectionBorder 的 Clip，把四个角盖上遮罩。
        /// </summary>
        public Geometry SlePathGeometry;
        public UIElement selectElips = new Ellipse();

        /// <summary>
        /// When this is null, a bare click leaves no selection.
        /// </summary>
        public Size? m_defaultSize;
        private CaptureMenu m_menu;
        private Path m_maskPath = new Path();
        /// <summary>
        /// UpdateSelection changes these four geometries in place; the combined geometries refer to
        /// them, so the mask and the corner clip follow without being rebuilt.
        /// </summary>
        private RectangleGeometry m_screenGeometry = new RectangleGeometry();
        private RectangleGeometry m_selectGeometry = new RectangleGeometry();
        private RectangleGeometry m_sleRectGeometry = new RectangleGeometry();
        private EllipseGeometry m_sleElipsGeometry = new EllipseGeometry();
        private bool m_isselect;
        private Point m_startPoint;
        /// <summary>
        /// None during a fresh selection; otherwise it names the dot being dragged.
        /// </summary>
        private ResizeThumbPlacement m_thumb = ResizeThumbPlacement.None;
        /// <summary>
        /// Resizing works from the rectangle as it was at the press, not from the previous move, so
        /// each move sets the dragged edges directly from the pointer.
        /// </summary>
        private Rect m_oldrect;

        public MaskCanvas()
        {
            // 透明背景，选区里面没有元素的地方也能收到鼠标
            Background = Brushes.Transparent;

            // 遮罩：整个屏幕减去选区
            m_maskPath.Fill = Config.MaskWindowBackground;
            // Exclude leaves the screen minus the selection; with an empty selection the mask
            // covers everything.
            m_maskPath.Data = new CombinedGeometry(GeometryCombineMode.Exclude, m_screenGeometry, m_selectGeometry);
            Children.Add(m_maskPath);

            SlePathGeometry = new CombinedGeometry(GeometryCombineMode.Exclude, m_sleRectGeometry, m_sleElipsGeometry);
            selectionBorder.Stroke = Config.SelectionBorderBrush;
            // A Rectangle takes a single stroke width, so only the Left part of the thickness is
            // used.
            selectionBorder.StrokeThickness = Config.SelectionBorderThickness.Left;
            Children.Add(selectionBorder);

            Ellipse elips = (Ellipse)selectElips;
            elips.Stroke = Config.SelectionBorderBrush;
            elips.StrokeThickness = Config.SelectionBorderThickness.Left;
            elips.Visibility = Visibility.Hidden;
            Children.Add(elips);

            indicator.BorderBrush = Config.SelectionBorderBrush;
            indicator.BorderThickness = Config.SelectionBorderThickness;
            indicator.Visibility = Visibility.Hidden;
            Children.Add(indicator);

            // 菜单先隐藏着加进来，Loaded 时它按屏幕缩放好自己的大小
            m_menu = new CaptureMenu(this);
            m_menu.Visibility = Visibility.Hidden;
            // The menu is added last, so it draws above the mask and the selection.
            Children.Add(m_menu);

            // 和点菜单按钮一样设定形状，菜单的静态形状也随之一致
            (g_mode == 2 ? m_menu.ellis : m_menu.rect).RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));

            // The mask's screen rectangle comes from ActualWidth and ActualHeight, which are 0
            // before the first layout, so the selection is laid out again whenever the size
            // changes.
            SizeChanged += (s, e) => UpdateSelection();
        }

        /// <summary>
        /// 清除选区；mode 是下一次截图开始时的形状（1 矩形，2 椭圆）。
        /// </summary>
        public static void ClearSelection(int mode)
        {
            // An empty Rect has zero size, so the width and height checks below 1 treat it as no
            // selection; this method does not redraw, so an instance must call UpdateSelection.
            selectrect = new Rect();
            g_mode = mode;
        }

        /// <summary>
        /// 按 Esc 或超时：与菜单的取消按钮相同。
        /// </summary>
        public void Cancel()
        {
            // Raising Click runs the same handlers as a real click on the cancel button.
            m_menu.canle.RaiseEvent(new RoutedEventArgs(ButtonBase.ClickEvent));
        }

        protected override void OnMouseLeftButtonDown(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            // Presses on the menu are left to its buttons: no capture and no change to the
            // selection.
            if (m_menu.IsMouseOver)
            {
                return;
            }
            // OriginalSource is the innermost element hit, which is the Ellipse itself when a dot
            // is pressed.
            m_thumb = indicator.GetPlacement(e.OriginalSource);
            m_oldrect = selectrect;
            if (m_thumb == ResizeThumbPlacement.None)
            {
                //重新选择区域
                m_isselect = true;
                m_startPoint = e.GetPosition(this);
                // A zero-size rectangle keeps the indicator hidden until the mouse moves.
                selectrect = new Rect(m_startPoint, m_startPoint);
                UpdateSelection();
            }
            m_menu.Visibility = Visibility.Hidden;
            // Capture keeps moves and the release coming even outside the canvas; both handlers
            // ignore events when the mouse is not captured.
            CaptureMouse();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (!IsMouseCaptured)
            {
                return;
            }
            Point p = e.GetPosition(this);
            // For example, on a 1920-wide canvas a captured pointer at X 2000 is clamped to 1920.
            p.X = Math.Max(0, Math.Min(ActualWidth, p.X));
            p.Y = Math.Max(0, Math.Min(ActualHeight, p.Y));
            if (m_isselect)
            {
                // Rect built from two points is normalized, so dragging up or left works: start
                // (100,100) and p (40,60) give a rectangle at 40,60 with size 60x40.
                selectrect = new Rect(m_startPoint, p);
            }
            else
            {
                // 拖动缩放点：只移动它所在的边，其余的边保持按下时的位置
                double l = m_oldrect.Left, t = m_oldrect.Top, r = m_oldrect.Right, b = m_oldrect.Bottom;
                switch (m_thumb)
                {
                    case ResizeThumbPlacement.LeftTop: l = p.X; t = p.Y; break;
                    case ResizeThumbPlacement.TopCenter: t = p.Y; break;
                    case ResizeThumbPlacement.RightTop: r = p.X; t = p.Y; break;
                    case ResizeThumbPlacement.RightCenter: r = p.X; break;
                    case ResizeThumbPlacement.RightBottom: r = p.X; b = p.Y; break;
                    case ResizeThumbPlacement.BottomCenter: b = p.Y; break;
                    case ResizeThumbPlacement.LeftBottom: l = p.X; b = p.Y; break;
                    case ResizeThumbPlacement.LeftCenter: l = p.X; break;
                }
                // Dragging an edge past the opposite one is normalized too: with LeftCenter, l =
                // 300 and r = 200 give Left 200 and Width 100.
                selectrect = new Rect(new Point(l, t), new Point(r, b));
            }
            UpdateSelection();
        }

        protected override void OnMouseLeftButtonUp(MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);
            if (!IsMouseCaptured)
            {
                return;
            }
            ReleaseMouseCapture();
            // Example: default size 400x300, click at (1800,900) on a 1920x1080 canvas gives x =
            // min(1800, 1520) = 1520 and y = min(900, 780) = 780; Intersect trims only when the
            // default is larger than the canvas.
            if (m_isselect && (selectrect.Width < 1 || selectrect.Height < 1) && m_defaultSize.HasValue)
            {
                //只点了一下：用默认大小，放在点下的位置，不超出屏幕
                Size size = m_defaultSize.Value;
                double x = Math.Max(0, Math.Min(m_startPoint.X, ActualWidth - size.Width));
                double y = Math.Max(0, Math.Min(m_startPoint.Y, ActualHeight - size.Height));
                selectrect = Rect.Intersect(new Rect(x, y, size.Width, size.Height), new Rect(0, 0, ActualWidth, ActualHeight));
            }
            m_isselect = false;
            m_thumb = ResizeThumbPlacement.None;
            // A resize that collapses the rectangle to under 1 unit also ends here.
            if (selectrect.Width < 1 || selectrect.Height < 1)
            {
                // Passing g_mode keeps the current shape for the next selection.
                ClearSelection(g_mode);
                UpdateSelection();
                return;
            }
            UpdateSelection();
            ShowMenu();
        }

        //菜单放在选区右下角的下面，放不下时放在上面，再放不下时放在选区里面
        private void ShowMenu()
        {
            // The size comes from the menu's fame element, not from the menu itself.
            double w = m_menu.fame.Width, h = m_menu.fame.Height;
            double x = Math.Max(0, selectrect.Right - w);
            // The menu sits 4 units below the selection.
            double y = selectrect.Bottom + 4;
            if (y + h > ActualHeight)
            {
                y = selectrect.Top - h - 4;
                if (y < 0)
                {
                    // Example: selection 0 to 1080 high on a 1080 canvas with a menu 60 high:
                    // below gives 1144 > 1080, above gives -64 < 0, so the menu goes inside at
                    // 1080 - 60 - 4 = 1016.
                    y = selectrect.Bottom - h - 4;
                }
            }
            SetLeft(m_menu, x);
            SetTop(m_menu, y);
            m_menu.Visibility = Visibility.Visible;
        }

        //按 selectrect 摆放遮罩、选框、椭圆和缩放框
        private void UpdateSelection()
        {
            Rect r = selectrect;
            // The screen rectangle is set again on every call, so the mask follows the canvas
            // size.
            m_screenGeometry.Rect = new Rect(0, 0, ActualWidth, ActualHeight);
            m_selectGeometry.Rect = r;
            // The border, the ellipse and the indicator always share the selection's bounds.
            foreach (FrameworkElement ui in new FrameworkElement[] { selectionBorder, (FrameworkElement)selectElips, indicator })
            {
                SetLeft(ui, r.Left);
                SetTop(ui, r.Top);
                ui.Width = r.Width;
                ui.Height = r.Height;
            }
            // These coordinates are relative to selectionBorder's top left corner, hence the
            // origin 0,0.
            m_sleRectGeometry.Rect = new Rect(0, 0, r.Width, r.Height);
            m_sleElipsGeometry.Center = new Point(r.Width / 2, r.Height / 2);
            // Radii of half the width and half the height make the ellipse fit exactly inside the
            // rectangle.
            m_sleElipsGeometry.RadiusX = r.Width / 2;
            m_sleElipsGeometry.RadiusY = r.Height / 2;
            // The indicator appears only when the selection has both width and height.
            indicator.Visibility = r.Width > 0 && r.Height > 0 ? Visibility.Visible : Visibility.Hidden;
        }
    }
}
