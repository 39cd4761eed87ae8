// 像素化 (pixelate) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <cmath>

// Mean of Fragments copies, each shifted by Distance pixels, at angles evenly spread from Angle
// (degrees, counter-clockwise on screen); the edge pixels repeat beyond the image
IS_API void Fragment(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Fragments, int Distance, double Angle)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Padded, Sum = cv::Mat::zeros(In.size(), CV_32SC(In.channels()));
        cv::copyMakeBorder(In, Padded, Distance, Distance, Distance, Distance, cv::BORDER_REPLICATE);
        for (int I = 0; I < Fragments; I++)
        {
            double Theta = (Angle + 360.0 * I / Fragments) * CV_PI / 180;
            int Dx = cvRound(Distance * std::cos(Theta)), Dy = cvRound(-Distance * std::sin(Theta));
            cv::add(Sum, Padded(cv::Rect(Distance - Dx, Distance - Dy, In.cols, In.rows)), Sum, cv::noArray(), CV_32S);
        }
        Sum.convertTo(Out, CV_8U, 1.0 / Fragments);
    });
}
