/*
 * Fetches a version string from the configured UpdateUrl and compares it with the running
 * assembly's version; a string that parses is kept in g_newbuildnum.
 */
using System;
using System.Net.Http;
using CaptureScreenDemo.APIUtility;

namespace CaptureScreenDemo.updateversion
{
    /// <summary>
    /// 检查是否有新版本。
    /// App.config 的 UpdateUrl 是一个地址，它的内容是最新的版本号（如 1.2.0.0）；为空时不检查。
    /// </summary>
    public class UpdateVersion
    {
        public static string g_newbuildnum;

        /// <summary>
        /// 向更新地址询问最新版本号，比正在运行的程序新时返回 1，不新或地址无法访问时返回 0。
        /// </summary>
        public int updataxianshi()
        {
            string url = APIConfig.GetValueFromConfig("UpdateUrl");
            if (url == "")
            {
                return 0;
            }
            string newbuild;
            try
            {
                using (HttpClient client = new HttpClient())
                {
                    client.Timeout = TimeSpan.FromSeconds(10);
                    // Blocks for up to 10 seconds; trimming stops a trailing newline from breaking
                    // the parse.
                    newbuild = client.GetStringAsync(url).Result.Trim();
                }
            }
            catch
            {
                return 0;//地址无法访问
            }

            Version newversion;
            // Text that doesn't parse means no update and leaves g_newbuildnum unchanged.
            if (!Version.TryParse(newbuild, out newversion))
            {
                return 0;
            }
            g_newbuildnum = newbuild;

            //当前程序的版本
            Version nowversion = typeof(UpdateVersion).Assembly.GetName().Version;
            if (newversion > nowversion)
            {
                return 1;
            }
            return 0;
        }
    }
}
