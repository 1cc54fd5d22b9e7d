using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 桌面便签窗口：每个钉到桌面的笔记一个 ShowdeskUse。
    /// </summary>
    public partial class ShowToWin : Window
    {
        public static int g_showmode = 0;
        public static int g_ShowWinmun = 1;
        public static List<ImageSource> m_ImagesoureList = new List<ImageSource>();

        public ShowToWin(int[] noteIds)
        {
            InitializeComponent();
            throw new NotImplementedException();
        }

        public static void WriteShowdeskId() { throw new NotImplementedException(); }
        public void findlistid(int[] noteIds) { throw new NotImplementedException(); }
        public void DeltPicbyid(int noteId) { throw new NotImplementedException(); }
        public void FindListSoure() { throw new NotImplementedException(); }
        public bool Findidcz(int noteId) { throw new NotImplementedException(); }
    }
}
