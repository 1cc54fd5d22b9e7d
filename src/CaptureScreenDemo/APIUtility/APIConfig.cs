using System;
using System.Configuration;

namespace CaptureScreenDemo.APIUtility
{
    /// <summary>
    /// 读取 App.config 的 appSettings。
    /// </summary>
    public static class APIConfig
    {
        /// <summary>
        /// 返回 appSettings 中 key 的值，没有此项时返回空串。
        /// </summary>
        public static string GetValueFromConfig(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (value == null)
            {
                return "";
            }
            return value;
        }
    }
}
