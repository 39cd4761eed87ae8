using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class EnhanceMoreTests
    {
        private static byte[,,] Run(Bitmap Image, string Name, params object[] Settings)
        {
            return FormDriver.Pixels(FormDriver.Run(Image, "图像增强", Name, Settings));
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
            int b = x / 16 + 4 * (y / 16);
            return y < 8 ? 230 : c == b % 3 ? 15 : 60 + 50 * ((b * 5 + c * 7) % 4);
        }

        // A checker, B:G:R as 6:8:10, under light rising tenfold from left to right
        private static Bitmap Lit(int Channels)
        {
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
            Assert.True(Stat((y, x) => Enumerable.Range(0, 3).Average(c => Math.Abs(P[y, x, c] - Scene(x, y, c))), 0, 64, 8)[0] < 23);
        }

        [Theory]
        [InlineData("基于Retinex的图像增强", 3)]
        [InlineData("基于Retinex的图像增强", 1)]
        [InlineData("基于HSV空间的Retinex", 3)]
        public void RetinexEvensTheContrastOfShadowAndLight(string Name, int Channels)
        {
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
            Func<byte[,,], int, int, double> Cr = (Q, y, x) => Q[y, x, 2] - 0.114 * Q[y, x, 0] - 0.587 * Q[y, x, 1] - 0.299 * Q[y, x, 2];
            Assert.True(Stat((y, x) => P[y, x, 1], 0, 64)[1] > 1.4 * Stat((y, x) => S[y, x, 1], 0, 64)[1]);
            double Shift = Stat((y, x) => Math.Abs(Cr(P, y, x) - Cr(S, y, x)), 0, 64)[0];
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
                Assert.True(Span(L, y, 0) >= 180 && Span(C, y, 2) >= 100);
            }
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
            Assert.True(Stat((y, x) => P[y, x, 1] - Clean(x, 1), 4, 24)[1] < 2);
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
            Assert.InRange(P[2, 0, 1], Mid - 1, Mid + 1);
            Assert.True(P[0, 0, 0] == 0 && P[3, 63, 2] == 255);
            Assert.True(Enumerable.Range(0, 64).All(x => P[9, x, 3] == 255 - x));
        }
    }
}
