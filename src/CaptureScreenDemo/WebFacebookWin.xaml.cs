using System;
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Facebook 登录和分享。
    /// </summary>
    public partial class WebFacebookWin : Window
    {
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

        public void GetToken() { throw new NotImplementedException(); }
        public string SharePicture() { throw new NotImplementedException(); }
        public void logoutfacebook() { throw new NotImplementedException(); }
    }
}
