/*
 * Runs the 去噪专项 entries on a 60 | 190 step with fixed uniform noise and checks that the noise
 * falls while the step stays in place. Rms measures the error against the clean step, away from
 * the edge and the border. Column gives the mean of one column. AssertDenoised combines the two
 * with a bound chosen per filter. Some tests add a case of their own: alpha kept, a window over
 * the whole image, an edge kept, or a stable step.
 */
using System;
using System.Drawing;
using System.Linq;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class DenoiseTests
    {
        private const string Type = "去噪专项";
        /// <summary>
        /// A fixed seed gives the same noise on every run.
        /// </summary>
        private static readonly Random Rng = new Random(1);
        /// <summary>
        /// Holds one value per byte of a 64x48 4-channel image. Next's upper bound is exclusive, so
        /// the values run -25..25, with standard deviation √(2600 / 12) ≈ 14.7.
        /// </summary>
        private static readonly int[] Noise = Enumerable.Range(0, 64 * 48 * 4).Select(i => Rng.Next(-25, 26)).ToArray();

        private static int Clean(int x)
        {
            return x < 32 ? 60 : 190;
        }

        // The 60 | 190 step (or flat 128) with uniform noise of +-25; alpha 100 + 2x
        private static Bitmap Noisy(int Channels, bool Step = true)
        {
            // Alpha carries no noise, so it can be checked exactly.
            return FormDriver.Make(64, 48, Channels, (x, y, c) => c == 3 ? 100 + 2 * x : (Step ? Clean(x) : 128) + Noise[(y * 64 + x) * 4 + c]);
        }

        private static byte[,,] Run(Bitmap Image, string Name, params object[] Settings)
        {
            return FormDriver.Pixels(FormDriver.Run(Image, Type, Name, Settings));
        }

        // Root mean square distance to the clean step away from the edge and the border
        private static double Rms(byte[,,] P)
        {
            // Alpha, if present, is left out.
            int Channels = Math.Min(3, P.GetLength(2));
            // Rows 4..43, and columns 4..59 except 27..37: 45 columns in all.
            var Errors = from y in Enumerable.Range(4, 40) from x in Enumerable.Range(4, 56) where Math.Abs(x - 32) > 5 from c in Enumerable.Range(0, Channels) select Math.Pow(P[y, x, c] - Clean(x), 2);
            return Math.Sqrt(Errors.Average());
        }

        private static double Column(byte[,,] P, int x)
        {
            return Enumerable.Range(0, 48).SelectMany(y => Enumerable.Range(0, Math.Min(3, P.GetLength(2))).Select(c => (double)P[y, x, c])).Average();
        }

        // Noise of rms ~14.7 brought below MaxRms while the step stays within one pixel
        private static void AssertDenoised(byte[,,] P, double MaxRms)
        {
            Assert.InRange(Rms(P), 0, MaxRms);
            // Column 31 must keep a low mean and column 32 a high one, so the step hasn't moved.
            Assert.InRange(Column(P, 31), 50, 85);
            Assert.InRange(Column(P, 32), 165, 200);
        }

        [Fact]
        public void BiExponentialSmoothsKeepingTheEdgeAndAlpha()
        {
            byte[,,] Result = Run(Noisy(4), "基于双指数滤波器的去噪");
            AssertDenoised(Result, 3);
            Assert.All(Enumerable.Range(0, 64), x => Assert.Equal(100 + 2 * x, Result[10, x, 3]));
        }

        [Fact]
        public void BilateralSmoothsKeepingTheEdge()
        {
            AssertDenoised(Run(Noisy(3), "基于双边滤波的去噪"), 6);
        }

        [Fact]
        public void GuidedSmoothsAndWithARadiusOverTheImageIsOneLinearMap()
        {
            AssertDenoised(Run(Noisy(3), "基于导向滤波的去噪"), 9);
            // With radius setting 254, the window covers the whole 64x48 grey image, so the output
            // should be one linear map of the input.
            byte[,,] Source = FormDriver.Pixels(Noisy(1)), Result = Run(Noisy(1), "基于导向滤波的去噪", "CmbParaOne", 254);
            var Pairs = Source.Cast<byte>().Zip(Result.Cast<byte>(), (s, r) => new { s, r }).ToList();
            var Low = Pairs.OrderBy(p => p.s).First();
            var High = Pairs.OrderBy(p => p.s).Last();
            // The slope comes from the darkest and brightest source bytes, and every pair must lie
            // within 2 of that line.
            double Slope = (High.r - Low.r) / (double)(High.s - Low.s);
            Assert.InRange(Slope, 0.5, 1);
            Assert.All(Pairs, p => Assert.InRange(p.r - Low.r - Slope * (p.s - Low.s), -2, 2));
        }

        [Fact]
        public void DomainTransformSmoothsKeepingTheEdge()
        {
            AssertDenoised(Run(Noisy(1), "基于Domain transform的去噪"), 5);
        }

        [Fact]
        public void LeeAveragesEdgesBelowTheNoiseAndKeepsThoseAbove()
        {
            Bitmap Step = FormDriver.Make(64, 48, 3, (x, y, c) => Clean(x));
            byte[,,] Mean = Run(Step, "基于Lee算法的去噪");
            // noise std 110: the 23 x 23 window mean, e.g. (11 * 60 + 12 * 190) / 23 = 128 at x = 32
            Assert.Equal(new[] { 60, 94, 128, 173 }, new[] { 5, 26, 32, 40 }.Select(x => (int)Mean[20, x, 1]));
            // CmbParaTwo 0 keeps the step within two levels of its clean values.
            byte[,,] Kept = Run(Step, "基于Lee算法的去噪", "CmbParaTwo", 0);
            Assert.InRange(Kept[20, 31, 1], 60, 62);
            Assert.InRange(Kept[20, 32, 1], 188, 190);
        }

        [Fact]
        public void SradSmoothsKeepingTheEdgeAndStaysStableAtTheLargestStep()
        {
            AssertDenoised(Run(Noisy(3), "基于SRAD的去噪"), 10);
            // a ramp with noise of +-3 at step 1.4 is smoothed, without the checkerboard an unstable step grows
            byte[,,] Ramp = Run(FormDriver.Make(64, 48, 1, (x, y, c) => 40 + 2 * x + y + Noise[y * 64 + x] / 8), "基于SRAD的去噪", "CmbParaTwo", 11);
            // The ramp's second difference along x is 0. Its mean stays under 2 only if the noise
            // is smoothed and no checkerboard grows.
            Assert.InRange((from y in Enumerable.Range(0, 48) from x in Enumerable.Range(1, 62) select Math.Abs(Ramp[y, x - 1, 0] - 2 * Ramp[y, x, 0] + Ramp[y, x + 1, 0])).Average(), 0, 2);
        }

        [Fact]
        public void WienerEstimatesTheNoiseAndSmoothsKeepingTheEdge()
        {
            AssertDenoised(Run(Noisy(3), "基于维纳的自适应滤波"), 8);
        }

        [Fact]
        public void HistogramFilterMovesTowardsTheMedianByStrength()
        {
            // Root mean square distance from 128 over all bytes.
            Func<byte[,,], double> Spread = P => Math.Sqrt(P.Cast<byte>().Average(v => (v - 128.0) * (v - 128.0)));
            double Before = Spread(FormDriver.Pixels(Noisy(3, false)));
            // strength 51: about half the deviation from the window median (~128) is left
            Assert.InRange(Spread(Run(Noisy(3, false), "基于直方图的滤波")) / Before, 0.4, 0.62);
            // radius 630, over the widest window medianBlur takes, at strength 100: the median everywhere
            Assert.InRange(Spread(Run(Noisy(3, false), "基于直方图的滤波", "CmbParaOne", 125, "CmbParaTwo", 99)), 0, 4);
        }
    }
}
