using System;
using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class FilterTests
    {
        private static byte[,,] Run(Bitmap Image, string Type, string Name, params object[] Settings)
        {
            return FormDriver.Pixels(FormDriver.Run(Image, Type, Name, Settings));
        }

        // Asserts Ok(x, y, c, value) for every byte of the image
        private static void Each(byte[,,] P, Func<int, int, int, int, bool> Ok)
        {
            int W = P.GetLength(1), C = P.GetLength(2);
            for (int i = 0; i < P.Length; i++)
            {
                // i walks the bytes in the array's own [y, x, c] order; with W = 64 and C = 3, i =
                // 200 gives c = 2, x = 66 % 64 = 2, y = 1.
                int x = i / C % W, y = i / C / W, c = i % C;
                Assert.True(Ok(x, y, c, P[y, x, c]), $"{x},{y},{c}: {P[y, x, c]}");
            }
        }

        // 64x48, Left for x < 32 and Right beyond
        private static Bitmap Halves(int Channels, int Left, int Right)
        {
            return FormDriver.Make(64, 48, Channels, (x, y, c) => x < 32 ? Left : Right);
        }

        [Fact]
        public void ExposalInvertsValuesAbove127AndKeepsAlpha()
        {
            using (FrmTest Form = FormDriver.Start())
            {
                FormDriver.Click(Form, "CmdOpen", FormDriver.Write(FormDriver.Make(64, 48, 4, (x, y, c) => c == 3 ? 255 - x * 2 : (x * 4 + y * 5 + c * 85) % 256)));
                // No entry name is picked, so the result checked is whatever is shown right after
                // the type is chosen.
                FormDriver.Find<ComboBox>(Form, "CmbType").SelectedItem = "风格化";
                byte[,,] S = FormDriver.Pixels(FormDriver.Shown(Form, "SrcBmp"));
                // Alpha at x = 1 is 255 - 1 * 2 = 253, which shows the loaded source kept its
                // alpha channel.
                Assert.Equal(253, S[0, 1, 3]);
                // 32-bit pixels come back through GDI+'s premultiplied store: colours within 1
                Each(FormDriver.Pixels(FormDriver.Shown(Form)), (x, y, c, v) => c == 3 ? v == S[y, x, 3] : Math.Abs(v - (S[y, x, c] <= 127 ? S[y, x, c] : 255 - S[y, x, c])) <= 1);
            }
        }

        [Fact]
        public void FindEdgesDrawsDarkEdgesOnWhite()
        {
            byte[,,] P = Run(Halves(1, 0, 200), "风格化", "查找边缘");
            // Only the two columns at the step from 0 to 200 may be dark.
            Each(P, (x, y, c, v) => x == 31 || x == 32 ? v <= 60 : v == 255);
        }

        [Fact]
        public void SoftGlowScreensABlurredCopyOverTheImage()
        {
            byte[,,] P = Run(Halves(3, 40, 200), "艺术", "柔光");
            // far from the edge the glow is the image itself: 255 - (255 - 40)² / 255 = 74
            Each(P, (x, y, c, v) => v >= (x < 32 ? 40 : 200) && (x > 2 || Math.Abs(v - 74) <= 2));
            // At x = 30 the blur reaches the 200 half, so the glow there is brighter than at x =
            // 2.
            Assert.True(P[20, 30, 0] > P[20, 2, 0] + 20);
        }

        [Fact]
        public void FragmentAveragesSixCopiesShiftedByDistance()
        {
            // shifts of 101 pixels at 0, 60, ..., 300 degrees: two copies in place, two from each of the
            // top and bottom rows (repeated beyond the image), as the image only changes with y
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => y * 5), "像素化", "碎片");
            // Top row 0, bottom row 47 * 5 = 235; at y = 10 this is (100 + 470) / 6 = 95.
            Each(P, (x, y, c, v) => Math.Abs(v - (2 * y * 5 + 2 * 235) / 6.0) <= 1);
        }

        [Fact]
        public void HighPassKeepsTheDifferenceFromTheBlurAroundMiddleGrey()
        {
            byte[,,] P = Run(Halves(3, 60, 180), "其他滤镜", "高反差保留");
            // Within three pixels of the left or right border the image is flat, so it must stay
            // at 128.
            Each(P, (x, y, c, v) => x > 2 && x < 61 || Math.Abs(v - 128) <= 1);
            Assert.InRange(P[24, 31, 1], 50, 90);
            // The two sides of the step differ from the blur by equal amounts of opposite sign, so
            // they sum to about 256.
            Assert.InRange(P[24, 31, 1] + P[24, 32, 1], 254, 258);
        }

        // Background 50, one pixel of 200 at (20, 20) and one of 0 at (45, 30)
        private static Bitmap Dots()
        {
            return FormDriver.Make(64, 48, 3, (x, y, c) => x == 20 && y == 20 ? 200 : x == 45 && y == 30 ? 0 : 50);
        }

        private static bool InSquare(int x, int y, int Cx, int Cy)
        {
            return Math.Abs(x - Cx) <= 10 && Math.Abs(y - Cy) <= 10;
        }

        [Fact]
        public void MaximumMinimumAndRangeTakeThe21By21Window()
        {
            // Radius 10 gives the 21x21 window; the dots are 25 apart in x, so their squares never
            // overlap.
            Each(Run(Dots(), "其他滤镜", "最大值"), (x, y, c, v) => v == (InSquare(x, y, 20, 20) ? 200 : 50));
            Each(Run(Dots(), "其他滤镜", "最小值"), (x, y, c, v) => v == (InSquare(x, y, 45, 30) ? 0 : 50));
            // Range is max minus min: 200 - 50 = 150 near the bright dot, 50 - 0 = 50 near the
            // dark one.
            Each(Run(Dots(), "其他滤镜", "局部范围"), (x, y, c, v) => v == (InSquare(x, y, 20, 20) ? 150 : InSquare(x, y, 45, 30) ? 50 : 0));
        }

        [Fact]
        public void RadiusLargerThanTheImageTakesTheWholeImage()
        {
            // A window wider than the 64x48 image covers it all, so the range is 200 - 0
            // everywhere.
            Each(Run(Dots(), "其他滤镜", "局部范围", "CmbParaOne", 125), (x, y, c, v) => v == 200);
            Each(Run(Dots(), "其他滤镜", "局部熵", "CmbParaOne", 125), (x, y, c, v) => v <= 8);
        }

        // Left half a checkerboard of 0 and 100, right half flat 80
        private static Bitmap Checks()
        {
            return FormDriver.Make(64, 48, 3, (x, y, c) => x >= 32 ? 80 : (x + y) % 2 * 100);
        }

        [Fact]
        public void StdFilterGivesTheWindowStandardDeviation()
        {
            byte[,,] P = Run(Checks(), "其他滤镜", "局部均方差");
            // Equal counts of 0 and 100 give a deviation of 50; x = 60 sees only the flat 80.
            Assert.Equal(50, P[24, 5, 0]);
            Assert.Equal(0, P[24, 60, 2]);
        }

        [Fact]
        public void EntropyFilterScalesBitsOfTheWindowHistogram()
        {
            byte[,,] P = Run(Checks(), "其他滤镜", "局部熵");
            // two equal values: 1 bit = 255 / 8
            Assert.Equal(32, P[24, 5, 0]);
            Assert.Equal(0, P[24, 60, 2]);
            // sixteen values in each 4x4 tile: close to 4 bits
            P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (x % 4 + y % 4 * 4) * 16), "其他滤镜", "局部熵");
            // 16 equal values are 4 bits, 4 * 255 / 8 = 127.5.
            Assert.InRange(P[24, 30, 1], 120, 128);
        }
    }
}
