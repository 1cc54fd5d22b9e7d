using System;

namespace CaptureScreenDemo.APIUtility
{
    /// <summary>
    /// 读取 App.config 的 appSettings。
    /// </summary>
    public static class APIConfig
    {
        public static string GetValueFromConfig(string key) { throw new NotImplementedException(); }
    }
}
