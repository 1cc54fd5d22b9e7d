/*
 * Reads the desktop DPI through a GDI+ Graphics on the null window handle; both fields stay 96
 * until getdpi runs.
 */
using System.Drawing;

namespace PENAPIFUN
{
    /// <summary>
    /// 读取屏幕的 DPI。
    /// </summary>
    public static class GetMyDpi
    {
        public static int dpi_X = 96;
        public static int dpi_Y = 96;

        public static void getdpi()
        {
            using (Graphics g = Graphics.FromHwnd(System.IntPtr.Zero))
            {
                dpi_X = (int)g.DpiX;
                dpi_Y = (int)g.DpiY;
            }
        }
    }
}
