// 其他滤镜 (other) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <algorithm>
#include <cmath>
#include <vector>

// The square (2 Radius + 1)² window
static cv::Mat Window(int Radius)
{
    return cv::getStructuringElement(cv::MORPH_RECT, cv::Size(2 * Radius + 1, 2 * Radius + 1));
}

// Entropy in bits of each pixel's window histogram, 8 bits -> 255; the histogram slides down the first
// column and along each row, so each step adds and removes one row or column of the window
static void Entropy(const cv::Mat &Plane, cv::Mat &Out, int Radius, int EdgeBehavior)
{
    cv::Mat P;
    cv::copyMakeBorder(Plane, P, Radius, Radius, Radius, Radius, Border(EdgeBehavior));
    int Side = 2 * Radius + 1, Count = Side * Side, Start[256] = {}, Hist[256];
    std::vector<double> CLogC(Count + 1, 0.0);
    for (int C = 1; C <= Count; C++)
        CLogC[C] = C * std::log2(C);
    // Sum holds the sum of c log2 c over the histogram's bins, so that entropy = log2 Count - Sum / Count
    double StartSum = 0, Sum;
    auto Change = [&](int *H, double &S, int V, int D)
    {
        S += CLogC[H[V] + D] - CLogC[H[V]];
        H[V] += D;
    };
    for (int Y = 0; Y < Side; Y++)
        for (int X = 0; X < Side; X++)
            Change(Start, StartSum, P.at<unsigned char>(Y, X), 1);
    Out.create(Plane.size(), CV_8U);
    for (int Y = 0; Y < Plane.rows; Y++)
    {
        for (int X = 0; Y > 0 && X < Side; X++)
        {
            Change(Start, StartSum, P.at<unsigned char>(Y - 1, X), -1);
            Change(Start, StartSum, P.at<unsigned char>(Y + Side - 1, X), 1);
        }
        std::copy(Start, Start + 256, Hist);
        Sum = StartSum;
        for (int X = 0; X < Plane.cols; X++)
        {
            for (int K = 0; X > 0 && K < Side; K++)
            {
                Change(Hist, Sum, P.at<unsigned char>(Y + K, X - 1), -1);
                Change(Hist, Sum, P.at<unsigned char>(Y + K, X + Side - 1), 1);
            }
            Out.at<unsigned char>(Y, X) = cv::saturate_cast<unsigned char>((std::log2(Count) - Sum / Count) * 255 / 8);
        }
    }
}

// src - Gaussian(src) + 128, Radius as sigma
IS_API void HighPass(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double Radius)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Image, Blurred;
        In.convertTo(Image, CV_32F);
        cv::GaussianBlur(Image, Blurred, cv::Size(), Radius, Radius, cv::BORDER_REPLICATE);
        cv::addWeighted(Image, 1, Blurred, -1, 128, Out);
    });
}

IS_API void MaxValue(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { cv::dilate(In, Out, Window(Radius)); });
}

IS_API void MinValue(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { cv::erode(In, Out, Window(Radius)); });
}

// Window maximum - window minimum
IS_API void RangeFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { cv::morphologyEx(In, Out, cv::MORPH_GRADIENT, Window(Radius)); });
}

// sqrt(mean(x²) - mean(x)²) over the window
IS_API void StdFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        cv::Mat Image, Mean, MeanSquare;
        cv::Size Box(2 * Radius + 1, 2 * Radius + 1);
        In.convertTo(Image, CV_64F);
        cv::boxFilter(Image, Mean, -1, Box, cv::Point(-1, -1), true, Border(EdgeBehavior));
        cv::boxFilter(Image.mul(Image), MeanSquare, -1, Box, cv::Point(-1, -1), true, Border(EdgeBehavior));
        cv::sqrt(cv::max(MeanSquare - Mean.mul(Mean), 0), Out);
    });
}

IS_API void EntropyFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int EdgeBehavior)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
    {
        std::vector<cv::Mat> Planes;
        cv::split(In, Planes);
        for (cv::Mat &Plane : Planes)
            Entropy(Plane.clone(), Plane, Radius, EdgeBehavior);
        cv::merge(Planes, Out);
    });
}
