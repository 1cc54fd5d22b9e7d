using System;

namespace CaptureScreenDemo.updateversion
{
    /// <summary>
    /// 检查是否有新版本。
    /// </summary>
    public class UpdateVersion
    {
        public static string g_newbuildnum;

        public int updataxianshi() { throw new NotImplementedException(); }
    }
}
