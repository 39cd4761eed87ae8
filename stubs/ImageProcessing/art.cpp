// 艺术 (art) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <cmath>

// A Gaussian-blurred copy (Radius as sigma), its brightness and contrast adjusted (-100..100, 0 = unchanged),
// screen-blended over the image: 255 - (255 - image)(255 - glow) / 255
IS_API void SoftGlow(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Brightness, int Contrast)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Image, Glow;
        In.convertTo(Image, CV_32F);
        cv::GaussianBlur(Image, Glow, cv::Size(), Radius, Radius, cv::BORDER_REPLICATE);
        double Slope = std::tan((45 + 44 * Contrast / 100.0) * CV_PI / 180);
        Glow.convertTo(Glow, CV_8U, Slope, 127.5 * (1 - Slope) + Brightness * 2.55);
        cv::multiply(~In, ~Glow, Out, 1.0 / 255);
        Out = ~Out;
    });
}
