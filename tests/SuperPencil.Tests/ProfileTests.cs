/*
 * Tests for NoteAPI's profile helpers, run against a temp .ini file whose name is unique to each
 * test instance. The tests check that missing files, sections and keys give back the caller's
 * default, and that a rewritten key replaces its value without touching other sections. They also
 * check that keys rewritten out of order in a section all read back. A last test covers the
 * roaming-folder variants, which take no file name.
 */
using System;
using System.IO;
using System.Text;
using CaptureScreenDemo;
using Xunit;

namespace SuperPencil.Tests
{
    public class ProfileTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own file, and Dispose
        /// removes it afterwards.
        /// </summary>
        private readonly string m_ini = Path.Combine(Path.GetTempPath(), "sp-profile-" + Guid.NewGuid().ToString("N") + ".ini");

        public void Dispose()
        {
            // File.Delete does not throw when the file is absent, which matters for the roaming
            // test because it never creates this file.
            File.Delete(m_ini);
        }

        [Fact]
        public void MissingFileSectionOrKeyGivesTheDefault()
        {
            // Nothing has been written yet, so the file does not exist and the default passes
            // straight through.
            Assert.Equal("dflt", NoteAPI.API_ReadIniData("main", "appnum", "dflt", m_ini));
            NoteAPI.API_WriteIniData("main", "appnum", "2", m_ini);
            // The file now exists, but it has no "other" section.
            Assert.Equal("", NoteAPI.API_ReadIniData("other", "appnum", "", m_ini));
            Assert.Equal("0", NoteAPI.API_ReadIniData("main", "CopyMessMun", "0", m_ini));
        }

        [Fact]
        public void KeysOfOneSectionDoNotLeakIntoAnother()
        {
            NoteAPI.API_WriteIniData("SurperPencil", "frist", "1", m_ini);
            NoteAPI.API_WriteIniData("NoteWrite", "colormun1", "4294901760", m_ini);
            // Writing the same key again must replace the value, not add a second entry, so the
            // read below gives "2".
            NoteAPI.API_WriteIniData("SurperPencil", "frist", "2", m_ini);
            Assert.Equal("2", NoteAPI.API_ReadIniData("SurperPencil", "frist", "", m_ini));
            Assert.Equal("", NoteAPI.API_ReadIniData("NoteWrite", "frist", "", m_ini));
            Assert.Equal("", NoteAPI.API_ReadIniData("SurperPencil", "colormun1", "", m_ini));
            // The number is above the int range, and it round-trips as text unchanged.
            Assert.Equal("4294901760", NoteAPI.API_ReadIniData("NoteWrite", "colormun1", "", m_ini));
        }

        [Fact]
        public void QuickLaunchListRewrittenKeyByKeyReadsBackWhole()
        {
            // App.NewSettingData compacts the list: appnum first, then each entry's keys.
            for (int i = 1; i <= 3; i++)
            {
                NoteAPI.API_WriteIniData("main", "apppath" + i, @"C:\old\app" + i + ".exe", m_ini);
                NoteAPI.API_WriteIniData("main", "appname" + i, "old" + i, m_ini);
            }
            // A section after "main" checks that rewrites of "main" keys stay inside "main".
            NoteAPI.API_WriteIniData("other", "x", "y", m_ini);
            NoteAPI.API_WriteIniData("main", "appnum", "2", m_ini);
            NoteAPI.API_WriteIniData("main", "apppath2", @"C:\new\app3.exe", m_ini);
            NoteAPI.API_WriteIniData("main", "appname2", "new3", m_ini);
            // Only index 2 is rewritten, so index 1 must keep its old values.
            NoteAPI.API_WriteIniData("main", "appid2", "2", m_ini);

            Assert.Equal("2", NoteAPI.API_ReadIniData("main", "appnum", "", m_ini));
            Assert.Equal(@"C:\old\app1.exe", NoteAPI.API_ReadIniData("main", "apppath1", "", m_ini));
            Assert.Equal("old1", NoteAPI.API_ReadIniData("main", "appname1", "", m_ini));
            Assert.Equal(@"C:\new\app3.exe", NoteAPI.API_ReadIniData("main", "apppath2", "", m_ini));
            Assert.Equal("new3", NoteAPI.API_ReadIniData("main", "appname2", "", m_ini));
            Assert.Equal("2", NoteAPI.API_ReadIniData("main", "appid2", "", m_ini));
            Assert.Equal("y", NoteAPI.API_ReadIniData("other", "x", "", m_ini));
        }

        [Fact]
        public void ProfileInTheRoamingFolderReadsBackWhatWasWritten()
        {
            // A fresh key keeps values left in the shared roaming profile by earlier runs from
            // passing either check by accident.
            string key = "k" + Guid.NewGuid().ToString("N");
            NoteAPI.API_WritePrivateProfileString("main", key, "1");
            StringBuilder sb = new StringBuilder(260);
            NoteAPI.API_GetPrivateProfileString("main", key, "0", sb);
            Assert.Equal("1", sb.ToString());
            // The same builder is reused, so reading "0" shows the result replaces the old
            // contents rather than appending to them.
            NoteAPI.API_GetPrivateProfileString("main", key + "x", "0", sb);
            Assert.Equal("0", sb.ToString());

            NoteAPI.API_GetSystemRomingPath(sb);
            // The trailing separator lets a file name be appended straight onto the path.
            Assert.EndsWith(Path.DirectorySeparatorChar.ToString(), sb.ToString());
        }
    }
}
