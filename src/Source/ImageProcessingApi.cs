/*
 * Declares the managed entry points into a native image-processing library and one kernel
 * memory-copy routine, so C# code can call them through platform invoke. Nearly every filter takes
 * a raw source buffer, a destination buffer and the image's Width, Height and Stride, and writes
 * its result into the destination. A smaller group works on TMatrix structures instead: the caller
 * creates a matrix, passes it by reference to an operation such as padding or convolution, and
 * then frees it. Callers must compile with unsafe code enabled and keep every pointed-to buffer
 * fixed in memory for the length of each call.
 */
#region Using directives

using System;
using System.Runtime.InteropServices;

#endregion

namespace ImageProcessingTest
{
    /// <summary>
    /// All imports except CopyMemory bind to ImageProcessing.dll, and the class holds no state, so
    /// the calls are independent and may come in any order the images need. Optional parameter
    /// values such as CutLimit = 0.005 are C# defaults written into each calling site, not values
    /// chosen by the native side. A bool parameter is marshaled by default as a four-byte Win32
    /// BOOL. The float[] arrays given to fft are blittable, so they are pinned and passed by
    /// address, and native writes to yRe and yIm show up in the caller's arrays. Render is the only
    /// function here that takes a device context handle.
    /// </summary>
    static class ImageProcessingApi
    {
        //*** For Test Usage ****///
        [DllImport("Kernel32.dll", EntryPoint = "RtlMoveMemory", SetLastError = true)]
        internal static unsafe extern void CopyMemory(void* Dest, void* src, int Length);

        /// <summary>
        /// The first matrix is passed by reference, so the native side receives the address of the
        /// caller's TMatrix. The out pointer lets native code write a TMatrix* into the caller's
        /// variable. That pointer is raw memory: the garbage collector neither tracks nor frees it,
        /// and the caller must release it itself. Left, Right, Top and Bottom give the padding on
        /// each side, and Edge chooses how the new border is filled. Check the returned IS_RET
        /// before using Dest. If the call fails, the caller's pointer variable should not be
        /// treated as valid.
        /// </summary>
        [DllImport("ImageProcessing.dll", ExactSpelling=true, CharSet=CharSet.Unicode, CallingConvention=CallingConvention.StdCall)] 
        internal static unsafe
        extern IS_RET GetPadImage(ref TMatrix Src, out TMatrix* Dest, int Left, int Right, int Top, int Bottom, EdgeMode Edge);

        /// <summary>
        /// The caller passes the address of its own TMatrix* variable, for example &amp;ptr, and
        /// the native side stores the new matrix's address there. Width, Height, Depth and Channel
        /// describe the matrix to build. Because TMatrix is used behind a pointer, it must be an
        /// unmanaged struct with no reference fields, or this declaration would not compile. Check
        /// the returned IS_RET before dereferencing the pointer, since a failed call may leave the
        /// variable unset.
        /// </summary>
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern IS_RET IS_CreateMatrix(int Width, int Height, int Depth, int Channel, TMatrix** Img);

        /// <summary>
        /// The ref TMatrix* is passed as the address of the caller's pointer variable, the same
        /// form as the TMatrix** in IS_CreateMatrix, so native code can both read the matrix and
        /// write back to that variable. A matrix obtained from IS_CreateMatrix or GetPadImage
        /// should be released through here once no further call will use it. After that, the
        /// caller's pointer must not be dereferenced again.
        /// </summary>
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern IS_RET IS_FreeMatrix(ref TMatrix* Img);

        /// <summary>
        /// Src, Conv and Dest are all passed by reference to caller-owned structs, so Dest must
        /// already describe a usable matrix before the call; nothing is returned through a pointer.
        /// Edge controls how pixels beyond the source border are treated during convolution. The
        /// IS_RET result reports whether the native operation succeeded.
        /// </summary>
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern IS_RET Conv2(ref TMatrix Src, ref TMatrix Conv, ref TMatrix Dest, EdgeMode Edge);

        /// <summary>
        /// This takes the same parameters as Conv2 but returns void, so a caller gets no status
        /// back and cannot tell from the return value whether Dest was filled. Dest must be
        /// prepared by the caller beforehand, in the same way as for Conv2.
        /// </summary>
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern void FFTConv2(ref TMatrix Src, ref TMatrix Conv, ref TMatrix Dest, EdgeMode Edge);


        ////**** For User Usage ****///
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern IS_RET GammaCorrection1(ref TMatrix Src, ref TMatrix Dest, double Gamma);

        //    #2.  Auto Level
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoLevel(byte* Src, byte* Dest, int Width, int Height, int Stride, double CutLimit = 0.005, bool Enhanced = true);

