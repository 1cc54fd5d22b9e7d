/*
 * Signs in to Renren through an OAuth authorization code in an embedded browser, then uploads a
 * picture with the token it gets. When the window loads, it reads the app key, secret and URLs
 * from App.config and opens the authorize page. Every later navigation is checked for a code
 * parameter, and a found code is traded for an access token by a blocking POST. Callers read the
 * shared _islogin flag: the token exchange sets it, a failed upload or logout clears it, and
 * UploadPhoto sends the token stored by the login.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Navigation;
using Newtonsoft.Json.Linq;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 人人网登录和分享。
    /// </summary>
    public partial class WebRenRen : Window
    {
        /// <summary>
        /// The field is static, so every window shares this one HttpClient; both the token exchange
        /// and the upload go through it.
        /// </summary>
        private static readonly HttpClient m_http = new HttpClient();
        private string m_ClientId;
        private string m_CallbackUrl;
        private string m_appSecret;
        /// <summary>
        /// Only the token exchange sets this and logout clears it; UploadPhoto sends it as the
        /// access_token form field.
        /// </summary>
        private string m_token;
        public bool _islogin;

        public WebRenRen()
        {
            InitializeComponent();
        }

        private void WebRenRen_OnLoaded(object sender, RoutedEventArgs e)
        {
            m_ClientId = ConfigurationManager.AppSettings["RRAppKey"];
            m_CallbackUrl = ConfigurationManager.AppSettings["RRCallbackUrl"];
            m_appSecret = ConfigurationManager.AppSettings["RRAppSecret"];

            // The callback URL is escaped because it sits inside a query string; the token request
            // must send the same value again, so it is kept in a field.
            string url = ConfigurationManager.AppSettings["RRAuthorizeUrl"] + "?client_id=" + m_ClientId
                + "&redirect_uri=" + Uri.EscapeDataString(m_CallbackUrl) + "&response_type=code&scope=photo_upload";
            WebBrowser1.Navigate(url);
        }

        /// <summary>
        /// 登录后人人网带着 code 转到回调页：在这里换取 access_token，再隐藏窗口，
        /// 让 Sharelist.clickrenren 在 ShowDialog 返回时看到已登录。
        /// </summary>
        private void WebBrowser1_OnNavigated(object sender, NavigationEventArgs e)
        {
            // Takes code= only right after ? or &, so a parameter like xcode= is not matched. The
            // capture stops at the first character that is not a word character or hyphen, e.g.
            // ?state=a&code=Ab-3 gives Ab-3.
            string pattern = @"[?&]code=([\w\-]*)";
            if (Regex.IsMatch(e.Uri.Query, pattern))
            {
                string code = Regex.Match(e.Uri.Query, pattern).Groups[1].Value;
                // Form body of the authorization-code grant; redirect_uri must equal the value
                // sent on the authorize request.
                var form = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    {"grant_type", "authorization_code"},
                    {"client_id", m_ClientId},
                    {"client_secret", m_appSecret},
                    {"redirect_uri", m_CallbackUrl},
                    {"code", code}
                });
                try
                {
                    // .Result blocks the UI thread until the reply is read.
                    string text = m_http.PostAsync(ConfigurationManager.AppSettings["RRAccessTokenUrl"], form).Result
                        .Content.ReadAsStringAsync().Result;
                    // If the reply has no access_token, the cast gives null, and that counts as
                    // not logged in below.
                    m_token = (string)JObject.Parse(text)["access_token"];
                }
                catch (Exception)
                {
                    m_token = null;//连不上或回复不是 JSON：算作未登录
                }
                _islogin = m_token != null;
                Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 上传图片到人人网相册，返回人人网的回复（出错时以 {"error": 开头），由 Sharelist.Chousemesbox 判断。
        /// </summary>
        public string UploadPhoto(string fxpath, string tennanme)
        {
            var content = new MultipartFormDataContent();
            content.Add(new StringContent(m_token), "access_token");
            content.Add(new StringContent(tennanme), "description");
            // The whole file is read into memory and sent with its file name as the part's
            // filename.
            content.Add(new ByteArrayContent(File.ReadAllBytes(fxpath)), "file", Path.GetFileName(fxpath));
            try
            {
                // The reply text goes back to the caller unchanged.
                string text = m_http.PostAsync(ConfigurationManager.AppSettings["RRApiUrl"] + "photo/upload", content).Result
                    .Content.ReadAsStringAsync().Result;
                _islogin = !text.StartsWith("{\"error\"");//上传失败：算作未登录，结果框的“登录”重新打开登录页
                return text;
            }
            catch (Exception)
            {
                _islogin = false;
                return null;//连不上：结果框显示失败
            }
        }

        /// <summary>
        /// 退出人人网登录：浏览器打开注销页，下次分享重新登录。
        /// </summary>
        public void logoutrenren()
        {
            WebBrowser1.Navigate(ConfigurationManager.AppSettings["RRLogoutUrl"]);
            // The token is dropped along with the flag, so no later upload reuses it.
            m_token = null;
            _islogin = false;
        }
    }
}
