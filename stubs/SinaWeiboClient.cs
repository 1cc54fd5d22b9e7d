// Stand-in for the Sina Weibo SDK client (not served by NuGet): a small working replacement
// with only the members WebXinlangWin calls, making real HTTP calls to the addresses in App.config
// (XLAuthorizeUrl, XLAccessTokenUrl, XLApiUrl, XLLogoutUrl).
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;

namespace CaptureScreenDemo
{
    public class SinaWeiboClient
    {
        private static readonly HttpClient m_http = new HttpClient();
        private string m_appKey;
        private string m_appSecret;
        private string m_callbackUrl;
        private string m_accessToken;
        private string m_uid;

        public SinaWeiboClient(string appKey, string appSecret, string callbackUrl, string accessToken, string uid)
        {
            m_appKey = appKey;
            m_appSecret = appSecret;
            m_callbackUrl = callbackUrl;
            m_accessToken = accessToken;
            m_uid = uid;
        }

        /// <summary>
        /// 授权页地址：用户登录后，微博带着 code 转到回调地址。
        /// </summary>
        public string GetAuthorizationUrl()
        {
            return ConfigurationManager.AppSettings["XLAuthorizeUrl"] + "?client_id=" + m_appKey
                + "&redirect_uri=" + Uri.EscapeDataString(m_callbackUrl) + "&response_type=code";
        }

        /// <summary>
        /// 用 code 换取 access_token（阻塞调用，窗口在后台任务里调它）。
        /// </summary>
        public void GetAccessTokenByCode(string code)
        {
            var form = new FormUrlEncodedContent(new Dictionary<string, string>
            {
                {"client_id", m_appKey},
                {"client_secret", m_appSecret},
                {"grant_type", "authorization_code"},
                {"code", code},
                {"redirect_uri", m_callbackUrl}
            });
            string text = m_http.PostAsync(ConfigurationManager.AppSettings["XLAccessTokenUrl"], form).Result
                .Content.ReadAsStringAsync().Result;
            JObject json = JObject.Parse(text);
            m_accessToken = (string)json["access_token"];
            m_uid = (string)json["uid"];
            if (m_accessToken == null)
            {
                // 同微博 SDK：错误回复抛出异常，窗口的后台任务就不会把 _islogin 设为 true，下次分享重新登录。
                throw new InvalidOperationException(text);
            }
        }

        /// <summary>
        /// 以 multipart/form-data 发到 XLApiUrl + api；FileInfo 的值作为文件上传，其余作为文本；
        /// 读文件或发送出错都落在返回的任务里。
        /// </summary>
        public async Task<HttpResponseMessage> HttpPostAsync(string api, Dictionary<string, object> parameters)
        {
            var content = new MultipartFormDataContent();
            content.Add(new StringContent(m_accessToken ?? ""), "access_token");
            foreach (KeyValuePair<string, object> item in parameters)
            {
                FileInfo file = item.Value as FileInfo;
                if (file != null)
                {
                    content.Add(new ByteArrayContent(File.ReadAllBytes(file.FullName)), item.Key, file.Name);
                }
                else
                {
                    content.Add(new StringContent(Convert.ToString(item.Value)), item.Key);
                }
            }
            return await m_http.PostAsync(ConfigurationManager.AppSettings["XLApiUrl"] + api, content);
        }

        /// <summary>
        /// 注销地址：撤销本应用的授权，下次分享重新登录。
        /// </summary>
        public string loginouturl()
        {
            return ConfigurationManager.AppSettings["XLLogoutUrl"] + "?access_token=" + m_accessToken;
        }
    }
}
