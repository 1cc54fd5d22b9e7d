/*
 * Signs in to Twitter through OAuth with LinqToTwitter in an embedded browser, then tweets text
 * with an uploaded picture. Loaded builds the authorizer from App.config keys, sends its redirects
 * into WebBrowser1 and starts authorization. The navigation that carries oauth_verifier completes
 * it and, once authorized, calls sharepicture. sharepicture either reopens the login dialog or
 * uploads _fxpath and tweets _tennanme on a worker thread. It then goes back to the UI thread to
 * show the result through SharingSettings. Closing only hides the window; when a real close
 * happens, Sharelist's reference is cleared.
 */
using System;
using System.ComponentModel;
using System.Configuration;
using System.IO;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Navigation;
using LinqToTwitter;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Twitter 登录和分享。Sharelist 只建一次这个窗口，之后一直复用，所以关闭时只隐藏。
    /// </summary>
    public partial class WebTwitterWin : Window
    {
        private string m_CallbackUrl;
        /// <summary>
        /// Holds the OAuth credentials; m_twitter is built on it, so its calls use the same login.
        /// </summary>
        private WebAuthorizer m_auth;
        private TwitterContext m_twitter;
        public bool _islogin;
        /// <summary>
        /// Picture path and tweet text, public so callers can replace them before a later share. A
        /// null _fxpath makes sharepicture do nothing once logged in.
        /// </summary>
        public string _fxpath;
        public string _tennanme;

        public WebTwitterWin(string fxpath, string tennanme)
        {
            _fxpath = fxpath;
            _tennanme = tennanme;
            InitializeComponent();
        }

        private void WebTwitterWin_OnLoaded(object sender, RoutedEventArgs e)
        {
            m_CallbackUrl = ConfigurationManager.AppSettings["TWCallbackUrl"];
            // PerformRedirect opens the authorization page inside WebBrowser1.
            m_auth = new WebAuthorizer
            {
                CredentialStore = new InMemoryCredentialStore
                {
                    ConsumerKey = ConfigurationManager.AppSettings["TWAppKey"],
                    ConsumerSecret = ConfigurationManager.AppSettings["TWAppSecret"]
                },
                PerformRedirect = url => WebBrowser1.Navigate(url)
            };
            m_twitter = new TwitterContext(m_auth);

            try
            {
                // Starts OAuth with the callback URL, and the login page arrives through
                // PerformRedirect; a network failure throws here.
                m_auth.BeginAuthorization(m_CallbackUrl);
            }
            catch (Exception)
            {
                // 连不上 Twitter：关掉登录框，显示分享失败
                Visibility = Visibility.Hidden;
                myShowMessageBox(false);
            }
        }

        /// <summary>
        /// 登录后 Twitter 带着 oauth_verifier 转到回调页：换取 access token，隐藏窗口，
        /// 有图片时（分享按钮打开的登录）接着分享。
        /// </summary>
        private void WebBrowser1_OnNavigated(object sender, NavigationEventArgs e)
        {
            // Only the callback carries oauth_verifier, so the login pages' own navigations are
            // ignored.
            if (e.Uri.Query.Contains("oauth_verifier="))
            {
                try
                {
                    // Trades the verifier in the callback URI for the access token.
                    m_auth.CompleteAuthorization(e.Uri);
                }
                catch (Exception)
                {
                    // 连不上 Twitter：关掉登录框，显示分享失败
                    Visibility = Visibility.Hidden;
                    myShowMessageBox(false);
                    return;
                }
                // When IsAuthorized is false, the window just hides and no result box is shown.
                _islogin = m_auth.IsAuthorized;
                Visibility = Visibility.Hidden;
                if (_islogin)
                {
                    sharepicture();
                }
            }
        }

        /// <summary>
        /// 未登录时重新打开登录页；已登录且有图片时，在后台上传图片并以 _tennanme 发推，完成后显示结果。
        /// </summary>
        public void sharepicture()
        {
            if (!_islogin)
            {
                try
                {
                    m_auth.BeginAuthorization(m_CallbackUrl);
                }
                catch (Exception)
                {
                    // 连不上 Twitter：不打开登录框，显示分享失败
                    myShowMessageBox(false);
                    return;
                }
                // Blocks until the callback or a close hides the window; after a login, the share
                // starts from the callback handler, not from here.
                ShowDialog();
            }
            else if (_fxpath != null)
            {
                // Copied to locals before the task starts, so later changes to the public fields
                // don't reach this upload.
                string fxpath = _fxpath;
                string tennanme = _tennanme;
                // The upload and the tweet run off the UI thread, so the result box has to go
                // through Dispatcher.Invoke.
                Task.Factory.StartNew(() =>
                {
                    Status tweet = null;
                    try
                    {
                        // The picture is uploaded first, and its MediaID attaches it to the tweet.
                        Media media = m_twitter.UploadMedia(File.ReadAllBytes(fxpath), "image/png", "tweet_image");
                        tweet = media == null ? null : m_twitter.Tweet(tennanme, media.MediaID);
                    }
                    catch (Exception)
                    {
                        // 连不上 Twitter：tweet 还是 null，在界面线程上显示分享失败
                    }
                    // tweet is null when no media came back or any step threw, and that shows
                    // failure.
                    Dispatcher.Invoke(() => myShowMessageBox(tweet != null));
                });
            }
        }

        public void myShowMessageBox(bool isok)
        {
            // SharingSettings gets 1 for success and 0 for failure.
            SharingSettings sharingsettings = new SharingSettings(isok ? 1 : 0);
            sharingsettings.ShowDialog();
        }

        /// <summary>
        /// 退出 Twitter 登录：浏览器打开注销页，下次分享重新登录。
        /// </summary>
        public void logouttwitter()
        {
            WebBrowser1.Navigate(ConfigurationManager.AppSettings["TWLogoutUrl"]);
            // The authorizer's credentials are left as they are; only the flag makes the next
            // sharepicture start login again.
            _islogin = false;
        }

        private void WebTwitterWin_OnClosing(object sender, CancelEventArgs e)
        {
            // Cancelling keeps this instance alive for reuse.
            e.Cancel = true;
            Visibility = Visibility.Hidden;
        }

        /// <summary>
        /// 关闭白板时，它所拥有的这个窗口也随之关闭：放掉它，下次分享 Sharelist 再建一个，
        /// 不在已关闭的窗口上 ShowDialog。
        /// </summary>
        private void WebTwitterWin_OnClosed(object sender, EventArgs e)
        {
            // Checked first, so a newer window already held by Sharelist is not cleared.
            if (Sharelist._WebTwitterWin == this)
            {
                Sharelist._WebTwitterWin = null;
            }
        }
    }
}
