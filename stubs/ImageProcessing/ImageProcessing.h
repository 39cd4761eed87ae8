// A stand-in for the closed ImageProcessing.dll, which its maker does not ship: libImageProcessing.so,
// built on OpenCV, exports under the same names the functions that ImageProcessingApi.cs calls.
#pragma once
#include <opencv2/core.hpp>
#include <opencv2/imgproc.hpp>

#define IS_API extern "C" __attribute__((visibility("default")))

enum IS_RET
{
    IS_RET_OK,
    IS_RET_ERR_OUTOFMEMORY,
    IS_RET_ERR_STACKOVERFLOW,
    IS_RET_ERR_NULLREFERENCE
};

// Same layout as the C# struct TMatrix
struct TMatrix
{
    int Width;
    int Height;
    int WidthStep;
    int Depth;
    int Channel;
    unsigned char *Data;
};

// Runs Work on the colour part of the image (CV_8UC1 grey or CV_8UC3 BGR) and writes its result,
// of the same size and channels, to Dest; a fourth (alpha) channel is copied through.
template <typename F>
void Process(const unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Channel, F Work)
{
    cv::Mat S(Height, Width, CV_8UC(Channel), (void *)Src, Stride), D(Height, Width, CV_8UC(Channel), Dest, Stride);
    cv::Mat Colour = S, Result;
    if (Channel == 4)
        cv::cvtColor(S, Colour, cv::COLOR_BGRA2BGR);
    Work(Colour, Result);
    if (Result.depth() != CV_8U)
        Result.convertTo(Result, CV_8U);
    if (Channel != 4)
    {
        Result.copyTo(D);
        return;
    }
    const cv::Mat In[] = {Result, S};
    const int FromTo[] = {0, 0, 1, 1, 2, 2, 6, 3};
    cv::mixChannels(In, 2, &D, 1, FromTo, 4);
}

template <typename F>
void Process(const unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, F Work)
{
    Process(Src, Dest, Width, Height, Stride, Stride / Width, Work);
}

// EdgeBehavior as the form passes it: 0 repeats the edge pixels, 1 mirrors them
inline int Border(int EdgeBehavior)
{
    return EdgeBehavior == 0 ? cv::BORDER_REPLICATE : cv::BORDER_REFLECT;
}

// The value below which CutLimit of the histogram's count lies, and the one above which it lies
template <typename T>
void Limits(const T *Hist, double CutLimit, int &Low, int &High)
{
    double Total = 0, Sum = 0;
    for (int V = 0; V < 256; V++)
        Total += Hist[V];
    for (Low = 0; Low < 255 && (Sum += Hist[Low]) <= CutLimit * Total; Low++)
        ;
    Sum = 0;
    for (High = 255; High > 0 && (Sum += Hist[High]) <= CutLimit * Total; High--)
        ;
}
