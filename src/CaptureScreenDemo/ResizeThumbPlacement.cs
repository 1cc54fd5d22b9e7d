/*
 * Numbers the eight resize handles around an element clockwise from the top-left corner,
 * alternating corners and edge midpoints, so each value from 1 to 8 names one handle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using PENAPIFUN;
using System.Windows.Threading;
using LinqToTwitter;
using Newtonsoft.Json;
using System.Windows.Resources;
using System.Net.Sockets;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Media.Effects;

using System.Net.NetworkInformation;
using Image = System.Windows.Controls.Image;
using PngBitmapDecoder = System.Windows.Media.Imaging.PngBitmapDecoder;
using System.Security.Cryptography;

namespace CaptureScreenDemo
{
    // 定义控件移动的代码
    enum ResizeThumbPlacement
    {
        /// <summary>
        /// 0 is kept for no handle, so a default-initialised value means none.
        /// </summary>
        None = 0,
        LeftTop = 1,
        TopCenter = 2,
        RightTop = 3,
        RightCenter = 4,
        RightBottom = 5,
        BottomCenter = 6,
        LeftBottom = 7,
        LeftCenter = 8
    }
}
