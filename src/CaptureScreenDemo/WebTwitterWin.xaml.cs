using System;
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// Twitter 登录和分享。
    /// </summary>
    public partial class WebTwitterWin : Window
    {
        public bool _islogin;
        public string _fxpath;
        public string _tennanme;

        public WebTwitterWin(string fxpath, string tennanme)
        {
            _fxpath = fxpath;
            _tennanme = tennanme;
            InitializeComponent();
        }

        public void sharepicture() { throw new NotImplementedException(); }
        public void logouttwitter() { throw new NotImplementedException(); }
    }
}
