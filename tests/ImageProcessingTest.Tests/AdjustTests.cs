/*
 * Each test opens a generated image on the test form, chooses one 图像调整 entry and checks every
 * result byte against a formula of the source. Open, Px and Each do the driving, the reading and
 * the per-byte checks. Map is only meaningful for images opened with the default V. Lab reproduces
 * Lab statistics, so a colour-transfer result can be compared with its reference.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ImageProcessingTest.Tests
{
    public class AdjustTests
    {
        /// <summary>
        /// Channels ramp along x and y, offset by 85 and wrapping at 256: x = 10, y = 3, c = 1
        /// gives 40 + 15 + 85 = 140.
        /// </summary>
        private static int V(int x, int y, int c) => (x * 4 + y * 5 + c * 85) % 256;

        // Opens a 64x48 image (V by default) at the 图像调整 entry, the form left open
        private static FrmTest Open(string Name, int Channels = 3, Func<int, int, int, int> Value = null)
        {
            FrmTest Form = FormDriver.Start();
            FormDriver.Click(Form, "CmdOpen", FormDriver.Write(FormDriver.Make(64, 48, Channels, Value ?? V)));
            // The result is read right after this assignment, so choosing the entry must be what
            // produces it.
            FormDriver.Find<ComboBox>(Form, "CmbName").SelectedItem = Name;
            return Form;
        }

        private static byte[,,] Px(FrmTest Form, string Field = "DstBmp") => FormDriver.Pixels(FormDriver.Shown(Form, Field));

        // Asserts Ok(x, y, c, value) for every byte of the result
        private static void Each(FrmTest Form, Func<int, int, int, int, bool> Ok)
        {
            byte[,,] P = Px(Form);
            int W = P.GetLength(1), C = P.GetLength(2);
            for (int i = 0; i < P.Length; i++)
            {
                // Undoes row-major order: with W = 64 and C = 3, i = 200 gives c = 2, x = 66 % 64
                // = 2 and y = 1.
                int x = i / C % W, y = i / C / W, c = i % C;
                Assert.True(Ok(x, y, c, P[y, x, c]), $"{x},{y},{c}: {P[y, x, c]}");
            }
        }

        // Asserts each result byte is Expected(V's byte) within Tolerance
        private static void Map(FrmTest Form, Func<int, double> Expected, double Tolerance = 1) => Each(Form, (x, y, c, v) => Math.Abs(v - Expected(V(x, y, c))) <= Tolerance);

        [Fact]
        public void LevelsMapsInputThroughGammaToOutput()
        {
            using (FrmTest Form = Open("色阶"))
            {
                Map(Form, s => s, 0);
                FormDriver.Set(Form, "CmbParaOne", 50, "CmbParaTwo", 199, "CmbParaThree", 198, "CmbParaFour", 20, "CmbParaFive", 220);
                // Input 50..200, a square-root curve and output 20..220. For example, s = 125
                // gives 20 + 200 * √0.5 ≈ 161.4, and any s under 50 gives 20.
                Map(Form, s => 20 + 200 * Math.Sqrt(Math.Min(1, Math.Max(0, (s - 50) / 150.0))));
            }
        }

        [Fact]
        public void BrightnessShiftsContrastScales()
        {
            using (FrmTest Form = Open("亮度对比度"))
            {
                Map(Form, s => s, 0);
                // Contrast 150 doubles the distance from 127.5 and clips, so s = 100 gives 72.5;
                // contrast 50 halves that distance around the same 127.5.
                FormDriver.Set(Form, "CmbParaTwo", 150);
                Map(Form, s => Math.Min(255, Math.Max(0, 2 * s - 127.5)));
                FormDriver.Set(Form, "CmbParaTwo", 50);
                Map(Form, s => 63.75 + s / 2.0);
                FormDriver.Set(Form, "CmbParaTwo", 100, "CmbParaOne", 150);
                Map(Form, s => Math.Min(255, s + 63.75));
            }
        }

        [Fact]
        public void DesaturateGivesMidOfMaxAndMinKeepingAlpha()
        {
            // B <= G <= R, G far from mid, mean and luminance
            using (FrmTest Form = Open("去色", 4, (x, y, c) => new[] { x, x + y / 2 + 10, x + 2 * y + 60, 255 - x }[c]))
            {
                // The result is compared with the source as the form holds it, so rounding in
                // storing 32-bit pixels isn't counted against the result.
                byte[,,] S = Px(Form, "SrcBmp");
                // With B ≤ G ≤ R, the expected grey is (B + R) / 2: at x = 10, y = 20 that is (10
                // + 110) / 2 = 60. Alpha must be copied exactly.
                Each(Form, (x, y, c, v) => c == 3 ? v == S[y, x, 3] : Math.Abs(v - (S[y, x, 0] + S[y, x, 2]) / 2.0) <= 2);
            }
        }

        [Fact]
        public void DesaturateLeavesAnUnlistedFormatAsItIs()
        {
            Bitmap Image = new Bitmap(64, 48, PixelFormat.Format32bppRgb);
            using (Graphics g = Graphics.FromImage(Image))
            {
                g.Clear(Color.Orange);
            }
            using (FrmTest Form = FormDriver.Start())
            {
                FormDriver.Click(Form, "CmdOpen", FormDriver.Write(Image));
                // Before is the result of the start entry, so the check is that choosing 去色
                // changes nothing on this format.
                byte[,,] Before = Px(Form);
                FormDriver.Find<ComboBox>(Form, "CmbName").SelectedItem = "去色";
                Assert.Equal(Before, Px(Form));
            }
        }

        [Fact]
        public void EqualizeSpreadsASkewedHistogram()
        {
            // Most pixels sit low (51 at column 32, about 200 at column 63), so equalising must
            // reach 255 and lift the mean near the middle.
            using (FrmTest Form = Open("色调均化", 3, (x, y, c) => x * x / 20 + y / 8))
            {
                Assert.Equal(255, Px(Form).Cast<byte>().Max());
                Assert.InRange(Px(Form).Cast<byte>().Average(v => v), 115, 140);
            }
        }

        [Fact]
        public void InvertGreyGives255MinusValue()
        {
            using (FrmTest Form = Open("反色", 1))
            {
                Map(Form, s => 255 - s, 0);
            }
        }

        [Fact]
        public void PosterizeKeepsFourLevels()
        {
            using (FrmTest Form = Open("色调分离"))
            {
                Assert.Equal(new byte[] { 0, 85, 170, 255 }, Px(Form).Cast<byte>().Distinct().OrderBy(v => v));
                Map(Form, s => s, 64);
            }
        }

        [Fact]
        public void ThresholdCutsLuminanceAt128()
        {
            // Luminance 150 (mean 85), 74 (mean 135), 127, 128
            int[] Q = { 0xFF00, 0x9600FF, 0x7F7F7F, 0x808080 };
            // >> binds tighter than &, so this takes byte c of Q[x / 16]: x = 20, c = 2 gives 0x96
            // = 150.
            using (FrmTest Form = Open("阈值", 3, (x, y, c) => Q[x / 16] >> 8 * c & 255))
            {
                // Blocks 0 and 3 (luminance 150 and 128) turn white, so the cut is on luminance
                // rather than the channel mean, and 128 itself passes.
                Each(Form, (x, y, c, v) => v == (x / 16 % 3 == 0 ? 255 : 0));
            }
        }

        [Fact]
        public void GammaOneKeepsTwoSquaresZeroDoesNotCrash()
        {
            using (FrmTest Form = Open("Gamma校正"))
            {
                Map(Form, s => s, 0);
                FormDriver.Set(Form, "CmbParaOne", 80);
                // Setting 80 should square the normalised value: s = 128 gives 255 * (128 / 255)²
                // ≈ 64.3.
                Map(Form, s => 255 * Math.Pow(s / 255.0, 2));
                FormDriver.Set(Form, "CmbParaOne", 0);
                // V is 0 at the origin, so both outcomes at gamma 0 are checked.
                Map(Form, s => s > 0 ? 255 : 0, 0);
            }
        }

        // Means, then variances, of L, a, b (OpenCV's float Lab) over a 3-channel image
        private static double[] Lab(byte[,,] P)
        {
            Func<double, double> F = t => t > 0.008856 ? Math.Pow(t, 1 / 3.0) : 7.787 * t + 16 / 116.0;
            double[] M = new double[6];
            byte[] B = P.Cast<byte>().ToArray();
            for (int i = 0; i < B.Length; i++)
            {
                // Linearises the three bytes of byte i's pixel with the sRGB curve. The pixel
                // starts at i - i % 3, and its bytes are in B, G, R order.
                double[] C = Enumerable.Range(i - i % 3, 3).Select(k => B[k] > 10 ? Math.Pow((B[k] / 255.0 + 0.055) / 1.055, 2.4) : B[k] / 3294.6).ToArray();
                // X and Z are scaled by the D65 white. i % 3 picks L, a or b, so each pixel is
                // converted once per component.
                double X = F((0.1804 * C[0] + 0.3576 * C[1] + 0.4125 * C[2]) / 0.9505), Y = F(0.0722 * C[0] + 0.7152 * C[1] + 0.2127 * C[2]), L = new[] { 116 * Y - 16, 500 * (X - Y), 200 * (Y - F((0.9502 * C[0] + 0.1192 * C[1] + 0.0193 * C[2]) / 1.0888)) }[i % 3];
                // With P.Length / 3 pixels, this line sums the mean and the next line sums the
                // mean square.
                M[i % 3] += L * 3 / P.Length;
                M[i % 3 + 3] += L * L * 3 / P.Length;
            }
            for (int c = 3; c < 6; c++)
            {
                M[c] -= M[c - 3] * M[c - 3];
            }
            return M;
        }

        // 颜色转移 from a reference varying along y (32-bit: only 20x30 opaque) onto an image varying along x
        [Theory]
        [InlineData(3)]
        [InlineData(4)]
        public void ColorTransferTakesReferenceStatistics(int Channels)
        {
            // At 32 bits, columns 20 and on are transparent white, and they must not count in the
            // transfer.
            Func<int, int, int, int> R = (x, y, c) => c == 3 ? (x < 20 ? 255 : 0) : x > 19 && Channels == 4 ? 255 : new[] { 150 - 2 * y, 40 + 3 * y, 200 - y }[c];
            using (FrmTest Form = Open("自动色阶", 3, (x, y, c) => 90 + c * 20 + x / 4))
            {
                FormDriver.Click(Form, "button1", FormDriver.Write(FormDriver.Make(40, 30, Channels, R)));
                byte[,,] P = Px(Form);
                // T comes from a 3-channel copy of only the opaque columns.
                double[] S = Lab(P), T = Lab(FormDriver.Pixels(FormDriver.Make(Channels == 3 ? 40 : 20, 30, 3, R)));
                for (int c = 0; c < 3; c++)
                {
                    Assert.True(Math.Abs(S[c] - T[c]) < 1.5 && Math.Abs(S[c + 3] - T[c + 3]) < T[c + 3] / 5 + 0.5);
                }
                // The target only changes along x, so every row of the result must equal row 0.
                Each(Form, (x, y, c, v) => v == P[0, x, c]);
            }
        }
    }
}
