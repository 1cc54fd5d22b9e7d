/*
 * Runs a Sina Weibo sign-in inside a WPF window and can post a picture once signed in. On load,
 * the app key, secret and callback URL are read from app settings, a SinaWeiboClient is built, and
 * the embedded browser opens its authorization URL. After each navigation the query string is
 * checked for a code; when one appears, the code is exchanged for a token on a worker thread and
 * the window hides. If the share flag was 1, the file at _fxpath is uploaded with _tennanme as its
 * text. Every outcome is shown in a modal SharingSettings dialog, and _islogin records the sign-in
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Text.RegularExpressions;
using System.Configuration;
namespace CaptureScreenDemo
{
    /// <summary>
    /// Interaction logic for WebXinlangWin.xaml
    /// </summary>
    public partial class WebXinlangWin : Window
    {
        private string m_ClientId;
        private string m_CallbackUrl;
        public string _fxpath;
        public string _tennanme;
        private string m_appSecret;
        public bool _islogin;
        private SinaWeiboClient m_sina;
        public WebXinlangWin(string fxpath, string tennanme)
        {
            _fxpath = fxpath;
            _tennanme = tennanme;
            InitializeComponent();
        }
        private void WebXinlangWin_OnLoaded(object sender, RoutedEventArgs e)
        {
            m_ClientId = ConfigurationManager.AppSettings["XLAppKey"];
            m_CallbackUrl = ConfigurationManager.AppSettings["XLCallbackUrl"];
            m_appSecret = ConfigurationManager.AppSettings["XLAppSecret"];

            // m_sina is assigned only here, so Sharemypic and LogoutXinlang need the window to
            // have loaded first.
            m_sina = new SinaWeiboClient(m_ClientId, m_appSecret, m_CallbackUrl, null, null);

            string url = m_sina.GetAuthorizationUrl();

            WebBrowser1.Navigate(url);
        }



        private void WebBrowser1_OnNavigated(object sender, NavigationEventArgs e)
        {
            // The first "code=" is captured up to the first character outside digits, letters and
            // '|'. For example, "?code=ab12&state=x" yields "ab12", and "code=" with no value
            // yields an empty code.
            string pattern = @"code=([\d|a-zA-Z]*)";

            if (Regex.IsMatch(e.Uri.Query, pattern))
            {
                string code = Regex.Match(e.Uri.Query, pattern).Groups[1].Value;
                // The flag is copied on the UI thread before the task starts, so a later change to
                // Sharelist.g_isshare does not affect this sign-in.
                int isshare = Sharelist.g_isshare;

                // The token exchange runs off the UI thread so navigation is not blocked;
                // Sharemypic only runs after the token has been obtained. A failed exchange
                // shows the failure notice on the UI thread.
                Task.Factory.StartNew(() =>
                {
                    try
                    {
                        m_sina.GetAccessTokenByCode(code);
                    }
                    catch (Exception)
                    {
                        Dispatcher.Invoke(() => myShowMessageBox(false));
                        return;
                    }
                    _islogin = true;
                    if(isshare==1)
                    {
                        Sharemypic();
                    }
                });
                // The window is hidden, not closed, so it and m_sina stay available to the
                // background task and to a later logout.
                Visibility = Visibility.Hidden;


            }
        }
        public void Sharemypic()
        {
            FileInfo fileInfo = null;
            string mymessageinfo = null;
            
                mymessageinfo = _tennanme;
                fileInfo = new FileInfo(_fxpath);
           
            if (fileInfo != null)
            {
                // The text goes in the "status" field and the file in the "pic" field. The
                // continuation runs whether the post succeeds, faults or is cancelled.
                m_sina.HttpPostAsync(@"statuses/upload.json",
                    new Dictionary<string, object>
                    {
                                {"status", mymessageinfo},
                                {"pic", fileInfo}
                    }).ContinueWith(task => StatusPosted(task));
            }
        }
        /// <summary>
        /// Runs as a continuation on a worker thread, so the result dialog is marshalled back
        /// through the Dispatcher. A post that faulted or was cancelled counts as a failure.
        /// </summary>
        private void StatusPosted(Task<HttpResponseMessage> task)
        {
            if (task.Status == TaskStatus.RanToCompletion && task.Result.IsSuccessStatusCode)
            {
                Dispatcher.Invoke(() => myShowMessageBox(true));
            }
            else
            {
                Dispatcher.Invoke(() => myShowMessageBox(false));
            }
        }
        /// <summary>
        /// SharingSettings gets 1 for success and 0 for failure. ShowDialog blocks the calling
        /// thread until the user dismisses the dialog.
        /// </summary>
        public void myShowMessageBox(bool isok)
        {
           SharingSettings sharingsettings = null;
            if(isok)
            {
                sharingsettings = new SharingSettings(1);
                sharingsettings.ShowDialog();
            }
            else
            {
                sharingsettings = new SharingSettings(0);
                sharingsettings.ShowDialog();
            }
        }
        /// <summary>
        /// _islogin is cleared as soon as navigation to the logout URL starts, without waiting for
        /// the page to finish loading.
        /// </summary>
        public void LogoutXinlang()
        {
            string url = m_sina.loginouturl();

            WebBrowser1.Navigate(url);
            _islogin = false;

        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
