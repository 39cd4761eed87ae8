// 图像模糊 (blur) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <cmath>

// Slides a (2 Radius + 1)² window, edges repeated, along each row of each channel, keeping its histogram;
// Pick(Hist, Centre) gives the value written for the window's centre pixel Centre.
template <typename F>
static void Slide(const cv::Mat &In, cv::Mat &Out, int Radius, F Pick)
{
    int Channels = In.channels(), Size = 2 * Radius + 1;
    cv::Mat Pad;
    cv::copyMakeBorder(In, Pad, Radius, Radius, Radius, Radius, cv::BORDER_REPLICATE);
    Out.create(In.size(), In.type());
    for (int Y = 0; Y < In.rows; Y++)
    {
        for (int C = 0; C < Channels; C++)
        {
            int Hist[256] = {};
            for (int J = 0; J < Size; J++)
                for (int I = 0; I < Size; I++)
                    Hist[Pad.ptr(Y + J)[I * Channels + C]]++;
            for (int X = 0; X < In.cols; X++)
            {
                if (X > 0)
                {
                    for (int J = 0; J < Size; J++)
                    {
                        const unsigned char *P = Pad.ptr(Y + J);
                        Hist[P[(X - 1) * Channels + C]]--;
                        Hist[P[(X + Size - 1) * Channels + C]]++;
                    }
                }
                Out.ptr(Y)[X * Channels + C] = Pick(Hist, In.ptr(Y)[X * Channels + C]);
            }
        }
    }
}

IS_API void BoxBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            { cv::blur(In, Out, cv::Size(2 * Radius + 1, 2 * Radius + 1), cv::Point(-1, -1), Border(EdgeBehavior)); });
}

IS_API void LinearBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior)
{
    // Separable tent: weight Radius + 1 - |d| at distance d, summing to (Radius + 1)²
    cv::Mat Tent(2 * Radius + 1, 1, CV_32F);
    for (int I = 0; I <= 2 * Radius; I++)
        Tent.at<float>(I) = float(Radius + 1 - std::abs(I - Radius)) / ((Radius + 1) * (Radius + 1));
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            { cv::sepFilter2D(In, Out, -1, Tent, Tent, cv::Point(-1, -1), 0, Border(EdgeBehavior)); });
}

IS_API void GuassBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double Radius)
{
    // Kernel to 3 sigma; as two passes of a float kernel, far quicker than cv::GaussianBlur's 8-bit path at large sigma
    cv::Mat Kernel = cv::getGaussianKernel(2 * cvCeil(3 * Radius) + 1, Radius, CV_32F);
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { cv::sepFilter2D(In, Out, -1, Kernel, Kernel); });
}

IS_API void MedianBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Percent)
{
    // 0-based rank of the Percent-th percentile among the window's values
    int Rank = Percent * ((2 * Radius + 1) * (2 * Radius + 1) - 1) / 100;
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                Slide(In, Out, Radius, [&](const int *Hist, int)
                      {
                          int V = 0;
                          for (int Sum = Hist[0]; Sum <= Rank; Sum += Hist[++V])
                              ;
                          return V;
                      });
            });
}

IS_API void SurfaceBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Threshold)
{
    // A neighbour differing by D from the centre weighs 1 - D / (2.5 Threshold), nothing beyond
    int Cut = (int)std::ceil(2.5 * Threshold);
    float Weight[256];
    for (int D = 0; D < 256; D++)
        Weight[D] = std::max(0.0, 1 - D / (2.5 * Threshold));
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                Slide(In, Out, Radius, [&](const int *Hist, int Centre)
                      {
                          float Sum = 0, Total = 0;
                          for (int V = std::max(0, Centre - Cut); V <= std::min(255, Centre + Cut); V++)
                          {
                              float W = Weight[std::abs(V - Centre)] * Hist[V];
                              Sum += W * V;
                              Total += W;
                          }
                          return cvRound(Sum / Total);
                      });
            });
}

IS_API void MotionBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Length, float Angle, int EdgeBehavior)
{
    // Kernel: Length points spaced a pixel apart on a line through the centre at Angle (anticlockwise, y down),
    // each weighing 1 / Length, spread bilinearly over its four nearest cells
    double Half = (Length - 1) / 2.0, Cos = std::cos(Angle * CV_PI / 180), Sin = std::sin(Angle * CV_PI / 180);
    int R = (int)std::ceil(Half) + 1;
    cv::Mat Kernel = cv::Mat::zeros(2 * R + 1, 2 * R + 1, CV_32F);
    for (int I = 0; I < Length; I++)
    {
        double X = R + (I - Half) * Cos, Y = R - (I - Half) * Sin;
        int X0 = (int)std::floor(X), Y0 = (int)std::floor(Y);
        float FX = float(X - X0), FY = float(Y - Y0);
        Kernel.at<float>(Y0, X0) += (1 - FX) * (1 - FY) / Length;
        Kernel.at<float>(Y0, X0 + 1) += FX * (1 - FY) / Length;
        Kernel.at<float>(Y0 + 1, X0) += (1 - FX) * FY / Length;
        Kernel.at<float>(Y0 + 1, X0 + 1) += FX * FY / Length;
    }
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            { cv::filter2D(In, Out, -1, Kernel, cv::Point(-1, -1), 0, Border(EdgeBehavior)); });
}
