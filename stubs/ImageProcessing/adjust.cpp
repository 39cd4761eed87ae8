// 图像调整 (adjust) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <algorithm>
#include <cmath>
#include <vector>

// Stretches each channel (or all together when Joint) so that CutLimit of its pixels clip at each end;
// Neutral pulls the channel means together, Enhanced also brings them to the middle grey.
static void Stretch(const cv::Mat &Colour, cv::Mat &Result, double CutLimit, bool Enhanced, bool Joint, bool Neutral)
{
    int Channels = Colour.channels();
    double Hist[4][256] = {}, Mean[4] = {}, Target = 0;
    int Low[4], High[4];
    for (int Y = 0; Y < Colour.rows; Y++)
    {
        const unsigned char *P = Colour.ptr(Y);
        for (int X = 0; X < Colour.cols * Channels; X++)
            Hist[Joint ? 3 : X % Channels][P[X]]++;
    }
    for (int C = 0; C < Channels; C++)
    {
        const double *H = Hist[Joint ? 3 : C];
        Limits(H, CutLimit, Low[C], High[C]);
        double Count = 0;
        for (int V = 0; V < 256; V++)
        {
            double S = High[C] > Low[C] ? std::min(1.0, std::max(0.0, (V - Low[C]) / double(High[C] - Low[C]))) : V / 255.0;
            Mean[C] += S * H[V];
            Count += H[V];
        }
        Mean[C] = std::min(0.99, std::max(0.01, Mean[C] / std::max(1.0, Count)));
        Target += Mean[C] / Channels;
    }
    if (Joint)
        Target = Mean[0];
    if (Enhanced)
        Target = 0.5;
    std::vector<cv::Mat> Planes;
    cv::split(Colour, Planes);
    for (int C = 0; C < Channels; C++)
    {
        cv::Mat Table(1, 256, CV_8U);
        double Gamma = (Neutral || Enhanced) ? std::log(Target) / std::log(Mean[C]) : 1.0;
        for (int V = 0; V < 256; V++)
        {
            double S = High[C] > Low[C] ? std::min(1.0, std::max(0.0, (V - Low[C]) / double(High[C] - Low[C]))) : V / 255.0;
            Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>(255 * std::pow(S, Gamma));
        }
        cv::LUT(Planes[C], Table, Planes[C]);
    }
    cv::merge(Planes, Result);
}

IS_API void AutoLevel(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double CutLimit, int Enhanced)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { Stretch(In, Out, CutLimit, Enhanced, false, false); });
}

IS_API void AutoContrast(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double CutLimit, int Enhanced)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { Stretch(In, Out, CutLimit, Enhanced, true, false); });
}

IS_API void AutoColor(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double CutLimit, int Enhanced)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { Stretch(In, Out, CutLimit, Enhanced, false, true); });
}

// Applies one 256-entry table to every colour channel (the alpha, if any, is copied through by Process)
static void ApplyTable(const unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Channel, const cv::Mat &Table)
{
    Process(Src, Dest, Width, Height, Stride, Channel, [&](const cv::Mat &In, cv::Mat &Out) { cv::LUT(In, Table, Out); });
}

// Photoshop levels: [InputLeft, InputRight] is stretched to [0, 1], bent by the midtone Gamma (> 1 brightens,
// as Photoshop's middle slider) and laid on [OutputLeft, OutputRight] (OutputLeft > OutputRight inverts).
IS_API void Level(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int InputLeft, double Gamma, int InputRight, int OutputLeft, int OutputRight)
{
    double Exponent = 1.0 / Gamma;
    cv::Mat Table(1, 256, CV_8U);
    for (int V = 0; V < 256; V++)
    {
        double S;
        if (InputRight > InputLeft)
            S = std::min(1.0, std::max(0.0, (V - InputLeft) / double(InputRight - InputLeft)));
        else // an empty input range: a step at InputLeft
            S = V >= InputLeft ? 1.0 : 0.0;
        Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>(OutputLeft + (OutputRight - OutputLeft) * std::pow(S, Exponent));
    }
    ApplyTable(Src, Dest, Width, Height, Stride, Stride / Width, Table);
}