        //    #3.  Auto Contrast
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoContrast(byte* Src, byte* Dest, int Width, int Height, int Stride, double CutLimit = 0.005, bool Enhanced = true);

        //    #4.  Auto Color
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoColor(byte* Src, byte* Dest, int Width, int Height, int Stride, double CutLimit = 0.005, bool Enhanced = true);

        //    #5.  Adjust Brightness And Contrast
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AdjustBrightnessAndContrast(byte* Src, byte* Dest, int Width, int Height, int Stride, int Brightness = 0, int Contrast = 0);

        //    #6.  Line Transform
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Level(byte* Src, byte* Dest, int Width, int Height, int Stride, int InputLeft, double Gamma, int InputRight, int OutputLeft, int OutputRight);

        //    #7.  Desaturate
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern void Desaturate(ref TMatrix Src, ref TMatrix Dest);

        //    #8   Hist Equablize
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HistEqualize(byte* Src, byte* Dest, int Width, int Height, int Stride);

        //    #9.  Invert
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern IS_RET Invert(ref TMatrix Src, ref TMatrix Dest);

        //    #10. Posterize
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Posterize(byte* Src, byte* Dest, int Width, int Height, int Stride, byte Level = 2);

        //    #11. Threshold
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Threshold(byte* Src, byte* Dest, int Width, int Height, int Stride, int Value = 127);

        //    #12. GammaCorrection
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void GammaCorrection(byte* Src, byte* Dest, int Width, int Height, int Stride, double Gamma = 0.9);

        //    @#.  BoxBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void BoxBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior);

        //    @#.  LinearBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void LinearBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior);

        //    @#.  GuassBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void GuassBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, double Radius);

        //    @#.  MedianBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MedianBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius = 3, int Percent = 50);

        //    @#.  SurfaceBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void SurfaceBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius = 5, int Threshold = 16);

        //    @#.  MotionBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MotionBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Length, float Angle, int EdgeBehavior = 1);

