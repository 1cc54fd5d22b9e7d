using System;
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 人人网登录和分享。
    /// </summary>
    public partial class WebRenRen : Window
    {
        public bool _islogin;

        public WebRenRen()
        {
            InitializeComponent();
        }

        public string UploadPhoto(string fxpath, string tennanme) { throw new NotImplementedException(); }
        public void logoutrenren() { throw new NotImplementedException(); }
    }
}
