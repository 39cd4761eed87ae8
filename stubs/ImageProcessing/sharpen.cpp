// 图像锐化 (sharpen) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"

IS_API void UnsharpMask(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double Radius, int Amount, int Threshold)
{
    // Gaussian of sigma Radius to 3 sigma, as in GuassBlur
    cv::Mat Kernel = cv::getGaussianKernel(2 * cvCeil(3 * Radius) + 1, Radius, CV_32F);
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                cv::Mat Blur, Diff;
                cv::sepFilter2D(In, Blur, CV_32F, Kernel, Kernel);
                In.convertTo(Out, CV_32F);
                Diff = Out - Blur;
                // Out = Src + Amount% (Src - Blur) where |Src - Blur| > Threshold, Src elsewhere
                cv::scaleAdd(Diff.setTo(0, cv::abs(Diff) <= Threshold), Amount / 100.0, Out, Out);
            });
}

IS_API void SharpenByHistgram(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius)
{
    // Each value goes to whichever of its window's minimum and maximum lies nearer (the maximum on a tie)
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                cv::Mat Window = cv::getStructuringElement(cv::MORPH_RECT, cv::Size(2 * Radius + 1, 2 * Radius + 1)), Min, Max;
                cv::erode(In, Min, Window);
                cv::dilate(In, Max, Window);
                Out = Max.clone();
                Min.copyTo(Out, In - Min < Max - In);
            });
}
