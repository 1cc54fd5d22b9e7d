using System.Windows;
using PENAPIFUN;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 笔记库窗口；也保存程序里各个窗口的全局引用。
    /// </summary>
    public partial class New_page : Window
    {
        public static SurpenPen g_surpenypen;
        public static WinBubble g_qipao;
        public static Sketch g_skect;
        public static WhiteBoard g_whit;
        public static Sharelist g_sharelist;
        public static New_page g_newpagewindow;
        public static WindowSetting g_winsett;
        public static ShowToWin g_showdesk;
        public static bool iswborhb;

        public New_page()
        {
            InitializeComponent();
        }
    }
}
