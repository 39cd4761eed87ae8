// 图像增强 (enhance) entries of the stand-in ImageProcessing library, first half: white balance, contrast, gamma, EPF detail, HDR
#include "ImageProcessing.h"
#include <cmath>
#include <vector>

// Exported by denoise.cpp
extern "C" void GuidedFilter(unsigned char *Src, unsigned char *Guide, unsigned char *Dest, int Width, int Height, int Stride, int Radius, double eps);

// Self-guided filter of a grey or BGR image, eps on 0..1 intensities
static cv::Mat Guided(const cv::Mat &In, int Radius, double Eps)
{
    cv::Mat Src = In.clone(), Base(In.size(), In.type());
    GuidedFilter(Src.data, Src.data, Base.data, Src.cols, Src.rows, int(Src.step), Radius, Eps);
    return Base;
}

// Mean over the (2 Radius + 1)^2 window, edges mirrored, the window clipped to the image's size
static cv::Mat LocalMean(const cv::Mat &In, int Radius)
{
    cv::Mat Out;
    int R = std::max(0, std::min(Radius, std::max(In.cols, In.rows)));
    cv::boxFilter(In, Out, CV_32F, cv::Size(2 * R + 1, 2 * R + 1), cv::Point(-1, -1), true, cv::BORDER_REFLECT);
    return Out;
}

// Multiplies each channel by its gain, taken as the target over the channel's value (a value of 0 keeps its channel)
static void Gains(const cv::Mat &In, cv::Mat &Out, const cv::Scalar &Value, const cv::Scalar &Target)
{
    cv::Scalar Gain;
    for (int C = 0; C < In.channels(); C++)
        Gain[C] = Value[C] > 0 ? Target[C] / Value[C] : 1.0;
    cv::multiply(In, Gain, Out, 1.0, CV_32F);
}

// Multiplies every channel of each pixel by its (float) Ratio
static void ScaleBy(const cv::Mat &In, cv::Mat Ratio, cv::Mat &Out)
{
    if (In.channels() == 3)
        cv::cvtColor(Ratio, Ratio, cv::COLOR_GRAY2BGR);
    In.convertTo(Out, CV_32F);
    Out = Out.mul(Ratio);
}

IS_API void AutoWhiteBalanceUseStandardGrayWorldModel(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                cv::Scalar Mean = cv::mean(In);
                double Grey = 0;
                for (int C = 0; C < In.channels(); C++)
                    Grey += Mean[C] / In.channels();
                Gains(In, Out, Mean, cv::Scalar::all(Grey));
            });
}

