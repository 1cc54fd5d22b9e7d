/*
 * Hidden window that acts as owner for the bubble and desktop-note windows. The constructor
 * publishes it in g_winhide. On Loaded it starts a background update check, restores the
 * desktop-note count and, if enabled, the note strip, then shows the bubble window it owns.
 */
using System.Windows;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 隐藏的所有者窗口：让气泡和桌面便签不出现在任务栏上。
    /// </summary>
    public partial class SurpenHide : Window
    {
        public static Window g_winhide;
        public static int g_isxianshixhd = 0;

        private HidewinUseBubble m_hidebubble;

        public SurpenHide()
        {
            InitializeComponent();
            g_winhide = this;
        }

        /// <summary>
        /// App 先 Show 再 Hide，窗口有了句柄之后才能做别的窗口的 Owner，所以这些放在 Loaded 里。
        /// </summary>
        private void SurpenHide_OnLoaded(object sender, RoutedEventArgs e)
        {
            // 检查新版本会访问网络，不放在界面线程上；结果给设置窗口的新版本标记用
            System.Threading.Tasks.Task.Run(() =>
            {
                // Runs on a thread-pool thread and writes the static field without anyone waiting,
                // so readers see 0 until it finishes.
                g_isxianshixhd = new updateversion.UpdateVersion().updataxianshi();
            });

            // 恢复桌面便签：个数是保存的下标加一，没有保存时用下标 2
            int listnum = NoteAPI.API_getListNum();
            if (listnum < 0)
            {
                listnum = 2;
            }
            // Example: saved index 1 gives 2 notes; nothing saved (-1) gives index 2, i.e. 3
            // notes.
            ShowToWin.g_ShowWinmun = listnum + 1;
            if (NoteAPI.API_getListZt() == 1)
            {
                // 启动时还没有便签窗口；ShowToWin 自己读回保存的便签
                ShowToWin.g_showmode = 1;
                New_page.g_showdesk = new ShowToWin(new int[0]);
                New_page.g_showdesk.Owner = g_winhide;
                // Shown only when at least one saved note still has its image.
                if (ShowToWin.m_ImagesoureList.Count > 0)
                {
                    New_page.g_showdesk.Show();
                }
            }

            // 气泡窗口：它的 Loaded 在鼠标处放出气泡，它的定时器做每周的更新检查
            m_hidebubble = new HidewinUseBubble();
            m_hidebubble.Owner = this;
            m_hidebubble.Show();
        }
    }
}
