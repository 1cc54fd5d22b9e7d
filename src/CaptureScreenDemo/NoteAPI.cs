using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 笔记引擎：配置文件、路径、笔记库、贴图和像素缓冲区上的画笔。
    /// 这一部分不用 WPF、WinForms 和 user32（WPF 相关的在 NoteAPI.Wpf.cs）。
    /// </summary>
    public static partial class NoteAPI
    {
        public struct POINT
        {
            public int X;
            public int Y;
        }

        private static readonly object g_inilock = new object();

        /// <summary>
        /// 程序在用户漫游目录下的文件夹，以分隔符结尾。
        /// </summary>
        public static void API_GetSystemRomingPath(StringBuilder path)
        {
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SuperPencil") + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(dir);
            path.Clear();
            path.Append(dir);
        }

        private static string ProfilePath()
        {
            StringBuilder sb = new StringBuilder(260);
            API_GetSystemRomingPath(sb);
            return sb.ToString() + "SuperPencil.ini";
        }

        public static void API_GetPrivateProfileString(string section, string key, string def, StringBuilder retVal)
        {
            retVal.Clear();
            retVal.Append(API_ReadIniData(section, key, def, ProfilePath()));
        }

        public static void API_WritePrivateProfileString(string section, string key, string value)
        {
            API_WriteIniData(section, key, value, ProfilePath());
        }

        /// <summary>
        /// 读 ini 文件 [section] 下 key 的值；文件、节或键不存在时返回 noText。
        /// </summary>
        public static string API_ReadIniData(string section, string key, string noText, string iniPath)
        {
            lock (g_inilock)
            {
                if (!File.Exists(iniPath))
                {
                    return noText;
                }
                string[] lines = File.ReadAllLines(iniPath, Encoding.UTF8);
                int start = FindSection(lines, section);
                if (start < 0)
                {
                    return noText;
                }
                for (int i = start + 1; i < lines.Length && !IsSection(lines[i]); i++)
                {
                    int eq = lines[i].IndexOf('=');
                    if (eq > 0 && string.Equals(lines[i].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    {
                        return lines[i].Substring(eq + 1).Trim();
                    }
                }
                return noText;
            }
        }

        /// <summary>
        /// 写 ini 文件 [section] 下的 key；文件、节、键不存在时创建，其他键保持不变。
        /// </summary>
        public static void API_WriteIniData(string section, string key, string value, string iniPath)
        {
            lock (g_inilock)
            {
                List<string> lines = File.Exists(iniPath) ? new List<string>(File.ReadAllLines(iniPath, Encoding.UTF8)) : new List<string>();
                int start = FindSection(lines.ToArray(), section);
                if (start < 0)
                {
                    lines.Add("[" + section + "]");
                    lines.Add(key + "=" + value);
                }
                else
                {
                    int end = start + 1;
                    for (; end < lines.Count && !IsSection(lines[end]); end++)
                    {
                        int eq = lines[end].IndexOf('=');
                        if (eq > 0 && string.Equals(lines[end].Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                        {
                            lines[end] = key + "=" + value;
                            File.WriteAllLines(iniPath, lines, Encoding.UTF8);
                            return;
                        }
                    }
                    // 插在本节最后一个非空行之后
                    while (end > start + 1 && lines[end - 1].Trim().Length == 0)
                    {
                        end--;
                    }
                    lines.Insert(end, key + "=" + value);
                }
                string dir = Path.GetDirectoryName(iniPath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllLines(iniPath, lines, Encoding.UTF8);
            }
        }

        private static bool IsSection(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.EndsWith("]");
        }

        private static int FindSection(string[] lines, string section)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                if (IsSection(lines[i]) && string.Equals(lines[i].Trim().Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        // ---- 路径 ----
        public static void API_GetSavePath(StringBuilder path) { throw new NotImplementedException(); }
        public static void API_SetSavePath(string path) { throw new NotImplementedException(); }
        public static void API_GetPicSavePath(StringBuilder path) { throw new NotImplementedException(); }
        public static void API_SetPicSavePath(string path) { throw new NotImplementedException(); }
        public static void API_GetAppPath(StringBuilder path, int slot) { throw new NotImplementedException(); }

        // ---- 笔记库 ----
        public static void API_GetNoteNum(int mode, string folder) { throw new NotImplementedException(); }
        public static void API_GetNoteImg(int noteId, StringBuilder imgPath) { throw new NotImplementedException(); }
        public static void API_SetActiveNote(int noteId) { throw new NotImplementedException(); }
        public static void API_GetInfo(int noteId, int[] info) { throw new NotImplementedException(); }
        public static int API_getListNum() { throw new NotImplementedException(); }
        public static void API_SetListNum(string num) { throw new NotImplementedException(); }
        public static int API_getListZt() { throw new NotImplementedException(); }
        public static void API_SetListZt(string state) { throw new NotImplementedException(); }
        public static bool RendShowdeskId(int[] ids) { throw new NotImplementedException(); }
        public static void API_SetShowdeskId(int[] ids) { throw new NotImplementedException(); }
        // 绘图层保存笔记和笔记库列出笔记用
        public static int API_NewNote() { throw new NotImplementedException(); }
        public static void API_SetInfo(int noteId, int[] info) { throw new NotImplementedException(); }
        public static int[] API_GetNoteList() { throw new NotImplementedException(); }

        // ---- 贴图 ----
        public static int API_AddTc(double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, string fontName, string text, string fileName, uint tcType) { throw new NotImplementedException(); }
        public static void API_SetTc(int index, double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, string fontName, string text) { throw new NotImplementedException(); }
        public static int API_GetTc(int index, double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, StringBuilder fontName, StringBuilder text, StringBuilder fileName, uint[] tcType) { throw new NotImplementedException(); }
        public static void API_DeleteTc(int index) { throw new NotImplementedException(); }

        // ---- 像素缓冲区 ----
        public static void API_SetPenInfo(int penMode, uint argbColor, int penSize) { throw new NotImplementedException(); }
        public static void API_DrawPenToData(double x1, double y1, double p1, double x2, double y2, double p2, int w, int h, int stride, IntPtr backBuffer, int[] dirtyRect, bool flag) { throw new NotImplementedException(); }
        public static void API_RectRoiInWnd(byte[] bgra, int length, int width, int height, int x, int y, int roiW, int roiH, int shape) { throw new NotImplementedException(); }
        public static void API_PaintZoomPic(byte[] src, int srcW, int srcH, byte[] dst, int dstW, int dstH) { throw new NotImplementedException(); }
        public static void API_PaintSmallPicWhite(byte[] src, int srcW, int srcH, byte[] dst, int dstW, int dstH) { throw new NotImplementedException(); }

        // ---- 其他 ----
        public static string Getfiletime() { throw new NotImplementedException(); }
        public static void API_initialize(string appId, string source, string version) { throw new NotImplementedException(); }
        public static void API_trackEvent(string category, string action, string label, int value, string attr1, string attr2, string attr3, string attr4) { throw new NotImplementedException(); }
        public static void API_terminateSDK() { throw new NotImplementedException(); }
    }
}
