// 颜色转移 (colour transfer) button of the stand-in ImageProcessing library
// Reinhard et al., "Color Transfer between Images" (2001): in Lab, each channel of the current image is moved and
// scaled so that its mean and standard deviation become those of the reference image.
#include "ImageProcessing.h"
#include <algorithm>
#include <vector>

// The channels of an image whose rows are Stride bytes apart: 1 (8-bit grey), 3 (24-bit) or 4 (32-bit)
static int ChannelsOf(int Width, int Stride)
{
    int Channels = Stride / Width;
    return Channels >= 4 ? 4 : (Channels == 3 ? 3 : 1);
}

// The image as 0..1 float Lab, and a mask of its pixels that are not fully transparent (empty when all count)
static void ToLab(const unsigned char *Data, int Width, int Height, int Stride, int Channels, cv::Mat &Lab, cv::Mat &Mask)
{
    cv::Mat Image(Height, Width, CV_8UC(Channels), (void *)Data, Stride), Colour;
    Mask.release();
    if (Channels == 4)
    {
        cv::Mat Alpha;
        cv::extractChannel(Image, Alpha, 3);
        if (cv::countNonZero(Alpha) > 0)
            Mask = Alpha > 0;
        cv::cvtColor(Image, Colour, cv::COLOR_BGRA2BGR);
    }
    else if (Channels == 1)
        cv::cvtColor(Image, Colour, cv::COLOR_GRAY2BGR);
    else
        Colour = Image;
    Colour.convertTo(Colour, CV_32F, 1.0 / 255);
    cv::cvtColor(Colour, Lab, cv::COLOR_BGR2Lab);
}

IS_API void ColorTransfer(unsigned char *SrcImg /*the reference image opened by the button*/, unsigned char *DstImg /*the current image*/,
                          unsigned char *SyntheticImg /*result, same geometry as DstImg*/, int WidthS, int HeightS, int StrideS,
                          int WidthD, int HeightD, int StrideD)
{
    int ChannelsS = ChannelsOf(WidthS, StrideS), ChannelsD = ChannelsOf(WidthD, StrideD);
    cv::Mat LabS, MaskS, LabD, MaskD;
    ToLab(SrcImg, WidthS, HeightS, StrideS, ChannelsS, LabS, MaskS);
    ToLab(DstImg, WidthD, HeightD, StrideD, ChannelsD, LabD, MaskD);
    cv::Scalar MeanS, StdS, MeanD, StdD;
    cv::meanStdDev(LabS, MeanS, StdS, MaskS);
    cv::meanStdDev(LabD, MeanD, StdD, MaskD);

    // A grey current image stays grey: only its lightness takes the reference's statistics
    int Transferred = ChannelsD == 1 ? 1 : 3;
    std::vector<cv::Mat> Planes;
    cv::split(LabD, Planes);
    for (int C = 0; C < Transferred; C++)
    {
        double Scale = StdD[C] > 1e-6 ? StdS[C] / StdD[C] : 1.0;
        Planes[C].convertTo(Planes[C], CV_32F, Scale, MeanS[C] - MeanD[C] * Scale);
    }
    cv::Mat Lab, Colour;
    cv::merge(Planes, Lab);
    cv::cvtColor(Lab, Colour, cv::COLOR_Lab2BGR);
    if (ChannelsD == 1)
        cv::cvtColor(Colour, Colour, cv::COLOR_BGR2GRAY);
    Colour.convertTo(Colour, CV_8U, 255);

    // Written by Process, which copies the current image's alpha through
    Process(DstImg, SyntheticImg, WidthD, HeightD, StrideD, ChannelsD, [&](const cv::Mat &, cv::Mat &Out) { Out = Colour; });
}
