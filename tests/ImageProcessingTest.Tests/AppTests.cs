/*
 * Drives the test form's own behaviour: the placeholder at start, opening a file, saving as PNG
 * and the scrolling preview. It then runs the automatic 图像调整 entries on generated ramps. Mean, Max
 * and OnScreen read a channel's mean, its maximum, or one pixel from the screen. The automatic
 * entries are compared with each other rather than with exact values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class AppTests
    {
        // Blue 50..100, green 100..200, red 0..255 across the width
        private static Bitmap Ramps()
        {
            // x = 63 gives 100, 200 and 255; x = 0 gives 50, 100 and 0.
            return FormDriver.Make(64, 16, 3, (x, y, c) => c == 0 ? 50 + x * 50 / 63 : c == 1 ? 100 + x * 100 / 63 : x * 255 / 63);
        }

        private static double Mean(byte[,,] P, int Channel)
        {
            double Sum = 0;
            foreach (int y in Enumerable.Range(0, P.GetLength(0)))
            {
                foreach (int x in Enumerable.Range(0, P.GetLength(1)))
                {
                    Sum += P[y, x, Channel];
                }
            }
            return Sum / P.GetLength(0) / P.GetLength(1);
        }

        private static int Max(byte[,,] P, int Channel)
        {
            // The flattened index modulo the channel count picks out the channel.
            return P.Cast<byte>().Where((v, i) => i % P.GetLength(2) == Channel).Max();
        }

        // The colour that the screen shows at (X, 20) of the control, a few levels off on a display of fewer colours
        private static Color OnScreen(Control Canvas, int X)
        {
            using (Bitmap Screen = new Bitmap(1, 1))
            {
                using (Graphics g = Graphics.FromImage(Screen))
                {
                    // Converts canvas coordinates to screen ones and copies one pixel.
                    g.CopyFromScreen(Canvas.PointToScreen(new Point(X, 20)), Point.Empty, new Size(1, 1));
                }
                return Screen.GetPixel(0, 0);
            }
        }

        [Fact]
        public void StartShowsThePlaceholderThroughAutoLevel()
        {
            using (FrmTest Form = FormDriver.Start())
            {
                Assert.Equal("自动色阶", FormDriver.Find<ComboBox>(Form, "CmbName").Text);
                Assert.StartsWith("执行时间:  ", FormDriver.Find<Label>(Form, "LblTimeUse").Text);
                // With no image opened, the shown result equals the source.
                Assert.Equal(FormDriver.Pixels(FormDriver.Shown(Form, "SrcBmp")), FormDriver.Pixels(FormDriver.Shown(Form)));
            }
        }

        [Fact]
        public void OpenShowsTheImageAndStretchesEachChannel()
        {
            using (FrmTest Form = FormDriver.Start())
            {
                Bitmap Image = Ramps();
                FormDriver.Click(Form, "CmdOpen", FormDriver.Write(Image));
                Assert.Equal(FormDriver.Pixels(Image), FormDriver.Pixels(FormDriver.Shown(Form, "SrcBmp")));
                byte[,,] Result = FormDriver.Pixels(FormDriver.Shown(Form));
                for (int c = 0; c < 3; c++)
                {
                    // Each channel is stretched on its own: blue, which only spans 50..100 at
                    // input, must also run from at most 3 to at least 252.
                    Assert.True(Result[0, 0, c] <= 3 && Result[0, 63, c] >= 252);
                }
            }
        }

        [Fact]
        public void SaveWritesTheShownResultAsPng()
        {
            using (FrmTest Form = FormDriver.Start())
            {
                FormDriver.Click(Form, "CmdOpen", FormDriver.Write(Ramps()));
                // A fresh temporary name means a run never meets an old file.
                string Path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.Guid.NewGuid() + ".png");
                FormDriver.Click(Form, "CmdSave", Path);
                using (Bitmap Saved = new Bitmap(Path))
                {
                    // A PNG file opens with the bytes 0x89 and 'P'.
                    Assert.Equal(new byte[] { 0x89, (byte)'P' }, File.ReadAllBytes(Path).Take(2));
                    // The saved image is cloned to 24 bits so that its bytes compare directly with
                    // the shown result.
                    Assert.Equal(FormDriver.Pixels(FormDriver.Shown(Form)), FormDriver.Pixels(Saved.Clone(new Rectangle(0, 0, 64, 16), System.Drawing.Imaging.PixelFormat.Format24bppRgb)));
                }
            }
        }

        [Fact]
        public void FullPreviewTogglesScrolling()
        {
            using (FrmTest Form = FormDriver.Start())
            {
                FormDriver.Click(Form, "CmdOpen", FormDriver.Write(FormDriver.Make(900, 700, 3, (x, y, c) => x)));
                Panel Canvas = FormDriver.Find<Panel>(Form, "CanvasDst");
                // Full preview is on after opening, so the canvas doesn't scroll.
                Assert.False(Canvas.AutoScroll);
                FormDriver.Set(Form, "ChkFullPreview", false);
                Assert.True(Canvas.AutoScroll);
                Assert.Equal(new Size(900, 700), Canvas.AutoScrollMinSize);
                // When scrolling is on, the canvas shows the image at full size: screen column 20
                // shows about image column 20. After scrolling 100 to the right, it shows about
                // image column 120.
                Assert.InRange(OnScreen(Canvas, 20).R, 12, 28);
                Canvas.AutoScrollPosition = new Point(100, 0);
                // Lets the canvas repaint before the screen is read.
                Application.DoEvents();
                Assert.InRange(OnScreen(Canvas, 20).R, 112, 128);
                FormDriver.Set(Form, "ChkFullPreview", true);
                Assert.False(Canvas.AutoScroll);
            }
        }

        [Fact]
        public void AutoContrastStretchesAllChannelsTogether()
        {
            byte[,,] Result = FormDriver.Pixels(FormDriver.Run(FormDriver.Make(64, 16, 3, (x, y, c) => (c + 1) * 50 + x * (c + 1) * 40 / 63), "图像调整", "自动对比度"));
            Assert.InRange(Max(Result, 0), 40, 140);
            // One mapping serves all channels: red reaches 255 and the lowest blue goes to 0.
            // Blue's maximum stays well below what stretching blue alone would give.
            Assert.True(Max(Result, 2) >= 250 && Result[0, 0, 0] <= 3);
        }

        [Fact]
        public void AutoColorPullsTheChannelMeansTogether()
        {
            // Red rises evenly, while blue and green (x * x / 16) lie mostly low, so their means
            // differ.
            Bitmap Image = FormDriver.Make(64, 16, 3, (x, y, c) => c == 2 ? x * 4 : x * x / 16);
            byte[,,] Levels = FormDriver.Pixels(FormDriver.Run(Image, "图像调整", "自动色阶"));
            byte[,,] Colours = FormDriver.Pixels(FormDriver.Run(Image, "图像调整", "自动颜色"));
            // Auto colour must close the blue-red mean gap to under half of what auto levels
            // leaves.
            Assert.True(Math.Abs(Mean(Colours, 0) - Mean(Colours, 2)) < Math.Abs(Mean(Levels, 0) - Mean(Levels, 2)) / 2);
        }

        [Fact]
        public void EnhancedAutoLevelBringsTheMeanToMiddleGrey()
        {
            Bitmap Dark = FormDriver.Make(64, 16, 3, (x, y, c) => x * x / 16);
            double Plain = Mean(FormDriver.Pixels(FormDriver.Run(Dark, "图像调整", "自动色阶")), 1);
            // With ChkParaOne set, the green mean must rise from below 100 to about middle grey.
            double Enhanced = Mean(FormDriver.Pixels(FormDriver.Run(Dark, "图像调整", "自动色阶", "ChkParaOne", true)), 1);
            Assert.True(Plain < 100);
            Assert.InRange(Enhanced, 110, 145);
        }
    }
}
