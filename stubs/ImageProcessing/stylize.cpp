// 风格化 (stylize) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"

// Photoshop solarize: values above 127 inverted, the others kept
IS_API void Exposal(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Table(1, 256, CV_8U);
        for (int V = 0; V < 256; V++)
            Table.at<unsigned char>(V) = V > 127 ? 255 - V : V;
        cv::LUT(In, Table, Out);
    });
}

// 255 - Sobel gradient magnitude per channel (scaled so a full 0 to 255 step gives 255): dark edges on white
IS_API void FindEdges(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Dx, Dy, Magnitude;
        cv::Sobel(In, Dx, CV_32F, 1, 0, 3, 0.25, 0, cv::BORDER_REPLICATE);
        cv::Sobel(In, Dy, CV_32F, 0, 1, 3, 0.25, 0, cv::BORDER_REPLICATE);
        cv::magnitude(Dx, Dy, Magnitude);
        Magnitude.convertTo(Out, CV_8U, -1, 255);
    });
}
