using System;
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
    /// Facebook 登录和分享。
    /// </summary>
    public partial class WebFacebookWin : Window
    {
        /// <summary>
        /// One HttpClient is shared by all instances of this window.
        /// </summary>
        private static readonly HttpClient m_http = new HttpClient();
        private string m_ClientId;
        private string m_CallbackUrl;
        private string m_appSecret;
        public bool _islogin;
        public string _fxpath;
        public string _tennanme;
        public string m_code;
        public string m_token;

        public WebFacebookWin(string fxpath, string tennanme)
        {
            _fxpath = fxpath;
            _tennanme = tennanme;
            InitializeComponent();
        }

        private void WebFacebookWin_OnLoaded(object sender, RoutedEventArgs e)
        {
            m_ClientId = ConfigurationManager.AppSettings["FBAppKey"];
            m_CallbackUrl = ConfigurationManager.AppSettings["FBCallbackUrl"];
            m_appSecret = ConfigurationManager.AppSettings["FBAppSecret"];

            // Only redirect_uri is escaped. client_id is appended exactly as configured.
            string url = ConfigurationManager.AppSettings["FBAuthorizeUrl"] + "?client_id=" + m_ClientId
                + "&redirect_uri=" + Uri.EscapeDataString(m_CallbackUrl) + "&response_type=code";
            WebBrowser1.Navigate(url);
        }

        /// <summary>
        /// 登录后 Facebook 带着 code 转到回调页：记下 code 并隐藏窗口；
        /// Sharelist.clickfacebook 随后调用 GetToken 和 SharePicture。
        /// </summary>
        private void WebBrowser1_OnNavigated(object sender, NavigationEventArgs e)
        {
            // [?&] anchors the match to a parameter start, so "xcode=" does not match. For
            // "?code=AB-12&state=x" the capture is "AB-12".
            string pattern = @"[?&]code=([\w\-]*)";
            if (Regex.IsMatch(e.Uri.Query, pattern))
            {
                m_code = Regex.Match(e.Uri.Query, pattern).Groups[1].Value;
                // Any older token is dropped, so nothing posts with it before GetToken runs.
                m_token = null;
                _islogin = true;
                Visibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// 用 code 换取 access_token；失败时 m_token 仍为 null，并算作未登录，结果框的“登录”按钮会重新打开登录页。
        /// </summary>
        public void GetToken()
        {
            // OAuth 2.0 requires this redirect_uri to equal the one sent to the authorize page.
            string url = ConfigurationManager.AppSettings["FBAccessTokenUrl"] + "?client_id=" + m_ClientId
                + "&redirect_uri=" + Uri.EscapeDataString(m_CallbackUrl) + "&client_secret=" + m_appSecret
                + "&code=" + Uri.EscapeDataString(m_code);
            try
            {
                // .Result blocks the calling thread until the reply arrives.
                string text = m_http.GetAsync(url).Result.Content.ReadAsStringAsync().Result;
                // A reply without access_token yields null here, so it counts as not logged in.
                m_token = (string)JObject.Parse(text)["access_token"];
            }
            catch (Exception)
            {
                m_token = null;//连不上或回复不是 JSON
            }
            _islogin = m_token != null;
        }

        /// <summary>
        /// 把 _fxpath 的图片以 _tennanme 为说明上传到用户的相册，返回 Facebook 的回复
        /// （出错时以 {"error": 开头），由 Sharelist.Chousemesbox 判断。设置页登录时没有图片（_fxpath 为 null），不上传；
        /// 空白的新笔记没有存过，图片文件不存在，也不上传（结果框显示失败）。
        /// </summary>
        public string SharePicture()
        {
            // Login from the settings page passes a null path and returns before the token is
            // used.
            if (_fxpath == null || !File.Exists(_fxpath))
            {
                return null;
            }
            var content = new MultipartFormDataContent();
            content.Add(new StringContent(m_token), "access_token");
            content.Add(new StringContent(_tennanme), "caption");
            // The file is read outside the try, so a read error goes to the caller.
            content.Add(new ByteArrayContent(File.ReadAllBytes(_fxpath)), "source", Path.GetFileName(_fxpath));
            try
            {
                // The path is appended as is, so FBApiUrl has to end with a slash.
                return m_http.PostAsync(ConfigurationManager.AppSettings["FBApiUrl"] + "me/photos", content).Result
                    .Content.ReadAsStringAsync().Result;
            }
            catch (Exception)
            {
                return null;//连不上：结果框显示失败
            }
        }

        /// <summary>
        /// 退出 Facebook 登录：浏览器打开注销页，下次分享重新登录。
        /// </summary>
        public void logoutfacebook()
        {
            WebBrowser1.Navigate(ConfigurationManager.AppSettings["FBLogoutUrl"] + "?next=" + Uri.EscapeDataString(m_CallbackUrl)
                + "&access_token=" + m_token);
            // The token is put into the logout URL above before it is cleared here.
            m_token = null;
            m_code = null;
            _islogin = false;
        }
    }
}
