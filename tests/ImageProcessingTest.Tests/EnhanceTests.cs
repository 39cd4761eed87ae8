/*
 * Runs 图像增强 entries on generated images whose expected result can be worked out by hand, then
 * checks sample bytes or statistics. Mean and Stat give means, and Stat also a standard deviation,
 * over rectangles of [y, x, channel] bytes. Checker, Scene and Lit build the test patterns.
 * Expected values such as the contrast gains and the adaptive gamma curve are traced next to their
 * asserts.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class EnhanceTests
    {
        private static byte[,,] Run(Bitmap Image, string Name, params object[] Settings)
        {
            return FormDriver.Pixels(FormDriver.Run(Image, "图像增强", Name, Settings));
        }

        private static double Mean(byte[,,] P, int c, int x0, int x1, int y0 = 0, int y1 = 48)
        {
            // Averages channel c over rows y0..y1-1 and columns x0..x1-1.
            return Enumerable.Range(y0, y1 - y0).SelectMany(y => Enumerable.Range(x0, x1 - x0).Select(x => (double)P[y, x, c])).Average();
        }

        // (x + y) even: +1, odd: -1
        private static int Checker(int x, int y)
        {
            return (x + y) % 2 == 0 ? 1 : -1;
        }

        [Fact]
        public void GrayWorldEqualisesTheChannelMeansAndKeepsAlpha()
        {
            byte[,,] P = Run(FormDriver.Make(64, 48, 4, (x, y, c) => new[] { 40 + x, 80 + y, 150 + (x + y) / 2, 100 + x * 2 }[c]), "基于灰色世界的自动白平衡");
            // The three channel means must end within 1.5 of each other, while alpha is copied
            // exactly.
            Assert.InRange(Mean(P, 0, 0, 64) - Mean(P, 2, 0, 64), -1.5, 1.5);
            Assert.InRange(Mean(P, 1, 0, 64) - Mean(P, 2, 0, 64), -1.5, 1.5);
            Assert.True(Enumerable.Range(0, 64).All(x => P[7, x, 3] == 100 + x * 2));
        }

        [Fact]
        public void WhiteBalanceLeavesAGreyImageAsItIs()
        {
            Bitmap Grey = FormDriver.Make(64, 48, 1, (x, y, c) => x * 3 + y);
            Assert.Equal(FormDriver.Pixels(Grey), Run(Grey, "基于灰色世界的自动白平衡"));
            Assert.Equal(FormDriver.Pixels(Grey), Run(Grey, "基于动态阈值的自动白平衡"));
        }

        [Fact]
        public void DynamicThresholdMakesTheBluishWhitePatchAndSceneNeutral()
        {
            // Grey texture and a white patch, seen through a B 1.0, G 0.9, R 0.7 cast
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (x >= 8 && x < 28 && y >= 8 && y < 24 ? 235 : 60 + (x * 7 + y * 13) % 120) * new[] { 10, 9, 7 }[c] / 10), "基于动态阈值的自动白平衡");
            Assert.InRange(Mean(P, 0, 8, 28, 8, 24) - Mean(P, 2, 8, 28, 8, 24), -6, 6);
            Assert.InRange(Mean(P, 1, 8, 28, 8, 24) - Mean(P, 2, 8, 28, 8, 24), -6, 6);
            // Away from the patch, in rows 30 and on and columns 35 and on, the scene must turn
            // neutral too.
            Assert.InRange(Mean(P, 0, 35, 64, 30, 48) - Mean(P, 2, 35, 64, 30, 48), -6, 6);
        }

        [Fact]
        public void ReflectorScalesTheBrightestFivePercentToWhite()
        {
            int[] Patch = { 150, 200, 240 };
            // The patch covers 320 of 3072 pixels and is the brightest part; the background is B
            // 40..59, G 60..79 and R 80..99.
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => x < 8 && y < 40 ? Patch[c] : new[] { 40, 60, 80 }[c] + (x + y) % 20);
            byte[,,] S = FormDriver.Pixels(Image), P = Run(Image, "基于完美反射的自动白平衡");
            for (int c = 0; c < 3; c++)
            {
                Assert.Equal(255, P[10, 3, c]);
                // Each channel is scaled by 255 / Patch[c]: a background B of 50 at (40, 30)
                // becomes 85.
                Assert.InRange(P[30, 40, c], S[30, 40, c] * 255.0 / Patch[c] - 1, S[30, 40, c] * 255.0 / Patch[c] + 1);
            }
        }

        [Fact]
        public void LeeDoublesTheDifferenceFromTheLocalMean()
        {
            // Columns 140, 100, ...: a 21-wide window centred on 140 has mean (11 * 140 + 10 * 100) / 21 = 120.95
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => x % 2 == 0 ? 140 : 100), "Lee对比度增强");
            // Column 30 (140) gives 140 + (140 - 120.95) ≈ 159.05. Column 31 (100) has a window
            // mean of 119.05, so it gives 100 - 19.05 ≈ 80.95.
            Assert.InRange(P[20, 30, 1], 158, 160);
            Assert.InRange(P[20, 31, 1], 80, 82);
        }

        [Fact]
        public void LsdGainIsTwiceGlobalOverLocalStdAtMostFour()
        {
            // Global std 28.5: the left ±5 checker gets the cap 4, the right ±40 one 2 * 28.5 / 40
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => 120 + (x < 32 ? 5 : 40) * Checker(x, y)), "基于均方差对比度增强");
            // Here x + y is even, so 125 with gain 4 gives 120 + 20 = 140.
            Assert.InRange(P[20, 12, 0], 139, 141);
            // 160 and 80 with gain 1.425 give 120 ± 57, about 177 and 63.
            Assert.InRange(P[20, 50, 0], 175, 179);
            Assert.InRange(P[20, 51, 0], 61, 65);
        }

        [Fact]
        public void AdaptiveGammaFollowsTheCdfPerChannelOrOnV()
        {
            // Levels 0..63 evenly (G 0..31, R 0..15): T(l) = 255 (l / 255)^(1 - cdf(l)), the top level to 255
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => x >> c);
            // At x = 32, cdf = 33 / 64, so 255 * (32 / 255)^0.484 ≈ 93.3. At x = 16, cdf = 17 / 64
            // gives ≈ 33.4.
            byte[,,] Each = Run(Image, "自适应伽马校正"), OnV = Run(Image, "自适应伽马校正", "ChkParaOne", true);
            Assert.InRange(Each[5, 32, 0], 92, 94);
            Assert.InRange(Each[5, 16, 0], 32, 34);
            Assert.Equal(new byte[] { 255, 255, 255 }, Enumerable.Range(0, 3).Select(c => Each[5, 63, c]));
            // On V, the curve is applied to the maximum, which is blue here, and the other
            // channels keep their ratio to it. At x = 63, G 31 becomes 31 * 255 / 63 ≈ 125.5 and R
            // 15 becomes ≈ 60.7.
            Assert.InRange(OnV[5, 32, 0], 92, 94);
            Assert.InRange(OnV[5, 63, 1], 123, 127);
            Assert.InRange(OnV[5, 63, 2], 59, 63);
        }

        [Fact]
        public void EpfDoublesTheDetailWithoutAHaloAtTheEdge()
        {
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (x < 32 ? 60 : 190) + 6 * Checker(x, y)), "基于EPF的细节增强");
            for (int x = 10; x < 20; x++)
            {
                // The ±6 checker comes out at about ±12 around 60.
                Assert.InRange(Math.Abs(P[20, x, 1] - 60), 9, 13);
            }
            for (int x = 28; x < 36; x++)
            {
                // The bounds leave room for doubled detail but not for a halo beside the step.
                Assert.InRange(P[20, x, 1], 30, 225);
            }
        }

        [Fact]
        public void HdrLiftsTheShadowsAndKeepsTheirDetail()
        {
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (x < 32 ? 20 : 200) * (10 + Checker(x, y)) / 10), "基于导向滤波的HDR");
            Assert.InRange(Mean(P, 1, 2, 22), 50, 80);
            Assert.InRange(Mean(P, 1, 44, 62), 190, 215);
            // The source ratio 22 / 18 ≈ 1.22 must roughly survive, so the lifted shadows keep
            // their detail.
            Assert.InRange(P[20, 10, 1] / (double)P[20, 11, 1], 1.12, 1.3);
        }

        [Fact]
        public void LargestRadiusOnASmallImage()
        {
            // Radius setting 254 is far wider than the 40x30 image.
            Bitmap Image = FormDriver.Make(40, 30, 3, (x, y, c) => 120 + 20 * Checker(x, y));
            byte[,,] Lee = Run(Image, "Lee对比度增强", "CmbParaOne", 254);
            // The window mean is 120, so 140 doubles to 160 and 100 doubles to 80.
            Assert.InRange(Lee[15, 21, 0], 158, 162);
            Assert.InRange(Lee[15, 20, 0], 78, 82);
            foreach (string Name in new[] { "基于均方差对比度增强", "基于EPF的细节增强", "基于导向滤波的HDR" })
            {
                byte[,,] P = Run(Image, Name, "CmbParaOne", 254);
                // At (x, y) = (0, 0) and (39, 29) the squares are bright, and at (1, 0) dark, so
                // the contrast must survive into the corners.
                Assert.True(P[0, 0, 0] >= 135 && P[0, 1, 0] <= 105 && P[29, 39, 2] >= 135, Name);
            }
        }

        // Mean and standard deviation of F(y, x) over columns x0..x1-1 of rows y0..y1-1
        private static double[] Stat(Func<int, int, double> F, int x0, int x1, int y0 = 0, int y1 = 48)
        {
            double[] V = Enumerable.Range(y0, y1 - y0).SelectMany(y => Enumerable.Range(x0, x1 - x0).Select(x => F(y, x))).ToArray();
            double M = V.Average();
            return new[] { M, Math.Sqrt(V.Average(v => (v - M) * (v - M))) };
        }

        // Colour blocks, each with one dark channel, under a sky (rows 0..7)
        private static int Scene(int x, int y, int c)
        {
            // Blocks are 16x16 and numbered 0..11 along the rows.
            int b = x / 16 + 4 * (y / 16);
            // For example, block 5 has a dark R (5 % 3 = 2), with B 110 and G 60.
            return y < 8 ? 230 : c == b % 3 ? 15 : 60 + 50 * ((b * 5 + c * 7) % 4);
        }

        // A checker, B:G:R as 6:8:10, under light rising tenfold from left to right
        private static Bitmap Lit(int Channels)
        {
            // Integer division steps the light from 1 to 10. At x = 63 a 220 cell in R gives 220;
            // at x = 0 it gives only 22.
            return FormDriver.Make(64, 48, Channels, (x, y, c) => (100 + 120 * ((x / 4 + y / 4) % 2)) * (6 + 2 * c) * (1 + 9 * x / 63) / 100);
        }

        [Theory]
        [InlineData("基于方框模糊的图像去雾")]
        [InlineData("基于暗通道的图像去雾")]
        [InlineData("基于对比度保留的图像去雾")]
        public void DehazingBringsTheSceneBack(string Name)
        {
            // seen half through haze of 230, the scene is 68.6 away on average
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (Scene(x, y, c) + 230) / 2), Name);
            // Below the sky, the mean channel-averaged distance from the scene must drop under 23.
            Assert.True(Stat((y, x) => Enumerable.Range(0, 3).Average(c => Math.Abs(P[y, x, c] - Scene(x, y, c))), 0, 64, 8)[0] < 23);
        }

        [Theory]
        [InlineData("基于Retinex的图像增强", 3)]
        [InlineData("基于Retinex的图像增强", 1)]
        [InlineData("基于HSV空间的Retinex", 3)]
        public void RetinexEvensTheContrastOfShadowAndLight(string Name, int Channels)
        {
            // Std of channel 0 in the darkest 16 columns, divided by that in the brightest 16.
            Func<byte[,,], double> Ratio = P => Stat((y, x) => P[y, x, 0], 0, 16)[1] / Stat((y, x) => P[y, x, 0], 48, 64)[1];
            Assert.True(Ratio(Run(Lit(Channels), Name)) > 2.5 * Ratio(FormDriver.Pixels(Lit(Channels))));
        }

        [Fact]
        public void HsvRetinexKeepsHueAndSaturation()
        {
            byte[,,] S = FormDriver.Pixels(Lit(3)), P = Run(Lit(3), "基于HSV空间的Retinex");
            for (int y = 0; y < 48; y++)
            {
                for (int x = 0; x < 64; x++)
                {
                    for (int c = 0; c < 2 && P[y, x, 2] > 40; c++)
                    {
                        // R is the largest channel, so V = R, and B / R and G / R fix hue and
                        // saturation. Dark pixels, with R ≤ 40, are skipped.
                        Assert.InRange(P[y, x, c] / (double)P[y, x, 2] - S[y, x, c] / (double)S[y, x, 2], -0.03, 0.03);
                    }
                }
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ClaheRaisesContrastOnLuminanceOrEachChannel(bool Separate)
        {
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => (int)new[] { 100 + 30 * Math.Sin(x / 9.0), 120 + 25 * Math.Cos(y / 6.0), 90 + 20 * Math.Sin((x + y) / 11.0) }[c]);
            byte[,,] S = FormDriver.Pixels(Image), P = Run(Image, "自适应直方图均衡化", "ChkParaOne", Separate);
            // Red minus BT.601 luma, used as a chroma measure.
            Func<byte[,,], int, int, double> Cr = (Q, y, x) => Q[y, x, 2] - 0.114 * Q[y, x, 0] - 0.587 * Q[y, x, 1] - 0.299 * Q[y, x, 2];
            Assert.True(Stat((y, x) => P[y, x, 1], 0, 64)[1] > 1.4 * Stat((y, x) => S[y, x, 1], 0, 64)[1]);
            double Shift = Stat((y, x) => Math.Abs(Cr(P, y, x) - Cr(S, y, x)), 0, 64)[0];
            // Equalising on luminance barely moves chroma, while equalising each channel apart
            // moves it by more than 8.
            Assert.True(Separate ? Shift > 8 : Shift < 2);
        }

        [Fact]
        public void AdaptiveLevelsStretchEachTileAndChannelWhileContrastKeepsTheirOrder()
        {
            // 8-pixel ramps, steeper in G and R, on a level rising downwards
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => 40 * (c + 1) + x % 8 * 3 * (c + 1) + y);
            byte[,,] L = Run(Image, "自适应色阶"), C = Run(Image, "自适应对比度");
            Func<byte[,,], int, int, int> Span = (P, y, c) => Enumerable.Range(0, 64).Max(x => P[y, x, c]) - Enumerable.Range(0, 64).Min(x => P[y, x, c]);
            foreach (int y in new[] { 4, 44 })
            {
                // In a top row and a bottom row, 自适应色阶 must widen blue from a span of 21, and
                // 自适应对比度 must widen red from a span of 63.
                Assert.True(Span(L, y, 0) >= 180 && Span(C, y, 2) >= 100);
            }
            // Levels stretch each channel alone, so blue and red means meet; contrast keeps red
            // far above blue.
            Assert.InRange(Stat((y, x) => L[y, x, 0] - L[y, x, 2], 0, 64)[0], -5, 5);
            Assert.True(Stat((y, x) => C[y, x, 2] - C[y, x, 0], 0, 64)[0] > 150);
        }

        [Theory]
        [InlineData(0)]
        [InlineData(1)]
        [InlineData(2)]
        [InlineData(3)]
        [InlineData(4)]
        public void SkinSmoothingRemovesNoiseAndKeepsTheEdge(int Method)
        {
            // a 155-level step with ±12 of noise (std 7.2); whitening off
            Func<int, int, int> Clean = (x, c) => 150 + c * 10 + (x < 32 ? 80 : -75);
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => Clean(x, c) + (x * 37 + y * 91 + c * 17) % 25 - 12);
            byte[,,] P = Run(Image, "人像磨皮和美白", "CmbParaOne", Method, "CmbParaFive", 0);
            // In columns 4..23, the green residual must have a std under 2.
            Assert.True(Stat((y, x) => P[y, x, 1] - Clean(x, 1), 4, 24)[1] < 2);
            // Two columns either side of the edge must still differ by more than 120.
            Assert.True(Stat((y, x) => P[y, x, 1], 29, 31)[0] - Stat((y, x) => P[y, x, 1], 33, 35)[0] > 120);
        }

        [Theory]
        [InlineData(0, 3, 169)]
        [InlineData(1, 3, 148)]
        [InlineData(0, 0, 128)]
        public void WhiteningLiftsMidtonesKeepsEndsAndAlpha(int Method, int Level, int Mid)
        {
            // grey 0..255 over each four rows, alpha falling across; smoothing off (level 0)
            byte[,,] P = Run(FormDriver.Make(64, 48, 4, (x, y, c) => c < 3 ? x + 64 * (y % 4) : 255 - x), "人像磨皮和美白", "CmbParaTwo", 0, "CmbParaFour", Method, "CmbParaFive", Level);
            // Row 2, column 0 is grey 128, and level 0 leaves it as it is.
            Assert.InRange(P[2, 0, 1], Mid - 1, Mid + 1);
            // 0 and 255 stay where they are.
            Assert.True(P[0, 0, 0] == 0 && P[3, 63, 2] == 255);
            // Alpha at row 9 is copied exactly.
            Assert.True(Enumerable.Range(0, 64).All(x => P[9, x, 3] == 255 - x));
        }
    }
}
