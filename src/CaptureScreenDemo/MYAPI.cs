namespace CaptureScreenDemo
{
    /// <summary>
    /// 屏幕方向和新建白板前的准备。
    /// </summary>
    public class MYAPI
    {
        /// <summary>
        /// 新建 Sketch 之前调用：上一个白板已经关掉，放掉它留下的引用和内存。
        /// </summary>
        public void ReleaseWhiteBoard()
        {
            New_page.g_whit = null;
            NoteAPI.FlushMemory();
        }

        /// <summary>
        /// 主屏幕的方向：0 横向，1 旋转 90 度，2 旋转 180 度，3 旋转 270 度（与 dmDisplayOrientation 相同）。
        /// </summary>
        public int GetScreenOrientation()
        {
            return (int)System.Windows.Forms.SystemInformation.ScreenOrientation;
        }
    }
}
