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
            Assert.InRange(Mean(P, 0, 35, 64, 30, 48) - Mean(P, 2, 35, 64, 30, 48), -6, 6);
        }

        [Fact]
        public void ReflectorScalesTheBrightestFivePercentToWhite()
        {
            int[] Patch = { 150, 200, 240 };
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => x < 8 && y < 40 ? Patch[c] : new[] { 40, 60, 80 }[c] + (x + y) % 20);
            byte[,,] S = FormDriver.Pixels(Image), P = Run(Image, "基于完美反射的自动白平衡");
            for (int c = 0; c < 3; c++)
            {
                Assert.Equal(255, P[10, 3, c]);
                Assert.InRange(P[30, 40, c], S[30, 40, c] * 255.0 / Patch[c] - 1, S[30, 40, c] * 255.0 / Patch[c] + 1);
            }
        }

        [Fact]
        public void LeeDoublesTheDifferenceFromTheLocalMean()
        {
            // Columns 140, 100, ...: a 21-wide window centred on 140 has mean (11 * 140 + 10 * 100) / 21 = 120.95
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => x % 2 == 0 ? 140 : 100), "Lee对比度增强");
            Assert.InRange(P[20, 30, 1], 158, 160);
            Assert.InRange(P[20, 31, 1], 80, 82);
        }

        [Fact]
        public void LsdGainIsTwiceGlobalOverLocalStdAtMostFour()
        {
            // Global std 28.5: the left ±5 checker gets the cap 4, the right ±40 one 2 * 28.5 / 40
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => 120 + (x < 32 ? 5 : 40) * Checker(x, y)), "基于均方差对比度增强");
            Assert.InRange(P[20, 12, 0], 139, 141);
            Assert.InRange(P[20, 50, 0], 175, 179);
            Assert.InRange(P[20, 51, 0], 61, 65);
        }

        [Fact]
        public void AdaptiveGammaFollowsTheCdfPerChannelOrOnV()
        {
            // Levels 0..63 evenly (G 0..31, R 0..15): T(l) = 255 (l / 255)^(1 - cdf(l)), the top level to 255
            Bitmap Image = FormDriver.Make(64, 48, 3, (x, y, c) => x >> c);
            byte[,,] Each = Run(Image, "自适应伽马校正"), OnV = Run(Image, "自适应伽马校正", "ChkParaOne", true);
            Assert.InRange(Each[5, 32, 0], 92, 94);
            Assert.InRange(Each[5, 16, 0], 32, 34);
            Assert.Equal(new byte[] { 255, 255, 255 }, Enumerable.Range(0, 3).Select(c => Each[5, 63, c]));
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
                Assert.InRange(Math.Abs(P[20, x, 1] - 60), 9, 13);
            }
            for (int x = 28; x < 36; x++)
            {
                Assert.InRange(P[20, x, 1], 30, 225);
            }
        }

        [Fact]
        public void HdrLiftsTheShadowsAndKeepsTheirDetail()
        {
            byte[,,] P = Run(FormDriver.Make(64, 48, 3, (x, y, c) => (x < 32 ? 20 : 200) * (10 + Checker(x, y)) / 10), "基于导向滤波的HDR");
            Assert.InRange(Mean(P, 1, 2, 22), 50, 80);
            Assert.InRange(Mean(P, 1, 44, 62), 190, 215);
            Assert.InRange(P[20, 10, 1] / (double)P[20, 11, 1], 1.12, 1.3);
        }

        [Fact]
        public void LargestRadiusOnASmallImage()
        {
            Bitmap Image = FormDriver.Make(40, 30, 3, (x, y, c) => 120 + 20 * Checker(x, y));
            byte[,,] Lee = Run(Image, "Lee对比度增强", "CmbParaOne", 254);
            Assert.InRange(Lee[15, 21, 0], 158, 162);
            Assert.InRange(Lee[15, 20, 0], 78, 82);
            foreach (string Name in new[] { "基于均方差对比度增强", "基于EPF的细节增强", "基于导向滤波的HDR" })
            {
                byte[,,] P = Run(Image, Name, "CmbParaOne", 254);
                Assert.True(P[0, 0, 0] >= 135 && P[0, 1, 0] <= 105 && P[29, 39, 2] >= 135, Name);
            }
        }
    }
}
