/*
 * Keeps the pinned-note strip in two static parallel lists, note ids and their images, shared by
 * every instance and rebuilt from the ids saved in the note library. findlistid puts notes at the
 * front, and ShowList trims the oldest entries beyond g_ShowWinmun and redraws them as ShowdeskUse
 * items in showdesky. WriteShowdeskId saves the ids so that RendShowdeskId can restore them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Media;

namespace CaptureScreenDemo
{
    /// <summary>
    /// 桌面便签窗口：每个钉到桌面的笔记一个 ShowdeskUse，从上到下贴在桌面工作区的右边，新钉的在最上面。
    /// </summary>
    public partial class ShowToWin : Window
    {
        /// <summary>
        /// SurpenHide sets this to 1 when it restores the strip at startup.
        /// </summary>
        public static int g_showmode = 0;
        // 桌面便签个数，设置里的下标 + 1；设置没存时下标是 2
        public static int g_ShowWinmun = 3;
        public static List<ImageSource> m_ImagesoureList = new List<ImageSource>();
        // 钉住的笔记 id，和 m_ImagesoureList 一一对应
        static List<int> m_idList = new List<int>();

        public ShowToWin(int[] noteIds)
        {
            InitializeComponent();
            // The lists are static, so a new window starts by discarding whatever an earlier one
            // held.
            m_idList.Clear();
            m_ImagesoureList.Clear();
            this.Top = SystemParameters.WorkArea.Top;
            // 先放回已存的便签，新钉的笔记不会把它们挤掉
            int[] tmpids = new int[g_ShowWinmun];
            // Empty slots come back as 0, and findlistid skips them.
            NoteAPI.RendShowdeskId(tmpids);
            findlistid(tmpids);
            // The given ids are inserted ahead of the restored ones, so they end up first.
            findlistid(noteIds);
        }

        // 窗口随便签多少变大变小，右边一直贴着工作区的右边
        private void ShowToWin_OnSizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Left = SystemParameters.WorkArea.Right - this.ActualWidth;
        }

        /// <summary>
        /// 保存钉住的笔记 id，下次启动或显示时 NoteAPI.RendShowdeskId 读回来。
        /// </summary>
        public static void WriteShowdeskId()
        {
            NoteAPI.API_SetShowdeskId(m_idList.ToArray());
        }

        /// <summary>
        /// 把这些笔记加到最前面（已钉的不重复，id <= 0 是空位），超出个数的旧便签去掉。
        /// </summary>
        public void findlistid(int[] noteIds)
        {
            int k = 0;
            foreach (int id in noteIds)
            {
                // Duplicates and empty slots are skipped, so a note that is already pinned keeps
                // its place.
                if (id <= 0 || m_idList.Contains(id))
                {
                    continue;
                }
                ImageSource tmpimg = GetNotePic(id);
                if (tmpimg == null)
                {
                    continue;
                }
                // Inserting at k rather than 0 keeps the given order: {5,7} on top of {3} gives
                // {5,7,3}.
                m_idList.Insert(k, id);
                m_ImagesoureList.Insert(k, tmpimg);
                k++;
            }
            ShowList();
        }

        public void DeltPicbyid(int noteId)
        {
            int i = m_idList.IndexOf(noteId);
            if (i >= 0)
            {
                m_idList.RemoveAt(i);
                m_ImagesoureList.RemoveAt(i);
            }
            ShowList();
        }

        /// <summary>
        /// 按当前个数从存着的 id 重新读图片（笔记改过后图片也跟着变）：个数改小时留下最新的几个，
        /// 改大时存着的、先前放不下的便签也放回来。钉住的便签每次变动都存过，所以存着的 id 从最新的排起。
        /// </summary>
        public void FindListSoure()
        {
            m_idList.Clear();
            m_ImagesoureList.Clear();
            int[] tmpids = new int[g_ShowWinmun];
            NoteAPI.RendShowdeskId(tmpids);
            findlistid(tmpids);
        }

        public bool Findidcz(int noteId)
        {
            return m_idList.Contains(noteId);
        }

        // 笔记的图片，笔记已删掉时为 null
        ImageSource GetNotePic(int id)
        {
            StringBuilder buff = new StringBuilder(260);
            NoteAPI.API_GetNoteImg(id, buff);
            if (!System.IO.File.Exists(buff.ToString()))
            {
                return null;
            }
            return NoteAPI.api_PathToImgControl(buff.ToString(), 0, 0);
        }

        // 去掉超出个数的，重新摆便签；一个都没有时隐藏窗口
        void ShowList()
        {
            // Drops from the end, i.e. the oldest entries, until the count fits.
            while (m_idList.Count > g_ShowWinmun)
            {
                m_idList.RemoveAt(m_idList.Count - 1);
                m_ImagesoureList.RemoveAt(m_ImagesoureList.Count - 1);
            }
            // Rebuilt from scratch each time so the panel order matches the lists.
            showdesky.Children.Clear();
            for (int i = 0; i < m_idList.Count; i++)
            {
                PENAPIFUN.ShowdeskUse tmpuse = new PENAPIFUN.ShowdeskUse();
                tmpuse.m_id = m_idList[i];
                tmpuse.Imagebk.Source = m_ImagesoureList[i];
                showdesky.Children.Add(tmpuse);
            }
            if (m_ImagesoureList.Count == 0)
            {
                // Only hides; showing again is up to callers, as SurpenHide does after
                // construction.
                this.Hide();
            }
        }
    }
}
