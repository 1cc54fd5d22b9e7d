// Stand-in for WACOMDLL, the pen-tablet device module that the program loads on Windows.
// The device and its driver cannot be had here; this plain stand-in lets the program's code run.
using System;

namespace CaptureScreenDemo
{
    public static class WACOMDLL
    {
        public static void api_createfolder(int mode) { throw new NotImplementedException(); }
        public static void api_createwnd() { throw new NotImplementedException(); }
        public static void api_setTicks(int ticks) { throw new NotImplementedException(); }
    }
}
