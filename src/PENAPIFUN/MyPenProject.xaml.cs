using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using CaptureScreenDemo;

namespace PENAPIFUN
{
    /// <summary>
    /// 白板的绘图层：画笔、橡皮、贴图、撤销和保存。
    /// </summary>
    public partial class MyPenProject : UserControl
    {
        public static string fileaddress;
        public static bool m_isnone;
        public WhiteBoard whi;
        public int m_mode;
        public int m_ischangbk;

        public MyPenProject(int noteId, int mode, int x, int y, BitmapSource background)
        {
            InitializeComponent();
            throw new NotImplementedException();
        }

        public BitmapSource SaveData(bool showDialog, ref int index, bool isPinSave) { throw new NotImplementedException(); }
        public void CloseProject() { throw new NotImplementedException(); }
        public void AddFileTC() { throw new NotImplementedException(); }
        public void AddFileTC1(string imagePath) { throw new NotImplementedException(); }
        public void Savedesk() { throw new NotImplementedException(); }
        public void UnDo() { throw new NotImplementedException(); }
        public void UnDoall() { throw new NotImplementedException(); }
        public void SetPenColor(uint argb) { throw new NotImplementedException(); }
        public void SetPenMode(int penMode) { throw new NotImplementedException(); }
        public void SetPenSize(int size, int penMode) { throw new NotImplementedException(); }
        public void SetActiveTC(MyTC tc) { throw new NotImplementedException(); }
    }
}
