/*
 * Holds the non-UI half of the note engine as static state shared by the whole process. An INI
 * reader and writer under one in-process lock backs the settings in the roaming SuperPencil.ini,
 * and the path and desktop-note settings are thin wrappers over its main section. API_GetNoteNum
 * opens a note library whose notes.json is kept in memory in g_store, and each call that changes a
 * note or sticker rewrites the whole store. Sticker calls act on the note chosen by API_NewNote or
 * API_SetActiveNote. Pen drawing uses the mode, color and size last given to API_SetPenInfo and
 * writes into raw 32-bit BGRA buffers, and other helpers crop, scale and center such buffers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using Newtonsoft.Json;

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

        /// <summary>
        /// Serializes every INI read and write in this process, so the read-modify-write in
        /// API_WriteIniData cannot interleave with another call; being a plain lock, it does not
        /// cover other processes.
        /// </summary>
        private static readonly object g_inilock = new object();

        /// <summary>
        /// 程序在用户漫游目录下的文件夹，以分隔符结尾。
        /// </summary>
        public static void API_GetSystemRomingPath(StringBuilder path)
        {
            // The trailing separator lets callers append a file name directly, as ProfilePath
            // does.
            string dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SuperPencil") + Path.DirectorySeparatorChar;
            // Runs on every lookup, so the folder exists before the INI is touched;
            // CreateDirectory does nothing when the folder already exists.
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
                // A missing file is not an error: every lookup then falls back to the default.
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
                // The scan stops at the next section header, so a key of the same name in a later
                // section is never returned.
                for (int i = start + 1; i < lines.Length && !IsSection(lines[i]); i++)
                {
                    int eq = lines[i].IndexOf('=');
                    // eq > 0 skips lines that start with '='; key names are trimmed and compared
                    // case-insensitively, and the first match wins, e.g. ' SavePath = D:\x '
                    // matches savepath and returns 'D:\x'.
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
                // The whole file is read and rewritten on each write; with no file the list starts
                // empty and the section is created below.
                List<string> lines = File.Exists(iniPath) ? new List<string>(File.ReadAllLines(iniPath, Encoding.UTF8)) : new List<string>();
                int start = FindSection(lines.ToArray(), section);
                if (start < 0)
                {
                    // Unknown section: its header and the key are appended at the end of the file.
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
                            // The line is rebuilt from the given key, so the old spacing and key
                            // casing are replaced; returning here skips directory creation because
                            // the file already exists.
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
                    // Example: [main], a=1, blank, [x] stops end at the [x] line (3), backs over
                    // the blank to 2 and gives [main], a=1, b=2, blank, [x], so the separating
                    // blank line stays before the next section.
                    lines.Insert(end, key + "=" + value);
                }
                // Only matters for a new file; a bare file name has an empty directory part, so
                // nothing is created then.
                string dir = Path.GetDirectoryName(iniPath);
                if (!string.IsNullOrEmpty(dir))
                {
                    Directory.CreateDirectory(dir);
                }
                File.WriteAllLines(iniPath, lines, Encoding.UTF8);
            }
        }

        /// <summary>
        /// A header is any trimmed line wrapped in brackets; the same test ends a section for both
        /// reading and writing.
        /// </summary>
        private static bool IsSection(string line)
        {
            string t = line.Trim();
            return t.StartsWith("[") && t.EndsWith("]");
        }

        private static int FindSection(string[] lines, string section)
        {
            for (int i = 0; i < lines.Length; i++)
            {
                // Brackets and inner spaces are stripped before a case-insensitive compare, so '[
                // Main ]' matches main; the first matching header wins.
                if (IsSection(lines[i]) && string.Equals(lines[i].Trim().Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        // ---- 路径 ----
        // 缓存目录、截图目录都记在配置文件 main 节里

        /// <summary>
        /// 缓存目录；没有设置时为空，App 就用漫游目录。
        /// </summary>
        public static void API_GetSavePath(StringBuilder path)
        {
            API_GetPrivateProfileString("main", "savepath", "", path);
        }

        public static void API_SetSavePath(string path)
        {
            API_WritePrivateProfileString("main", "savepath", path);
        }

        /// <summary>
        /// 截图保存目录；没有设置时为用户的图片目录。
        /// </summary>
        public static void API_GetPicSavePath(StringBuilder path)
        {
            // The default is worked out at call time, so it follows the current user's Pictures
            // folder and is not written back to the INI.
            API_GetPrivateProfileString("main", "picsavepath", Environment.GetFolderPath(Environment.SpecialFolder.MyPictures), path);
        }

        public static void API_SetPicSavePath(string path)
        {
            API_WritePrivateProfileString("main", "picsavepath", path);
        }

        /// <summary>
        /// 工具栏第 slot 个（1 或 2）快捷应用的路径，没有选时为空。
        /// </summary>
        public static void API_GetAppPath(StringBuilder path, int slot)
        {
            // The key is appic1 or appic2; SurpenPen reads the same keys directly.
            API_GetPrivateProfileString("main", "appic" + slot, "", path);
        }

        // ---- 笔记库 ----
        // 笔记库目录里一个 notes.json（笔记的信息和贴图、桌面便签的 id）加每个笔记一张 noteN.png

        internal class NoteTc
        {
            /// <summary>
            /// Sticker number within its note, taken from the note's lasttc counter.
            /// </summary>
            public int index;
            /// <summary>
            /// Copied to and from callers by position; its length is whatever the caller passed
            /// when adding or setting.
            /// </summary>
            public double[] transform;
            public uint[] font;
            public string fontname;
            public string text;
            public string filename;
            public uint type;
            public bool deleted;        // 删掉的贴图留着记录，撤销回来再保存时 API_SetTc 把它恢复
        }

        internal class NoteItem
        {
            /// <summary>
            /// Taken from NoteStore.lastid, so 1 or more.
            /// </summary>
            public int id;
            /// <summary>
            /// Highest sticker number handed out; it only grows, so numbers are never reused, even
            /// after API_DeleteTc.
            /// </summary>
            public int lasttc;
            /// <summary>
            /// Ten slots by default; API_SetInfo replaces it with a copy of whatever length the
            /// caller gives.
            /// </summary>
            public int[] info = new int[10];
            public List<NoteTc> tcs = new List<NoteTc>();
        }

        internal class NoteStore
        {
            /// <summary>
            /// Highest note id handed out; saved with the store, so ids keep rising across runs.
            /// </summary>
            public int lastid;
            public List<NoteItem> notes = new List<NoteItem>();
            /// <summary>
            /// Null until API_SetShowdeskId first runs; RendShowdeskId uses that null to report
            /// that nothing was ever saved.
            /// </summary>
            public int[] showdesk;
        }

        private static readonly object g_notelock = new object();
        /// <summary>
        /// Null until a library is opened; SaveStore skips writing while it is null, so changes
        /// made before then live only in memory.
        /// </summary>
        private static string g_notepath = null;
        private static NoteStore g_store = new NoteStore();
        /// <summary>
        /// Note that receives stickers; 0 matches no note because ids start at 1, so sticker calls
        /// then do nothing or return 0.
        /// </summary>
        private static int g_activeid = 0;

        private static string StoreFile()
        {
            return Path.Combine(g_notepath, "notes.json");
        }

        private static void SaveStore()
        {
            if (g_notepath != null)
            {
                // Serializes the entire store and overwrites notes.json on every change; there is
                // no partial update.
                File.WriteAllText(StoreFile(), JsonConvert.SerializeObject(g_store), Encoding.UTF8);
            }
        }

        private static NoteItem FindNote(int noteId)
        {
            // Linear search; null when no note has the id.
            return g_store.notes.Find(n => n.id == noteId);
        }

        /// <summary>
        /// 打开 folder 里的笔记库（没有就建），之后的笔记都存在这里。
        /// </summary>
        public static void API_GetNoteNum(int mode, string folder)
        {
            lock (g_notelock)
            {
                // Switching library creates the folder, points saves at it and clears the active
                // note, so stickers cannot land in a note from the previous library.
                Directory.CreateDirectory(folder);
                g_notepath = folder;
                g_activeid = 0;
                // Replaces the in-memory store entirely; with no notes.json an empty store is used
                // and nothing is written until the first change.
                g_store = File.Exists(StoreFile())
                    ? JsonConvert.DeserializeObject<NoteStore>(File.ReadAllText(StoreFile(), Encoding.UTF8))
                    : new NoteStore();
            }
        }

        /// <summary>
        /// 笔记图片的路径（绘图层把 PNG 写到这里）。
        /// </summary>
        public static void API_GetNoteImg(int noteId, StringBuilder imgPath)
        {
            imgPath.Clear();
            // Only builds the path; the file exists once the drawing layer has written it, which
            // is what API_GetNoteList and ShowToWin test for.
            imgPath.Append(Path.Combine(g_notepath, "note" + noteId + ".png"));
        }

        public static void API_SetActiveNote(int noteId)
        {
            // Not checked against the store; an unknown id makes later sticker calls find no note.
            g_activeid = noteId;
        }

        /// <summary>
        /// 笔记信息：[1] 显示类型，[3]、[4] 笔的颜色。
        /// </summary>
        public static void API_GetInfo(int noteId, int[] info)
        {
            lock (g_notelock)
            {
                NoteItem note = FindNote(noteId);
                if (note != null)
                {
                    // Copies at most the shorter length; for an unknown note, info is left as the
                    // caller filled it.
                    Array.Copy(note.info, info, Math.Min(note.info.Length, info.Length));
                }
            }
        }

        public static void API_SetInfo(int noteId, int[] info)
        {
            lock (g_notelock)
            {
                NoteItem note = FindNote(noteId);
                if (note != null)
                {
                    // Stores a copy, so later edits to the caller's array do not reach the store.
                    note.info = (int[])info.Clone();
                    SaveStore();
                }
            }
        }

        /// <summary>
        /// 新建一个笔记并设为当前笔记，返回它的 id（大于 0）。
        /// </summary>
        public static int API_NewNote()
        {
            lock (g_notelock)
            {
                NoteItem note = new NoteItem();
                // Pre-increment: the first note in a fresh store gets id 1.
                note.id = ++g_store.lastid;
                g_store.notes.Add(note);
                SaveStore();
                g_activeid = note.id;
                return note.id;
            }
        }

        /// <summary>
        /// 已保存（图片已写出）的笔记 id，新的在前。
        /// </summary>
        public static int[] API_GetNoteList()
        {
            lock (g_notelock)
            {
                List<int> ids = new List<int>();
                // Walks from the end because notes are appended in creation order, which puts the
                // newest first; notes with no PNG yet, such as a new note never saved, are left
                // out.
                for (int i = g_store.notes.Count - 1; i >= 0; i--)
                {
                    StringBuilder sb = new StringBuilder(260);
                    API_GetNoteImg(g_store.notes[i].id, sb);
                    if (File.Exists(sb.ToString()))
                    {
                        ids.Add(g_store.notes[i].id);
                    }
                }
                return ids.ToArray();
            }
        }

        // 桌面便签的个数（下拉框的序号）和开关，记在配置文件里
        public static int API_getListNum()
        {
            StringBuilder sb = new StringBuilder(260);
            API_GetPrivateProfileString("main", "listnum", "-1", sb);
            int num;
            // Anything unparsable counts as unset (-1); SurpenHide then uses index 2.
            return int.TryParse(sb.ToString(), out num) ? num : -1;
        }

        public static void API_SetListNum(string num)
        {
            API_WritePrivateProfileString("main", "listnum", num);
        }

        public static int API_getListZt()
        {
            StringBuilder sb = new StringBuilder(260);
            API_GetPrivateProfileString("main", "listzt", "0", sb);
            int zt;
            // Missing or unparsable means off (0); only 1 turns desktop notes on at startup.
            return int.TryParse(sb.ToString(), out zt) ? zt : 0;
        }

        public static void API_SetListZt(string state)
        {
            API_WritePrivateProfileString("main", "listzt", state);
        }

        /// <summary>
        /// 记下钉在桌面上的笔记 id（ShowToWin.WriteShowdeskId 调用）。
        /// </summary>
        public static void API_SetShowdeskId(int[] ids)
        {
            lock (g_notelock)
            {
                // The whole list is replaced, in the order ShowToWin keeps it.
                g_store.showdesk = (int[])ids.Clone();
                SaveStore();
            }
        }

        /// <summary>
        /// 把记下的桌面便签 id 填进 ids，没用到的位置填 0；从没记过时返回 false。
        /// </summary>
        public static bool RendShowdeskId(int[] ids)
        {
            lock (g_notelock)
            {
                for (int i = 0; i < ids.Length; i++)
                {
                    // Example: saved {5,3} into an ids array of length 4 gives {5,3,0,0}; saved
                    // ids beyond ids.Length are dropped.
                    ids[i] = g_store.showdesk != null && i < g_store.showdesk.Length ? g_store.showdesk[i] : 0;
                }
                return g_store.showdesk != null;
            }
        }

        // ---- 贴图 ----
        // 贴图属于当前笔记，每个笔记的贴图从 1 开始编号（绘图层重新打开笔记时按编号读回）

        /// <summary>
        /// 给当前笔记加一个贴图，返回它的编号（大于 0），没有当前笔记时返回 0。
        /// </summary>
        public static int API_AddTc(double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, string fontName, string text, string fileName, uint tcType)
        {
            lock (g_notelock)
            {
                // With no library or no active note there is nothing to attach to, so 0 is
                // returned.
                NoteItem note = FindNote(g_activeid);
                if (note == null)
                {
                    return 0;
                }
                NoteTc tc = new NoteTc();
                // Numbers start at 1 in each note and rise; the drawing layer reads stickers back
                // by number.
                tc.index = ++note.lasttc;
                tc.type = tcType;
                tc.filename = fileName;
                note.tcs.Add(tc);
                // Fills the data and saves the store, so the new sticker is on disk before its
                // number is returned.
                SetTcData(tc, transformInfo, fontInfo, fontName, text);
                return tc.index;
            }
        }

        public static void API_SetTc(int index, double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, string fontName, string text)
        {
            lock (g_notelock)
            {
                NoteItem note = FindNote(g_activeid);
                NoteTc tc = note == null ? null : note.tcs.Find(t => t.index == index);
                if (tc != null)
                {
                    // Setting a deleted sticker brings it back, which is how an undone delete is
                    // restored.
                    tc.deleted = false;
                    SetTcData(tc, transformInfo, fontInfo, fontName, text);
                }
            }
        }

        private static void SetTcData(NoteTc tc, double[] transformInfo, uint[] fontInfo, string fontName, string text)
        {
            // Arrays are copied so the store never shares them with the caller; transformInfo and
            // fontInfo must not be null.
            tc.transform = (double[])transformInfo.Clone();
            tc.font = (uint[])fontInfo.Clone();
            tc.fontname = fontName;
            tc.text = text;
            SaveStore();
        }

        /// <summary>
        /// 读当前笔记的贴图：位置信息、字体信息（第 5 个参数）、字体名、文字、文件名、类型；找到时返回 1，否则 0。
        /// </summary>
        public static int API_GetTc(int index, double[] transformInfo, uint[] a, uint[] b, uint[] fontInfo, StringBuilder fontName, StringBuilder text, StringBuilder fileName, uint[] tcType)
        {
            lock (g_notelock)
            {
                NoteItem note = FindNote(g_activeid);
                NoteTc tc = note == null ? null : note.tcs.Find(t => t.index == index);
                // Deleted stickers read as absent, so reopening a note skips them while their
                // record stays for undo.
                if (tc == null || tc.deleted)
                {
                    return 0;
                }
                // Copies at most the destination length; tcType needs at least one slot for the
                // type.
                Array.Copy(tc.transform, transformInfo, Math.Min(tc.transform.Length, transformInfo.Length));
                Array.Copy(tc.font, fontInfo, Math.Min(tc.font.Length, fontInfo.Length));
                fontName.Clear().Append(tc.fontname);
                text.Clear().Append(tc.text);
                fileName.Clear().Append(tc.filename);
                tcType[0] = tc.type;
                return 1;
            }
        }

        public static void API_DeleteTc(int index)
        {
            lock (g_notelock)
            {
                NoteItem note = FindNote(g_activeid);
                NoteTc tc = note == null ? null : note.tcs.Find(t => t.index == index);
                if (tc != null)
                {
                    // Only marked, not removed, so the number stays taken and API_SetTc can revive
                    // it.
                    tc.deleted = true;
                    SaveStore();
                }
            }
        }

        // ---- 像素缓冲区 ----
        // 缓冲区都是 BGRA，每像素 4 字节；颜色按 ARGB 的 uint 整个写入，正好是 B、G、R、A 的字节顺序

        private const int PenModeXP = 16;  // 橡皮
        // 橡皮按尺寸 1-3 的直径（像素），橡皮光标用同样大小
        internal static readonly int[] g_xpwidth = { 0, 10, 20, 40 };
        // 其他笔按尺寸 1-3 的基本直径，再随压力变粗变细
        private static readonly int[] g_penwidth = { 0, 2, 4, 8 };

        /// <summary>
        /// Defaults are mode 1, opaque black and size 2; every draw reads all three until
        /// API_SetPenInfo changes them.
        /// </summary>
        private static int g_penmode = 1;
        private static uint g_pencolor = 0xFF000000;
        private static int g_pensize = 2;

        public static void API_SetPenInfo(int penMode, uint argbColor, int penSize)
        {
            g_penmode = penMode;
            g_pencolor = argbColor;
            // Size is clamped to 1–3 so it always indexes the width tables in range and their slot
            // 0 is never read; e.g. 0 becomes 1 and 7 becomes 3.
            g_pensize = Math.Max(1, Math.Min(3, penSize));
        }

        /// <summary>
        /// 笔在 p 压力下的半径：橡皮只看尺寸，其他笔压力 0 为基本直径的一半，15 为基本直径，30 为 1.5 倍。
        /// </summary>
        private static double PenRadius(double p)
        {
            if (g_penmode == PenModeXP)
            {
                // Eraser: size 3 gives a 40-pixel diameter, radius 20.
                return g_xpwidth[g_pensize] / 2.0;
            }
            // Pressure is clamped to 0–45, so the widest stroke is twice the base diameter.
            p = Math.Max(0, Math.Min(45, p));
            // Example at size 2 (base 4): p=0 gives diameter 2, radius 1; p=15 gives 4, radius 2;
            // p=45 gives 8, radius 4. The floor of 1 keeps the radius at least 0.5.
            return Math.Max(1, g_penwidth[g_pensize] * (0.5 + p / 30)) / 2.0;
        }

        /// <summary>
        /// 在缓冲区上画 (x1,y1) 到 (x2,y2) 的一段（坐标是宽、高的比例），宽度由笔的尺寸和两端压力定，
        /// 颜色为 API_SetPenInfo 给的颜色（橡皮为 0，即透明）。dirtyRect 填改动的左、上、右、下（右、下不含），
        /// 限在缓冲区内；没有改动时全为 0。
        /// </summary>
        public static void API_DrawPenToData(double x1, double y1, double p1, double x2, double y2, double p2, int w, int h, int stride, IntPtr backBuffer, int[] dirtyRect, bool flag)
        {
            // Fractions become pixels; e.g. x1=0.1 with w=200 gives ax=20.
            double ax = x1 * w, ay = y1 * h, bx = x2 * w, by = y2 * h;
            double r1 = PenRadius(p1), r2 = PenRadius(p2);
            // The box covers both end circles and is clamped to the buffer, with right and bottom
            // exclusive (+1); e.g. both ends at (20,20) with r=2 give left 18 and right
            // ceil(22)+1=23.
            int left = Math.Max(0, (int)Math.Floor(Math.Min(ax - r1, bx - r2)));
            int top = Math.Max(0, (int)Math.Floor(Math.Min(ay - r1, by - r2)));
            int right = Math.Min(w, (int)Math.Ceiling(Math.Max(ax + r1, bx + r2)) + 1);
            int bottom = Math.Min(h, (int)Math.Ceiling(Math.Max(ay + r1, by + r2)) + 1);
            // Cleared first so an early return reports no change.
            dirtyRect[0] = dirtyRect[1] = dirtyRect[2] = dirtyRect[3] = 0;
            // Happens when the stroke lies entirely outside the buffer.
            if (left >= right || top >= bottom)
            {
                return;
            }
            double dx = bx - ax, dy = by - ay;
            double len2 = dx * dx + dy * dy;
            // One row of the box at a time is copied out of unmanaged memory, edited and copied
            // back, so only pixels inside the box are touched.
            int[] row = new int[right - left];
            for (int y = top; y < bottom; y++)
            {
                // stride is the real byte length of a row, which may be more than w*4.
                IntPtr pRow = backBuffer + y * stride + left * 4;
                Marshal.Copy(pRow, row, 0, row.Length);
                for (int x = left; x < right; x++)
                {
                    // 像素中心到线段最近点的距离，与该点处的半径比较
                    double px = x + 0.5 - ax, py = y + 0.5 - ay;
                    // t projects the pixel onto the segment, clamped to its ends; a zero-length
                    // segment (a tap) uses t=0, giving a disc of radius r1.
                    double t = len2 > 0 ? Math.Max(0, Math.Min(1, (px * dx + py * dy) / len2)) : 0;
                    double ex = px - t * dx, ey = py - t * dy;
                    // The radius blends linearly from r1 to r2 along the segment, so pressure
                    // changes taper the stroke.
                    double r = r1 + (r2 - r1) * t;
                    if (ex * ex + ey * ey <= r * r)
                    {
                        // The cast keeps the bits, and a little-endian store of ARGB lays down B,
                        // G, R, A; pixels are overwritten, not blended.
                        row[x - left] = (int)g_pencolor;
                    }
                }
                Marshal.Copy(row, 0, pRow, row.Length);
            }
            // Reports the whole box, even where no pixel inside it changed.
            dirtyRect[0] = left;
            dirtyRect[1] = top;
            dirtyRect[2] = right;
            dirtyRect[3] = bottom;
        }

        /// <summary>
        /// 只留下 (x,y) 起 roiW x roiH 的矩形（shape 1）或其内切椭圆（shape 2）里的像素，其余清为透明。
        /// </summary>
        public static void API_RectRoiInWnd(byte[] bgra, int length, int width, int height, int x, int y, int roiW, int roiH, int shape)
        {
            // Centre and semi-axes of the ellipse inscribed in the region.
            double cx = x + roiW / 2.0, cy = y + roiH / 2.0;
            double rx = roiW / 2.0, ry = roiH / 2.0;
            for (int py = 0; py < height; py++)
            {
                for (int px = 0; px < width; px++)
                {
                    // Rows are taken as packed with no padding, width*4 bytes each.
                    int i = (py * width + px) * 4;
                    // Stops at the first pixel past length, leaving the rest of the buffer
                    // unchanged.
                    if (i + 4 > length)
                    {
                        return;
                    }
                    bool keep = px >= x && px < x + roiW && py >= y && py < y + roiH;
                    if (keep && shape == 2)
                    {
                        // The pixel centre is tested against the normalized ellipse; a value of 1
                        // or less is inside.
                        double ex = (px + 0.5 - cx) / rx, ey = (py + 0.5 - cy) / ry;
                        keep = ex * ex + ey * ey <= 1;
                    }
                    if (!keep)
                    {
                        // All four bytes zero: fully transparent black.
                        bgra[i] = bgra[i + 1] = bgra[i + 2] = bgra[i + 3] = 0;
                    }
                }
            }
        }

        /// <summary>
        /// 把 srcW x srcH 的图缩放到 dstW x dstH（取最近的像素，四角对齐）。
        /// </summary>
        public static void API_PaintZoomPic(byte[] src, int srcW, int srcH, byte[] dst, int dstW, int dstH)
        {
            for (int y = 0; y < dstH; y++)
            {
                // Maps the first row to the first and the last to the last; e.g. srcH=4, dstH=7:
                // y=3 gives 1.5, which rounds to 2 under Math.Round's round-half-to-even, and y=1
                // gives 0.5, which rounds to 0. A one-row target samples row 0.
                int sy = dstH > 1 ? (int)Math.Round(y * (srcH - 1) / (double)(dstH - 1)) : 0;
                for (int x = 0; x < dstW; x++)
                {
                    int sx = dstW > 1 ? (int)Math.Round(x * (srcW - 1) / (double)(dstW - 1)) : 0;
                    // Copies one whole 4-byte pixel; both buffers are taken as packed.
                    Buffer.BlockCopy(src, (sy * srcW + sx) * 4, dst, (y * dstW + x) * 4, 4);
                }
            }
        }

        /// <summary>
        /// 把图放在 dstW x dstH 的白底正中（超出的部分裁掉）。
        /// </summary>
        public static void API_PaintSmallPicWhite(byte[] src, int srcW, int srcH, byte[] dst, int dstW, int dstH)
        {
            // Every byte 255 is opaque white in BGRA.
            for (int i = 0; i < dstW * dstH * 4; i++)
            {
                dst[i] = 255;
            }
            // A negative offset means the source is larger and is cropped evenly; e.g. srcW=300,
            // dstW=200 gives offx=-50, so source columns 50–249 land in 0–199.
            int offx = (dstW - srcW) / 2, offy = (dstH - srcH) / 2;
            for (int y = Math.Max(0, offy); y < Math.Min(dstH, offy + srcH); y++)
            {
                // The copied span is clamped to the target, so each row is a single block copy.
                int x0 = Math.Max(0, offx), x1 = Math.Min(dstW, offx + srcW);
                if (x1 > x0)
                {
                    Buffer.BlockCopy(src, ((y - offy) * srcW + x0 - offx) * 4, dst, (y * dstW + x0) * 4, (x1 - x0) * 4);
                }
            }
        }

        // ---- 其他 ----

        /// <summary>
        /// 当前本地时间，如 20161231235959123；按字符串比较与按时间先后一致。
        /// </summary>
        public static string Getfiletime()
        {
            // Fixed width of 17 digits, so string order matches time order.
            return DateTime.Now.ToString("yyyyMMddHHmmssfff");
        }

        // 用户行为统计，交给 stubs/UsageStatistics.cs
        public static void API_initialize(string appId, string source, string version)
        {
            // Forwards to UsageStatistics; these wrappers add no logic of their own.
            UsageStatistics.Initialize(appId, source, version);
        }

        public static void API_trackEvent(string category, string action, string label, int value, string attr1, string attr2, string attr3, string attr4)
        {
            UsageStatistics.TrackEvent(category, action, label, value, attr1, attr2, attr3, attr4);
        }

        public static void API_terminateSDK()
        {
            UsageStatistics.Terminate();
        }
    }
}
