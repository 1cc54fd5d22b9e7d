/*
 * Exercises the static NoteAPI from xUnit. NoteStoreTests gives every test a fresh temporary
 * folder, points the note store at it through API_GetNoteNum(2, folder) and calls that again to
 * reopen the store before checking what survived. Notes, tiles and pinned ids are checked this
 * way. PixelBufferTests drives the pen, masking, scaling and file-time helpers on plain byte or
 * unmanaged pixel buffers. Both classes share the "NoteAPI" collection, so xUnit runs them one
 * after another.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using CaptureScreenDemo;
using Xunit;

namespace SuperPencil.Tests
{
    // The note store and the pen are static, so these tests must not run alongside each other.
    [Collection("NoteAPI")]
    public class NoteStoreTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder. The trailing
        /// separator lets the picture path check below test a plain prefix.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "sp-notes-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;

        public NoteStoreTests()
        {
            NoteAPI.API_GetNoteNum(2, m_dir);
        }

        public void Dispose()
        {
            // Removes the folder and everything the store wrote into it.
            Directory.Delete(m_dir, true);
        }

        [Fact]
        public void SavedNoteReadsBackAfterTheStoreIsReopened()
        {
            int first = NoteAPI.API_NewNote();
            int second = NoteAPI.API_NewNote();
            Assert.True(first > 0);
            Assert.NotEqual(first, second);
            // Only slots 1, 3 and 4 are read back after reopening. unchecked lets the 0xFFFF0000
            // bit pattern fit an int.
            NoteAPI.API_SetInfo(first, new[] { 0, 3, 0, unchecked((int)0xFFFF0000), 7, 0, 0, 0, 0, 0 });

            StringBuilder img = new StringBuilder(260);
            NoteAPI.API_GetNoteImg(first, img);
            Assert.StartsWith(m_dir, img.ToString());
            // Only notes whose picture was written are listed, newest first.
            Assert.Empty(NoteAPI.API_GetNoteList());
            File.WriteAllBytes(img.ToString(), new byte[] { 1 });
            NoteAPI.API_GetNoteImg(second, img);
            File.WriteAllBytes(img.ToString(), new byte[] { 1 });

            // Reopening rereads the folder, so the list now shows both notes whose picture files
            // exist.
            NoteAPI.API_GetNoteNum(2, m_dir);
            Assert.Equal(new[] { second, first }, NoteAPI.API_GetNoteList());
            int[] info = new int[10];
            NoteAPI.API_GetInfo(first, info);
            Assert.Equal(3, info[1]);
            Assert.Equal(unchecked((int)0xFFFF0000), info[3]);
            Assert.Equal(7, info[4]);
            // Numbering carries on past the highest saved note after a reopen.
            Assert.True(NoteAPI.API_NewNote() > second);
        }

        [Fact]
        public void TilesBelongToTheActiveNoteAndSurviveReopening()
        {
            int note = NoteAPI.API_NewNote();
            double[] tf = new double[20];
            // tf[0], tf[7] and the two font slots are arbitrary markers checked after reopening.
            tf[0] = 0.25; tf[7] = 3;
            uint[] font = new uint[20];
            font[0] = 15; font[1] = 0xFF0000FF;
            int tc = NoteAPI.API_AddTc(tf, null, null, font, "simhei.ttf", "hello", "/tmp/a.png", 1);
            Assert.True(tc > 0);
            tf[0] = 0.5; font[0] = 20;
            // Overwrites the transform, font and text. No file is passed, yet the saved file is
            // kept, as checked below.
            NoteAPI.API_SetTc(tc, tf, null, null, font, "simhei.ttf", "changed");

            NoteAPI.API_GetNoteNum(2, m_dir);
            // Tiles belong to the active note, so the note is selected again after reopening.
            NoteAPI.API_SetActiveNote(note);
            double[] tf2 = new double[20];
            uint[] font2 = new uint[20];
            StringBuilder name = new StringBuilder(260), text = new StringBuilder(1048576), file = new StringBuilder(260);
            uint[] type = new uint[2];
            // MyTC.LoadTC reads the font info from the fifth argument.
            Assert.True(NoteAPI.API_GetTc(tc, tf2, new uint[20], new uint[20], font2, name, text, file, type) > 0);
            Assert.Equal(0.5, tf2[0]);
            Assert.Equal(3, tf2[7]);
            Assert.Equal(20u, font2[0]);
            Assert.Equal(0xFF0000FFu, font2[1]);
            Assert.Equal("simhei.ttf", name.ToString());
            Assert.Equal("changed", text.ToString());
            Assert.Equal("/tmp/a.png", file.ToString());
            Assert.Equal(1u, type[0]);

            NoteAPI.API_SetActiveNote(NoteAPI.API_NewNote());
            // The tile number is looked up in the active note only, so the fresh note gives 0.
            Assert.Equal(0, NoteAPI.API_GetTc(tc, tf2, null, null, font2, name, text, file, type));
            // The drawing surface reads a reopened note's tiles back by number from 1.
            Assert.Equal(1, NoteAPI.API_AddTc(tf, null, null, font, "simhei.ttf", "other", "", 2));
            NoteAPI.API_SetActiveNote(note);
            // Tile numbers count per note, so both notes hold a tile numbered 1.
            Assert.Equal(1, tc);
            Assert.True(NoteAPI.API_GetTc(tc, tf2, null, null, font2, name, text, file, type) > 0);
            Assert.Equal("changed", text.ToString());
            NoteAPI.API_DeleteTc(tc);
            // After deletion the lookup gives 0, as for an unknown number.
            Assert.Equal(0, NoteAPI.API_GetTc(tc, tf2, null, null, font2, name, text, file, type));
            // A deleted tile brought back by undo is saved again under its number, with its file.
            NoteAPI.API_SetTc(tc, tf, null, null, font, "simhei.ttf", "back");
            Assert.True(NoteAPI.API_GetTc(tc, tf2, null, null, font2, name, text, file, type) > 0);
            Assert.Equal("/tmp/a.png", file.ToString());
        }

        [Fact]
        public void PinnedIdsRoundTripPaddedWithZeros()
        {
            // A fresh store has no pinned ids, so this reports false.
            Assert.False(NoteAPI.RendShowdeskId(new int[3]));
            NoteAPI.API_SetShowdeskId(new[] { 4, 2 });
            NoteAPI.API_GetNoteNum(2, m_dir);
            int[] ids = { 9, 9, 9 };
            // Two stored ids read into three slots are padded with 0. A one-slot array takes only
            // the first id.
            Assert.True(NoteAPI.RendShowdeskId(ids));
            Assert.Equal(new[] { 4, 2, 0 }, ids);
            int[] one = new int[1];
            NoteAPI.RendShowdeskId(one);
            Assert.Equal(new[] { 4 }, one);
        }
    }

    [Collection("NoteAPI")]
    public class PixelBufferTests
    {
        private const int W = 40, H = 20;

        /// <summary>
        /// Runs one pen segment of width 1 and pressure 15 over a copy of pixels and returns the
        /// result. Coordinates go in as fractions of W and H, with a stride of W*4 bytes.
        /// </summary>
        private static uint[] Draw(uint[] pixels, int mode, uint color, double x1, double y1, double x2, double y2, int[] rect)
        {
            NoteAPI.API_SetPenInfo(mode, color, 1);
            IntPtr buf = Marshal.AllocHGlobal(W * H * 4);
            try
            {
                // The CLR lets a uint[] pass as int[] through object, so Marshal.Copy's int
                // overload moves the bits unchanged.
                Marshal.Copy((int[])(object)pixels, 0, buf, pixels.Length);
                NoteAPI.API_DrawPenToData(x1 / W, y1 / H, 15, x2 / W, y2 / H, 15, W, H, W * 4, buf, rect, false);
                int[] result = new int[W * H];
                Marshal.Copy(buf, result, 0, result.Length);
                return (uint[])(object)result;
            }
            finally
            {
                Marshal.FreeHGlobal(buf);
            }
        }

        [Fact]
        public void PenColoursTheSegmentAndReportsItsRectangleAndTheEraserClearsIt()
        {
            uint[] px = new uint[W * H];
            int[] rect = new int[4];
            // Pixel centres at .5 put the segment on row 10, columns 5 to 30.
            px = Draw(px, 1, 0xFFFF0000, 5.5, 10.5, 30.5, 10.5, rect);
            for (int x = 5; x <= 30; x++)
            {
                Assert.Equal(0xFFFF0000u, px[10 * W + x]);
            }
            Assert.Equal(0u, px[10 * W + 35]);
            Assert.Equal(0u, px[2 * W + 15]);
            // The rectangle must cover the segment, right and bottom exclusive, yet stay within 3
            // pixels of it.
            Assert.True(rect[0] <= 5 && rect[2] > 30 && rect[1] <= 10 && rect[3] > 10);
            Assert.True(rect[0] >= 2 && rect[2] <= 34 && rect[1] >= 7 && rect[3] <= 14);

            // The eraser (mode 16) gets colour 0 and leaves transparent pixels.
            px = Draw(px, 16, 0, 5.5, 10.5, 30.5, 10.5, rect);
            Assert.DoesNotContain(0xFFFF0000u, px);

            // A segment near the corner reports a rectangle clipped to the buffer.
            Draw(new uint[W * H], 1, 0xFF000000, 0.5, 0.5, 39.5, 19.5, rect);
            Assert.Equal(new[] { 0, 0, W, H }, rect);
        }

        [Fact]
        public void MasksKeepOnlyTheRectangleOrItsEllipse()
        {
            byte[] rectPic = new byte[W * H * 4];
            Array.Fill(rectPic, (byte)200);
            byte[] ellPic = (byte[])rectPic.Clone();
            // The mask is 20 wide and 10 high at 10,4, so columns 10 to 29 and rows 4 to 13. Mode
            // 1 masks to the rectangle and mode 2 to its ellipse. A kept pixel still has alpha 200
            // in byte 3.
            NoteAPI.API_RectRoiInWnd(rectPic, rectPic.Length, W, H, 10, 4, 20, 10, 1);
            NoteAPI.API_RectRoiInWnd(ellPic, ellPic.Length, W, H, 10, 4, 20, 10, 2);
            Func<byte[], int, int, bool> kept = (b, x, y) => b[(y * W + x) * 4 + 3] == 200;

            Assert.True(kept(rectPic, 10, 4) && kept(rectPic, 29, 13) && kept(rectPic, 20, 9));
            Assert.False(kept(rectPic, 9, 4) || kept(rectPic, 30, 13) || kept(rectPic, 20, 3) || kept(rectPic, 20, 14));
            Assert.True(kept(ellPic, 20, 9) && kept(ellPic, 10, 9) && kept(ellPic, 20, 4));
            // The ellipse centred at 20,9 touches its box at 10,9 and 20,4 but leaves out the box
            // corners.
            Assert.False(kept(ellPic, 10, 4) || kept(ellPic, 29, 13) || kept(ellPic, 9, 9));
        }

        [Fact]
        public void ScalingKeepsCornersAndTheWhiteFieldCentresThePicture()
        {
            byte[] src = new byte[4 * 3 * 4];
            byte[][] corners = { new byte[] { 1, 2, 3, 255 }, new byte[] { 4, 5, 6, 255 }, new byte[] { 7, 8, 9, 255 }, new byte[] { 10, 11, 12, 255 } };
            int[] srcAt = { 0, 3, 8, 11 };
            // Corner pixels of the 4 by 3 source sit at indices 0, 3, 8 and 11.
            for (int i = 0; i < 4; i++) Array.Copy(corners[i], 0, src, srcAt[i] * 4, 4);

            foreach (var size in new[] { (7, 5), (2, 2) })
            {
                byte[] dst = new byte[size.Item1 * size.Item2 * 4];
                // Scaling both up to 7 by 5 and down to 2 by 2 must keep each corner pixel exact.
                NoteAPI.API_PaintZoomPic(src, 4, 3, dst, size.Item1, size.Item2);
                int[] dstAt = { 0, size.Item1 - 1, (size.Item2 - 1) * size.Item1, size.Item1 * size.Item2 - 1 };
                for (int i = 0; i < 4; i++) Assert.Equal(corners[i], dst[(dstAt[i] * 4)..(dstAt[i] * 4 + 4)]);
            }

            byte[] field = new byte[8 * 3 * 4];
            // The 4-wide picture is centred in an 8-wide white field, offset (8-4)/2 = 2. Source
            // column 0 lands at x 2, column 3 at x 5, and x 0 and x 6 stay white.
            NoteAPI.API_PaintSmallPicWhite(src, 4, 3, field, 8, 3);
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, field[0..4]);
            Assert.Equal(corners[0], field[(2 * 4)..(2 * 4 + 4)]);
            Assert.Equal(corners[3], field[((2 * 8 + 5) * 4)..((2 * 8 + 5) * 4 + 4)]);
            Assert.Equal(new byte[] { 255, 255, 255, 255 }, field[((2 * 8 + 6) * 4)..((2 * 8 + 6) * 4 + 4)]);
        }

        [Fact]
        public void FileTimesTakenInOrderCompareInOrder()
        {
            string a = NoteAPI.Getfiletime();
            Thread.Sleep(20);
            string b = NoteAPI.Getfiletime();
            // Getfiletime strings taken 20 ms apart must compare lower to higher.
            Assert.True(string.Compare(a, b) < 0);
        }
    }
}