        //    @#.  SharpenByHistgram
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void SharpenByHistgram(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  UnsharpMask
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void UnsharpMask(byte* Src, byte* Dest, int Width, int Height, int Stride, double Radius, int Amount, int Threshold);

        //    @#.  LEE Contrast Enhancement
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void LeeContrastEnhancement(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int Amount, int MinX = 0, int MaxX = 255);

        //    @#.  LSDContrastEnhancement
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void LSDContrastEnhancement(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int Amount, int MaxCG);

        //    @#.  AdaptiveGammaCorrection
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AdaptiveGammaCorrection(byte* Src, byte* Dest, int Width, int Height, int Stride, double Gamma, bool UseHSV);

        //    @#.  DetailEnhanceByEdgePreseveingFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void DetailEnhanceByEdgePreseveingFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int Amount);

        //    @#.  HazeRemovalBasedOnBoxBlur
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HazeRemovalBasedOnBoxBlur(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, double Omega);

        //    @#.  HazeRemovalBasedOnDarkChannelPrior
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HazeRemovalBasedOnDarkChannelPrior(byte* Src, byte* Dest, int Width, int Height, int Stride, double SubSample);

        //    @#.  HazeRemovalBasedonContrastEnhancement
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HazeRemovalBasedonContrastEnhancement(byte* Src, byte* Dest, int Width, int Height, int Stride, double SubSample);

        //    @#.  MSRCRGIMP
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MSRCRGIMP(byte* Src, byte* Dest, int Width, int Height, int Stride, double MaxScale, int ScaleAmount, double Dynamic);

        //    @#.  MSRHSV
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MSRHSV(byte* Src, byte* Dest, int Width, int Height, int Stride, double MaxScale, int ScaleAmount, double Dynamic);

        //    @#.  AdaptEqualize
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AdaptEqualize(byte* Src, byte* Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, bool SeparateChannel);

        //    @#.  AdaptAutoContrast
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AdaptAutoContrast(byte* Src, byte* Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, double Contrast);

        //    @#.  AdaptAutoLevel
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AdaptAutoLevel(byte* Src, byte* Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, double Contrast);

        //    @#.  DermabrasionFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void DermabrasionFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int RetouchMethod, int WhiteningMethod, int RetouchLevel, int WhiteningLevel);

        //    @#.  HdrBasedOnGuiderFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HdrBasedOnGuiderFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  HdrBasedOnExposureBlending
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HdrBasedOnExposureBlending(byte* SrcNormal, byte* SrcOverExposed, byte* SrcUnderExposed, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  AutoWhiteBalanceUseStandardGrayWorldModel
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoWhiteBalanceUseStandardGrayWorldModel(byte* Src, byte* Dest, int Width, int Height, int Stride);

        //    @#.  AutoWhiteBalanceUseDynamicThreshold
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoWhiteBalanceUseDynamicThreshold(byte* Src, byte* Dest, int Width, int Height, int Stride, int BlockSize, bool GlobalCbCr, bool UseMsq);

        //    @#.  AutoWhiteBalanceUseReflectorTheory
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void AutoWhiteBalanceUseReflectorTheory(byte* Src, byte* Dest, int Width, int Height, int Stride, int Ratio);

        //    @#.  BiExponentialEPF
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void BiExponentialEPF(byte* Src, byte* Dest, int Width, int Height, int Stride, double SpatialContraDecay, double PhotometricStandardDeviation);

        //    @#.  BilateralFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void BilateralFilter(byte* Src, byte* Joint, byte* Dest, int Width, int Height, int Stride, int DownSampleRate, double SigmaS, double SigmaR, bool UseGaussianBlur);

        //    @#.  GuidedFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void GuidedFilter(byte* Src, byte* Guide, byte* Dest, int Width, int Height, int Stride, int Radius, double eps = 0.01);

        //    @#.  LeeAdditvieNoiseFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void LeeAdditvieNoiseFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int SpaceError);

        //    @#.  RecursiveDomainTransformFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void RecursiveDomainTransformFilter(byte* Src, byte* Joint, byte* Dest, int Width, int Height, int Stride, double SigmaS, double SigmaR, int Iteration);

        //    @#.  ReduceNoise
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void ReduceNoise(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius = 5, int Strength = 50);

        //    @#.  SpeckleReducingAnisotropicDiffusion
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void SpeckleReducingAnisotropicDiffusion(byte* Src, byte* Dest, int Width, int Height, int Stride, int Iteration = 50, double Lamda = 0.5);

        //    @#.  Wiener2
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Wiener2(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int Noise, int EdgeBehavior);

        //    @#.  Exposal
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Exposal(byte* Src, byte* Dest, int Width, int Height, int Stride);

        //    @#.  FindEdges
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void FindEdges(byte* Src, byte* Dest, int Width, int Height, int Stride);

        //    @#.  SoftGlow
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void SoftGlow(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int Brightness, int Contrast);

        //    @#.  Fragment
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void Fragment(byte* Src, byte* Dest, int Width, int Height, int Stride, int Fragments, int Distance, double Angle);

        //    @#.  HighPass
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void HighPass(byte* Src, byte* Dest, int Width, int Height, int Stride, double Radius);

        //    @#.  Max
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MaxValue(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  Min
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void MinValue(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  RangeFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void RangeFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius);

        //    @#.  StdFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void StdFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior = 1);

        //    #.  EntropyFilter
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void EntropyFilter(byte* Src, byte* Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior = 1);

        //    @#.  GetMotionArray
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void GetMotionArray(int Length, double Angle, ref int Width, ref int Height, ref float** psf);

        //    @#.  FFT
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static extern void fft(int n, float[] xRe, float[] xIm,
            float[] yRe, float[] yIm);

        //    @#.  FFT 2D
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void FFT2D(int RowSamples, int ColSamples,
            float* RealInAndOut, float* ImagInAndOut, bool InverseTransform = false);

        //    @#.  ShowFFT
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void ShowFFT(byte* Src, byte* Dest, int Width, int Height, int Stride, bool FillImag = false, bool InverseTransform = false);

        //    @#.  ShowDCT
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void ShowDCT(byte* Src, byte* Dest, int Width, int Height, int Stride, bool InverseTransform = false);

        //    @#.  ShowWALSH
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void ShowWALSH(byte* Src, byte* Dest, int Width, int Height, int Stride);

        //    @#.  High Quality Render
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern int Render(byte* Src, int Width, int Height, IntPtr DestDC, int DestX, int DestY, int DestWidth, 
            int DestHeight, int SrcX, int SrcY, int SrcWidth, int SrcHeight, bool HighQuality);

        //    @#.  ColorTransfer
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void ColorTransfer(byte* SrcImg, byte* DstImg, byte* SyntheticImg,
                         int WidthS, int HeightS, int StrideS, int WidthD, int HeightD, int StrideD);

        //    @#.  GetExpandImage1
        [DllImport("ImageProcessing.dll", ExactSpelling = true, CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        internal static unsafe extern void GetExpandImage1(byte* Src, byte* Dest, int Width, int Height, int Stride, int Left, int Right, int Top, int Bottom, int Edge);
    }
}
