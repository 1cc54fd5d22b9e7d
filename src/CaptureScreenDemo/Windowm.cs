/*
 * Static state shared program-wide: one ScreenCaputre instance and the is_fullclick flag.
 */
namespace CaptureScreenDemo
{
    /// <summary>
    /// 截图的全局状态。
    /// </summary>
    public class Windowm
    {
        public static ScreenCaputre screenCaputre = new ScreenCaputre();
        public static bool is_fullclick = false;
    }
}