IS_API void AutoWhiteBalanceUseDynamicThreshold(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int BlockSize, int GlobalCbCr, int UseMsq)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                Out = In;
                if (In.channels() != 3)
                    return;
                cv::Mat Ycc;
                cv::cvtColor(In, Ycc, cv::COLOR_BGR2YCrCb);
                // Per block: mean Mb, Mr of Cb, Cr (about 128) and their mean absolute (or, UseMsq, root mean square) deviations Db, Dr
                int Size = std::max(1, BlockSize), BlocksX = (In.cols + Size - 1) / Size, BlocksY = (In.rows + Size - 1) / Size;
                std::vector<cv::Vec4d> Stats(BlocksX * BlocksY);
                cv::Vec4d Global;
                for (int B = 0; B < BlocksX * BlocksY; B++)
                {
                    cv::Mat Block = Ycc(cv::Rect(B % BlocksX * Size, B / BlocksX * Size, Size, Size) & cv::Rect(0, 0, In.cols, In.rows));
                    cv::Scalar Mean = cv::mean(Block);
                    double Mb = Mean[2] - 128, Mr = Mean[1] - 128, Db = 0, Dr = 0;
                    for (int Y = 0; Y < Block.rows; Y++)
                        for (const cv::Vec3b &P : cv::Mat_<cv::Vec3b>(Block.row(Y)))
                        {
                            double Eb = std::abs(P[2] - 128 - Mb), Er = std::abs(P[1] - 128 - Mr);
                            Db += UseMsq ? Eb * Eb : Eb;
                            Dr += UseMsq ? Er * Er : Er;
                        }
                    Db /= Block.total();
                    Dr /= Block.total();
                    Stats[B] = UseMsq ? cv::Vec4d(Mb, Mr, std::sqrt(Db), std::sqrt(Dr)) : cv::Vec4d(Mb, Mr, Db, Dr);
                    Global += Stats[B] / double(Stats.size());
                }
                // Near-white candidates: |Cb - (Mb + Db sign Mb)| <= 1.5 Db and |Cr - (1.5 Mr + Dr sign Mr)| <= 1.5 Dr
                cv::Mat Candidate(In.size(), CV_8U, cv::Scalar(0));
                double Hist[256] = {}, Count = 0;
                for (int Y = 0; Y < In.rows; Y++)
                    for (int X = 0; X < In.cols; X++)
                    {
                        const cv::Vec3b &P = Ycc.at<cv::Vec3b>(Y, X);
                        const cv::Vec4d &S = GlobalCbCr ? Global : Stats[Y / Size * BlocksX + X / Size];
                        double Cb = P[2] - 128, Cr = P[1] - 128;
                        if (std::abs(Cb - (S[0] + S[2] * ((S[0] > 0) - (S[0] < 0)))) <= 1.5 * S[2] &&
                            std::abs(Cr - (1.5 * S[1] + S[3] * ((S[1] > 0) - (S[1] < 0)))) <= 1.5 * S[3])
                        {
                            Candidate.at<unsigned char>(Y, X) = 255;
                            Hist[P[0]]++;
                            Count++;
                        }
                    }
                if (Count == 0)
                    return;
                // The brightest 10% of the candidates are the white points; their mean is brought to the image's highest Y
                int Low = 255;
                for (double Sum = Hist[255]; Low > 0 && Sum < 0.1 * Count; Sum += Hist[--Low])
                    ;
                std::vector<cv::Mat> Planes;
                cv::split(Ycc, Planes);
                double YMax;
                cv::minMaxLoc(Planes[0], nullptr, &YMax);
                Gains(In, Out, cv::mean(In, Candidate & (Planes[0] >= Low)), cv::Scalar::all(YMax));
            });
}

IS_API void AutoWhiteBalanceUseReflectorTheory(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Ratio)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                // The pixels whose channel sum is among the Ratio% highest are white: their mean goes to 255
                int Channels = In.channels(), Top = 255 * Channels;
                cv::Mat Sum(In.size(), CV_16U);
                std::vector<double> Hist(Top + 1);
                for (int Y = 0; Y < In.rows; Y++)
                    for (int X = 0; X < In.cols; X++)
                    {
                        int S = 0;
                        for (int C = 0; C < Channels; C++)
                            S += In.ptr(Y)[X * Channels + C];
                        Sum.at<unsigned short>(Y, X) = S;
                        Hist[S]++;
                    }
                double Need = std::max(1.0, Ratio / 100.0 * In.total());
                int Low = Top;
                for (double Count = Hist[Top]; Low > 0 && Count < Need; Count += Hist[--Low])
                    ;
                Gains(In, Out, cv::mean(In, Sum >= Low), cv::Scalar::all(255));
            });
}

IS_API void LeeContrastEnhancement(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Amount, int MinX, int MaxX)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                cv::Mat F;
                In.convertTo(F, CV_32F);
                cv::Mat Mean = LocalMean(F, Radius);
                Out = cv::max(cv::min(Mean + (F - Mean) * (Amount / 100.0), MaxX), MinX);
            });
}

IS_API void LSDContrastEnhancement(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Amount, int MaxCG)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                // Gain = Amount% of the channel's global std over the local std, at most MaxCG
                cv::Mat F, LocalStd, Gain;
                In.convertTo(F, CV_32F);
                cv::Mat Mean = LocalMean(F, Radius);
                cv::sqrt(cv::max(LocalMean(F.mul(F), Radius) - Mean.mul(Mean), 1e-4), LocalStd);
                cv::Scalar GlobalMean, GlobalStd;
                cv::meanStdDev(In, GlobalMean, GlobalStd);
                cv::divide(GlobalStd * (Amount / 100.0), LocalStd, Gain);
                Out = Mean + cv::min(Gain, MaxCG).mul(F - Mean);
            });
}

