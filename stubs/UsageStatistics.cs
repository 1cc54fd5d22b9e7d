// Stand-in for the usage-statistics SDK (AppCenter user-behaviour analytics) behind NoteAPI.API_initialize,
// API_trackEvent and API_terminateSDK. The SDK and its service cannot be had here; this stand-in records
// the events locally instead, one line each in stats.log in the program's roaming folder.
using System;
using System.IO;
using System.Text;

namespace CaptureScreenDemo
{
    public static class UsageStatistics
    {
        private static readonly object g_lock = new object();
        private static string g_app = null;  // 已初始化时为 "appId source version"

        private static void Write(string line)
        {
            StringBuilder dir = new StringBuilder(260);
            NoteAPI.API_GetSystemRomingPath(dir);
            File.AppendAllText(dir.ToString() + "stats.log", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\t" + line + Environment.NewLine, Encoding.UTF8);
        }

        public static void Initialize(string appId, string source, string version)
        {
            lock (g_lock)
            {
                g_app = appId + " " + source + " " + version;
                Write("start\t" + g_app);
            }
        }

        /// <summary>
        /// Events are recorded only between Initialize and Terminate, as the SDK sends them only then.
        /// </summary>
        public static void TrackEvent(string category, string action, string label, int value, string attr1, string attr2, string attr3, string attr4)
        {
            lock (g_lock)
            {
                if (g_app != null)
                {
                    Write(string.Join("\t", "event", category, action, label, value.ToString(), attr1, attr2, attr3, attr4));
                }
            }
        }

        public static void Terminate()
        {
            lock (g_lock)
            {
                if (g_app != null)
                {
                    Write("stop\t" + g_app);
                    g_app = null;
                }
            }
        }
    }
}
