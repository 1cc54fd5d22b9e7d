/*
 * Holds one undo snapshot of a text or picture tile: transform and font arrays, font name, text,
 * image, image path, deleted flag.
 */
using System.Windows.Media;

namespace PENAPIFUN
{
    /// <summary>
    /// 一个文字或图片贴图的撤销快照。
    /// </summary>
    public class MyRDItemTC
    {
        public double[] m_dITTansformInfo;
        public uint[] m_nTextFontInfo;
        public string m_sfontname;
        public string m_text;
        public ImageSource m_img;
        public string m_imgaddress;
        public bool m_isdelete;
    }
}