// AGCWD look-up table of a plane: T(l) = 255 (l / 255)^(1 - cdf_w(l)), pdf_w = pdf_max ((pdf - pdf_min) / (pdf_max - pdf_min))^Alpha
static cv::Mat AgcwdTable(const cv::Mat &Plane, double Alpha)
{
    cv::Mat Hist, Table(1, 256, CV_8U);
    int HistSize = 256;
    float Range[] = {0, 256};
    const float *Ranges = Range;
    cv::calcHist(&Plane, 1, nullptr, cv::Mat(), Hist, 1, &HistSize, &Ranges);
    double Min, Max, Total = 0, Cdf = 0;
    cv::minMaxLoc(Hist, &Min, &Max);
    std::vector<double> Weighted(256);
    for (int L = 0; L < 256; L++)
        Total += Weighted[L] = Max > Min ? Max * std::pow((Hist.at<float>(L) - Min) / (Max - Min), Alpha) : 1.0;
    for (int L = 0; L < 256; L++)
    {
        Cdf += Weighted[L] / Total;
        Table.at<unsigned char>(L) = cv::saturate_cast<unsigned char>(255 * std::pow(L / 255.0, 1 - std::min(1.0, Cdf)));
    }
    return Table;
}

IS_API void AdaptiveGammaCorrection(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double Gamma, int UseHSV)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                std::vector<cv::Mat> Planes;
                cv::split(In, Planes);
                if (UseHSV && In.channels() == 3)
                {
                    // The curve on V = max(B, G, R); scaling B, G, R by new V / V keeps H and S
                    cv::Mat V = cv::max(cv::max(Planes[0], Planes[1]), Planes[2]), NewV, Ratio;
                    cv::LUT(V, AgcwdTable(V, Gamma), NewV);
                    cv::divide(NewV, V, Ratio, 1, CV_32F);
                    ScaleBy(In, Ratio, Out);
                    return;
                }
                for (cv::Mat &Plane : Planes)
                    cv::LUT(Plane, AgcwdTable(Plane, Gamma), Plane);
                cv::merge(Planes, Out);
            });
}

IS_API void DetailEnhanceByEdgePreseveingFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Amount)
{
    // Base from the self-guided filter, Dest = Base + Amount% (Src - Base)
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                cv::Mat F, Base;
                In.convertTo(F, CV_32F);
                Guided(In, Radius, 0.01).convertTo(Base, CV_32F);
                Out = Base + (F - Base) * (Amount / 100.0);
            });
}

IS_API void HdrBasedOnGuiderFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out)
            {
                // Log luminance on 0..1 (1 = 255) split into a guided-filter base and a detail; the base's range is halved
                // below its top, the detail kept, and each channel scaled by the new luminance over the old
                const double Compression = 0.5;
                cv::Mat Grey = In, Lum, LogLum, Quantised, Base, Ratio;
                if (In.channels() == 3)
                    cv::cvtColor(In, Grey, cv::COLOR_BGR2GRAY);
                Grey.convertTo(Lum, CV_32F);
                Lum = cv::max(Lum, 1.0);
                cv::log(Lum, LogLum);
                LogLum /= std::log(255.0);
                LogLum.convertTo(Quantised, CV_8U, 255);
                Guided(Quantised, Radius, 0.01).convertTo(Base, CV_32F, 1 / 255.0);
                double BaseMax;
                cv::minMaxLoc(Base, nullptr, &BaseMax);
                cv::Mat NewLog = LogLum - Base * (1 - Compression) + (1 - Compression) * BaseMax;
                cv::exp(NewLog * std::log(255.0), Ratio);
                Ratio /= Lum;
                ScaleBy(In, Ratio, Out);
            });
}
