// Stand-in for WACOMDLL, the pen-tablet device module that the program loads on Windows.
// The device and its driver cannot be had here; this plain stand-in lets the program's code run.

namespace CaptureScreenDemo
{
    public static class WACOMDLL
    {
        // 设备轮询的间隔；没有设备时只记下来
        public static int g_ticks = 10;

        public static void api_createfolder(int mode)
        {
        }

        public static void api_createwnd()
        {
        }

        public static void api_setTicks(int ticks)
        {
            g_ticks = ticks;
        }
    }
}
