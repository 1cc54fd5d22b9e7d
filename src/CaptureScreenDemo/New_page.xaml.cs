/*
 * Library window that lists saved notes as buttons; it also holds static fields for the program's
 * other windows. The constructor gets the note ids from NoteAPI and builds a 180x120 button for
 * each one, showing the note's image when its file exists and the id as text otherwise. A click
 * closes any open Sketch, releases the whiteboard through MYAPI, and opens a new Sketch for that
 * note. The closed handler clears g_newpagewindow only while it still points to this window.
 */
using System;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using PENAPIFUN;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 笔记库窗口；也保存程序里各个窗口的全局引用。
    /// </summary>
    public partial class New_page : Window
    {
        /// <summary>
        /// These statics are shared by the whole process; each is null until assigned.
        /// </summary>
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
            // 保存过的笔记，新的在前；每个按钮显示笔记的图片，点一下打开
            int[] ids = NoteAPI.API_GetNoteList();
            // Buttons are added in the order the native list returns.
            foreach (int id in ids)
            {
                // The native call writes the note's image path into this buffer.
                StringBuilder sb = new StringBuilder(260);
                NoteAPI.API_GetNoteImg(id, sb);
                Button bt = new Button();
                bt.Width = 180;
                bt.Height = 120;
                bt.Margin = new Thickness(5);
                // Tag carries the id to Note_OnClick.
                bt.Tag = id;
                bt.Content = id.ToString();
                if (File.Exists(sb.ToString()))
                {
                    Image img = new Image();
                    // The image is decoded at 180x120, the same size as the button.
                    img.Source = NoteAPI.api_PathToImgControl(sb.ToString(), 180, 120);
                    bt.Content = img;
                }
                bt.Click += new RoutedEventHandler(Note_OnClick);
                notelist.Children.Add(bt);
            }
        }

        /// <summary>
        /// 和桌面便签的“打开”一样：关掉开着的白板，新建 Sketch 显示这条笔记。
        /// </summary>
        private void Note_OnClick(object sender, RoutedEventArgs e)
        {
            // Only the buttons built in the constructor use this handler, so Tag always holds a
            // boxed int.
            int id = (int)((Button)sender).Tag;
            if (g_skect != null)
            {
                // The open Sketch is closed before a new one is made, so only one is referenced at
                // a time.
                g_skect.Close();
                g_skect = null;
            }
            MYAPI myapitest = new MYAPI();
            myapitest.ReleaseWhiteBoard();
            g_skect = new Sketch();
            // The note is made active before its info is read and it is shown.
            NoteAPI.API_SetActiveNote(id);
            // Ten slots for the native call to fill.
            int[] info = new int[10];
            NoteAPI.API_GetInfo(id, info);
            // [1] 是显示类型（白板的模式）
            g_skect.ShowSketch(id, info[1]);
            if (g_qipao != null)
            {
                g_qipao.Hide();
            }
        }

        private void New_page_OnClosed(object sender, EventArgs e)
        {
            // The check keeps an older window from clearing the reference to a newer one when it
            // closes.
            if (g_newpagewindow == this)
            {
                g_newpagewindow = null;
            }
        }
    }
}
