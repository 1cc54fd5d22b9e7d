/*
 * Turns a System.Drawing bitmap into a WPF Cursor. It takes an icon handle from the bitmap and
 * wraps it in a SafeHandle, so the icon is destroyed through DestroyIcon when the cursor's handle
 * is released. CreateCrossCursor draws a 25×25 cross-hair and passes it through CreateBmpCursor.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Owns one icon handle; -1 marks it as invalid both before a handle is set and after release.
    /// </summary>
    internal class BitmapCursor : SafeHandle
    {
        [DllImport("user32.dll")]
        public static extern bool DestroyIcon(IntPtr hIcon);

        public override bool IsInvalid { get { return handle == new IntPtr(-1); } }

        public static Cursor CreateBmpCursor(Bitmap cursorBitmap)
        {
            BitmapCursor cursor = new BitmapCursor(cursorBitmap);
            return CursorInteropHelper.Create(cursor);
        }

        /// <summary>
        /// Instances are built through CreateBmpCursor. The base gets -1 as the invalid value and
        /// true, so the handle is released by the SafeHandle itself.
        /// </summary>
        protected BitmapCursor(Bitmap cursorBitmap)
            : base(new IntPtr(-1), true)
        {
            this.handle = cursorBitmap.GetHicon();
        }

        protected override bool ReleaseHandle()
        {
            bool returnValue = DestroyIcon(this.handle);
            // Resetting to -1 makes IsInvalid true again once the icon has been destroyed.
            handle = new IntPtr(-1);
            return returnValue;
        }

        #region 方法参考

        public static Cursor CreateCrossCursor()
        {
            Bitmap bitMap = new Bitmap(25, 25);
            Graphics graphics = Graphics.FromImage(bitMap);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.Default;
            graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
            Pen pen = new Pen(System.Drawing.Brushes.Black, 2.0f);
            // The four arms stop short of the centre (8 to 17 on each axis), leaving a gap. The
            // short line at 12 marks the centre point.
            graphics.DrawLine(pen, new System.Drawing.Point(12, 0), new System.Drawing.Point(12, 8));
            graphics.DrawLine(pen, new System.Drawing.Point(12, 17), new System.Drawing.Point(12, 25));
            graphics.DrawLine(pen, new System.Drawing.Point(0, 12), new System.Drawing.Point(8, 12));
            graphics.DrawLine(pen, new System.Drawing.Point(16, 12), new System.Drawing.Point(24, 12));
            graphics.DrawLine(pen, new System.Drawing.Point(12, 12), new System.Drawing.Point(12, 13));
            graphics.Flush();
            graphics.Dispose();
            pen.Dispose();
            Cursor returnValue = CreateBmpCursor(bitMap);
            // GetHicon creates an icon handle separate from the bitmap, so the bitmap can be
            // disposed once the cursor exists.
            bitMap.Dispose();
            return returnValue;
        }

        #endregion
    }
}