// Brightness shifts every value by Brightness% of 127.5 (+100 takes middle grey to white); Contrast then scales
// the distance from middle grey by (100 + Contrast) / 100 below 0 (-100: all grey) and by 100 / (100 - Contrast)
// above 0 (+100: a threshold at middle grey). 0, 0 is the identity.
IS_API void AdjustBrightnessAndContrast(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Brightness, int Contrast)
{
    double Factor = Contrast <= 0 ? (100 + Contrast) / 100.0 : (Contrast >= 100 ? 1e6 : 100.0 / (100 - Contrast));
    cv::Mat Table(1, 256, CV_8U);
    for (int V = 0; V < 256; V++)
    {
        double B = std::min(255.0, std::max(0.0, V + Brightness * 1.275));
        Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>(127.5 + (B - 127.5) * Factor);
    }
    ApplyTable(Src, Dest, Width, Height, Stride, Stride / Width, Table);
}

// Photoshop desaturate: grey = (max + min) / 2 of B, G, R, written to all three
IS_API int Desaturate(TMatrix *Src, TMatrix *Dest)
{
    if (!Src->Data || !Dest->Data)
        return IS_RET_ERR_NULLREFERENCE;
    Process(Src->Data, Dest->Data, Src->Width, Src->Height, Src->WidthStep, Src->Channel, [&](const cv::Mat &In, cv::Mat &Out) {
        Out.create(In.size(), In.type());
        int Channels = In.channels();
        for (int Y = 0; Y < In.rows; Y++)
        {
            const unsigned char *P = In.ptr(Y);
            unsigned char *Q = Out.ptr(Y);
            for (int X = 0; X < In.cols; X++, P += Channels, Q += Channels)
            {
                int Max = P[0], Min = P[0];
                for (int C = 1; C < Channels; C++)
                {
                    Max = std::max(Max, int(P[C]));
                    Min = std::min(Min, int(P[C]));
                }
                for (int C = 0; C < Channels; C++)
                    Q[C] = (unsigned char)((Max + Min) / 2);
            }
        }
    });
    return IS_RET_OK;
}

// Histogram equalisation of each channel on its own
IS_API void HistEqualize(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        std::vector<cv::Mat> Planes;
        cv::split(In, Planes);
        for (cv::Mat &Plane : Planes)
            cv::equalizeHist(Plane, Plane);
        cv::merge(Planes, Out);
    });
}

// 255 - v on each colour channel
IS_API int Invert(TMatrix *Src, TMatrix *Dest)
{
    if (!Src->Data || !Dest->Data)
        return IS_RET_ERR_NULLREFERENCE;
    Process(Src->Data, Dest->Data, Src->Width, Src->Height, Src->WidthStep, Src->Channel, [&](const cv::Mat &In, cv::Mat &Out) { cv::bitwise_not(In, Out); });
    return IS_RET_OK;
}

// Photoshop posterize: 0..255 cut into Level equal bins, bin i becomes i * 255 / (Level - 1)
IS_API void Posterize(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, unsigned char Level)
{
    int Levels = Level;
    cv::Mat Table(1, 256, CV_8U);
    for (int V = 0; V < 256; V++)
        Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>((V * Levels / 256) * 255.0 / (Levels - 1));
    ApplyTable(Src, Dest, Width, Height, Stride, Stride / Width, Table);
}

// Black or white only: luminance (0.299 R + 0.587 G + 0.114 B) >= Value gives white on every colour channel
IS_API void Threshold(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Value)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        int Channels = In.channels();
        cv::Mat Grey, Mask;
        if (Channels == 3)
            cv::cvtColor(In, Grey, cv::COLOR_BGR2GRAY);
        else
            Grey = In;
        Mask = Grey >= Value; // 255 where white, 0 elsewhere
        if (Channels == 1)
            Out = Mask;
        else
            cv::merge(std::vector<cv::Mat>(Channels, Mask), Out);
    });
}

// Power curve: v = 255 (v / 255) ^ Gamma on each colour channel (Gamma < 1 brightens, > 1 darkens, 1 leaves the
// image as it is; Gamma 0, the limit of the curve, sends every value but 0 to 255)
IS_API int GammaCorrection1(TMatrix *Src, TMatrix *Dest, double Gamma)
{
    if (!Src->Data || !Dest->Data)
        return IS_RET_ERR_NULLREFERENCE;
    cv::Mat Table(1, 256, CV_8U);
    Table.at<unsigned char>(0) = 0;
    for (int V = 1; V < 256; V++)
        Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>(255.0 * std::pow(V / 255.0, Gamma));
    ApplyTable(Src->Data, Dest->Data, Src->Width, Src->Height, Src->WidthStep, Src->Channel, Table);
    return IS_RET_OK;
}
