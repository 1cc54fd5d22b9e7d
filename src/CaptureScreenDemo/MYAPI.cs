using System;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 屏幕方向和新建白板前的准备。
    /// </summary>
    public class MYAPI
    {
        public void test1() { throw new NotImplementedException(); }
        public int fulltest() { throw new NotImplementedException(); }
    }
}
