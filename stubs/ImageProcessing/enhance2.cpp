// 图像增强 (enhance) entries, second half, of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <cmath>

// Mean over the (2 Radius + 1)^2 window, edges repeated
static cv::Mat BoxMean(const cv::Mat &In, int Radius)
{
    cv::Mat Out;
    cv::boxFilter(In, Out, CV_32F, cv::Size(2 * Radius + 1, 2 * Radius + 1), cv::Point(-1, -1), true, cv::BORDER_REPLICATE);
    return Out;
}

// Guided filter (He et al.) of the float plane P, guided by the float grey plane I
static cv::Mat Guided(const cv::Mat &I, const cv::Mat &P, int Radius, double Eps)
{
    cv::Mat MeanI = BoxMean(I, Radius), MeanP = BoxMean(P, Radius);
    cv::Mat A = (BoxMean(I.mul(P), Radius) - MeanI.mul(MeanP)) / (BoxMean(I.mul(I), Radius) - MeanI.mul(MeanI) + Eps);
    cv::Mat B = MeanP - A.mul(MeanI);
    return BoxMean(A, Radius).mul(I) + BoxMean(B, Radius);
}

// The smallest (or, when Largest, the largest) of each pixel's channels
static cv::Mat Extreme(const cv::Mat &In, bool Largest)
{
    std::vector<cv::Mat> Planes;
    cv::split(In, Planes);
    cv::Mat E = Planes[0];
    for (size_t C = 1; C < Planes.size(); C++)
        E = Largest ? cv::max(E, Planes[C]) : cv::min(E, Planes[C]);
    return E;
}

// BGR (8-bit or float) to grey; a grey image as it is
static cv::Mat Grey(const cv::Mat &In)
{
    cv::Mat G = In;
    if (In.channels() == 3)
        cv::cvtColor(In, G, cv::COLOR_BGR2GRAY);
    return G;
}

// Scene radiance J = (I - A) / t + A from the hazy image I, the airlight A and the transmission t (at least 0.1)
static void Restore(const cv::Mat &In, cv::Mat &Out, const cv::Scalar &A, const cv::Mat &T)
{
    cv::Mat F, Ts;
    In.convertTo(F, CV_32F);
    cv::merge(std::vector<cv::Mat>(In.channels(), cv::max(T, 0.1)), Ts);
    cv::divide(F - A, Ts, F);
    cv::Mat(F + A).convertTo(Out, CV_8U);
}

// In as float, shrunk to Scale of its size (at least 1 x 1)
static cv::Mat Shrink(const cv::Mat &In, double Scale)
{
    cv::Mat F, Small;
    Scale = std::min(1.0, std::max(0.01, Scale));
    In.convertTo(F, CV_32F);
    cv::resize(F, Small, cv::Size(std::max(1, cvRound(In.cols * Scale)), std::max(1, cvRound(In.rows * Scale))), 0, 0, cv::INTER_AREA);
    return Small;
}

// Transmission T (at the size of the guide G, grey on 0..1) smoothed by a guided filter and brought to Size
static cv::Mat Refine(const cv::Mat &G, const cv::Mat &T, int Radius, cv::Size Size)
{
    cv::Mat Full;
    cv::resize(Guided(G, T, Radius, 1e-3), Full, Size, 0, 0, cv::INTER_LINEAR);
    return Full;
}

// He's 15 x 15 patch radius at the scale of Small to the full image
static int PatchRadius(const cv::Mat &Small, const cv::Mat &Full)
{
    return std::max(1, cvRound(7 * Small.cols / double(Full.cols)));
}

// Dark channel: the minimum over the channels and the (2 Radius + 1)^2 patch
static cv::Mat DarkChannel(const cv::Mat &F, int Radius)
{
    cv::Mat Dark;
    cv::erode(Extreme(F, false), Dark, cv::getStructuringElement(cv::MORPH_RECT, cv::Size(2 * Radius + 1, 2 * Radius + 1)));
    return Dark;
}

// Airlight (He et al.): the brightest pixel of the grey G among the 0.1% of pixels of Small with the highest dark channel
static cv::Scalar Airlight(const cv::Mat &Small, const cv::Mat &G, int Radius)
{
    cv::Mat Dark = DarkChannel(Small, Radius), Sorted;
    cv::sort(Dark.reshape(1, 1), Sorted, cv::SORT_DESCENDING);
    cv::Point At;
    cv::minMaxLoc(G, nullptr, nullptr, nullptr, &At, Dark >= Sorted.at<float>(int(Sorted.total() / 1000)));
    cv::Scalar A;
    for (int C = 0; C < Small.channels(); C++)
        A[C] = std::max(1.0f, Small.ptr<float>(At.y)[At.x * Small.channels() + C]);
    return A;
}

IS_API void HazeRemovalBasedOnBoxBlur(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, double Omega)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        // M: minimum channel, Mav: its local mean; the haze veil L = min(min(Omega mean(M), 0.9) Mav, M)
        cv::Mat M;
        Extreme(In, false).convertTo(M, CV_32F);
        cv::Mat Mav = BoxMean(M, Radius);
        double MaxIn, MaxAv;
        cv::minMaxLoc(In.reshape(1), nullptr, &MaxIn);
        cv::minMaxLoc(Mav, nullptr, &MaxAv);
        cv::Mat L = cv::min(Mav * std::min(Omega * cv::mean(M)[0] / 255, 0.9), M);
        double A = std::max(1.0, (MaxIn + MaxAv) / 2);
        // (I - L) / (1 - L / A) is the restoration with t = 1 - L / A
        Restore(In, Out, cv::Scalar::all(A), 1 - L / A);
    });
}

IS_API void HazeRemovalBasedOnDarkChannelPrior(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double SubSample)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        cv::Mat Small = Shrink(In, SubSample), G = Grey(Small);
        int Radius = PatchRadius(Small, In);
        cv::Scalar A = Airlight(Small, G, Radius);
        // t = 1 - 0.95 dark(I / A)
        cv::Mat Norm;
        cv::divide(Small, A, Norm);
        Restore(In, Out, A, Refine(G / 255, 1 - 0.95 * DarkChannel(Norm, Radius), 4 * Radius, In.size()));
    });
}

IS_API void HazeRemovalBasedonContrastEnhancement(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double SubSample)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        cv::Mat Small = Shrink(In, SubSample), G = Grey(Small);
        cv::Scalar A = Airlight(Small, G, PatchRadius(Small, In));
        // per block, t from 1 down to 0.1 minimising -contrast (variance of J) + 20 x clipping loss (mean squared overshoot);
        // Kim et al. weigh the loss by 5, which here clipped a tenth or more of the values of clearly hazy images
        int Block = std::max(4, cvRound(32 * Small.cols / double(In.cols)));
        cv::Mat T(Small.size(), CV_32F);
        for (int Y = 0; Y < Small.rows; Y += Block)
        {
            for (int X = 0; X < Small.cols; X += Block)
            {
                cv::Rect B(X, Y, std::min(Block, Small.cols - X), std::min(Block, Small.rows - Y));
                cv::Scalar Mean, Std;
                cv::meanStdDev(Small(B), Mean, Std);
                double Var = Std.dot(Std), BestCost = 1e30, BestT = 1;
                for (int K = 10; K >= 1; K--)
                {
                    double t = K / 10.0;
                    cv::Mat J = (Small(B) - A) / t + A;
                    double Loss = cv::norm(cv::min(J, 0), cv::NORM_L2SQR) + cv::norm(cv::max(J - cv::Scalar::all(255), 0), cv::NORM_L2SQR);
                    double Cost = -Var / (t * t) + 20 * Loss / B.area();
                    if (Cost < BestCost)
                        BestCost = Cost, BestT = t;
                }
                T(B).setTo(BestT);
            }
        }
        Restore(In, Out, A, Refine(G / 255, T, Block, In.size()));
    });
}

// Gaussian blur of standard deviation Sigma as three box blurs of radius R, (2R + 1)^2 - 1 = 4 Sigma^2, quick at any Sigma
static cv::Mat QuickGauss(const cv::Mat &In, double Sigma)
{
    int Radius = std::max(1, cvRound((std::sqrt(4 * Sigma * Sigma + 1) - 1) / 2));
    return BoxMean(BoxMean(BoxMean(In, Radius), Radius), Radius);
}

// Multi-scale Retinex of the float image F (> 0): mean over ScaleAmount scales, evenly spread up to MaxScale, of log F - log Gauss(F)
static cv::Mat Retinex(const cv::Mat &F, double MaxScale, int ScaleAmount)
{
    ScaleAmount = std::max(1, ScaleAmount);
    cv::Mat LogF, LogG, Sum = cv::Mat::zeros(F.size(), F.type());
    cv::log(F, LogF);
    for (int S = 1; S <= ScaleAmount; S++)
    {
        cv::log(QuickGauss(F, MaxScale * S / ScaleAmount), LogG);
        Sum += LogF - LogG;
    }
    return Sum / ScaleAmount;
}

// Maps mean - Dynamic std .. mean + Dynamic std of R (all channels together) to 0..255
static void DynamicRange(const cv::Mat &R, cv::Mat &Out, double Dynamic)
{
    cv::Scalar Mean, Std;
    cv::meanStdDev(R.reshape(1), Mean, Std);
    double Range = std::max(2 * Dynamic * Std[0], 0.01), Low = Mean[0] - Range / 2;
    R.convertTo(Out, CV_8U, 255 / Range, -255 * Low / Range);
}

IS_API void MSRCRGIMP(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double MaxScale, int ScaleAmount, double Dynamic)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        cv::Mat F, R;
        In.convertTo(F, CV_32F, 1, 1);
        R = Retinex(F, MaxScale, ScaleAmount);
        if (In.channels() == 3)
        {
            // colour restoration (GIMP): each channel weighted by log(128 I_c) - log(I_b + I_g + I_r)
            cv::Mat LogF, Sum, LogSum, LogSum3;
            cv::log(F * 128, LogF);
            cv::transform(F, Sum, cv::Matx13f(1, 1, 1));
            cv::log(Sum, LogSum);
            cv::merge(std::vector<cv::Mat>(3, LogSum), LogSum3);
            R = R.mul(LogF - LogSum3);
        }
        DynamicRange(R, Out, Dynamic);
    });
}

IS_API void MSRHSV(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double MaxScale, int ScaleAmount, double Dynamic)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        cv::Mat V, NewV, F, Gain;
        Extreme(In, true).convertTo(V, CV_32F);
        DynamicRange(Retinex(V + 1, MaxScale, ScaleAmount), NewV, Dynamic);
        NewV.convertTo(NewV, CV_32F);
        // B, G, R scaled by V' / V keep H and S; written V' - (V - I_c) V' / V, which is grey V' where V = 0
        cv::divide(NewV, cv::max(V, 1), Gain);
        std::vector<cv::Mat> Planes;
        In.convertTo(F, CV_32F);
        cv::split(F, Planes);
        for (cv::Mat &P : Planes)
            P = NewV - (V - P).mul(Gain);
        cv::merge(Planes, F);
        F.convertTo(Out, CV_8U);
    });
}

IS_API void AdaptEqualize(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, int SeparateChannel)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        // OpenCV's clip limit counts mean bins: CutLimit of a tile's pixels per bin is CutLimit x 256 of them
        cv::Ptr<cv::CLAHE> Clahe = cv::createCLAHE(CutLimit * 256, cv::Size(std::max(1, TileX), std::max(1, TileY)));
        bool Luma = In.channels() == 3 && !SeparateChannel;
        cv::Mat Work = In;
        if (Luma)
            cv::cvtColor(In, Work, cv::COLOR_BGR2YCrCb);
        std::vector<cv::Mat> Planes;
        cv::split(Work, Planes);
        for (size_t C = 0; C < (Luma ? 1 : Planes.size()); C++)
            Clahe->apply(Planes[C], Planes[C]);
        cv::merge(Planes, Out);
        if (Luma)
            cv::cvtColor(Out, Out, cv::COLOR_YCrCb2BGR);
    });
}

// Auto levels in each tile of a TileX x TileY grid, per channel or all channels together (Joint); each tile's curve
// moves values Contrast of the way to their stretch, and pixels blend the curves of the four nearest tile centres.
static void AdaptStretch(const cv::Mat &In, cv::Mat &Out, int TileX, int TileY, double CutLimit, double Contrast, bool Joint)
{
    int W = In.cols, H = In.rows, Channels = In.channels();
    TileX = std::max(1, std::min(TileX, W));
    TileY = std::max(1, std::min(TileY, H));
    std::vector<float> Curve(TileX * TileY * Channels * 256);
    for (int Ty = 0; Ty < TileY; Ty++)
    {
        for (int Tx = 0; Tx < TileX; Tx++)
        {
            int Hist[3][256] = {}, Low, High;
            for (int Y = Ty * H / TileY; Y < (Ty + 1) * H / TileY; Y++)
                for (int X = Tx * W / TileX * Channels; X < (Tx + 1) * W / TileX * Channels; X++)
                    Hist[Joint ? 0 : X % Channels][In.ptr(Y)[X]]++;
            for (int C = 0; C < Channels; C++)
            {
                Limits(Hist[Joint ? 0 : C], CutLimit, Low, High);
                float *Lut = &Curve[((Ty * TileX + Tx) * Channels + C) * 256];
                for (int V = 0; V < 256; V++)
                    Lut[V] = V + Contrast * ((High > Low ? std::min(255.0, std::max(0.0, (V - Low) * 255.0 / (High - Low))) : V) - V);
            }
        }
    }
    // for each column (row): the tiles whose centres lie on either side, and the weight of the second
    std::vector<int> X0(W), X1(W), Y0(H), Y1(H);
    std::vector<float> Wx(W), Wy(H);
    auto Locate = [](int Count, int Size, std::vector<int> &I0, std::vector<int> &I1, std::vector<float> &Wt) {
        for (int P = 0; P < Size; P++)
        {
            double F = (P + 0.5) * Count / Size - 0.5;
            int I = int(std::floor(F));
            Wt[P] = float(F - I);
            I0[P] = std::max(0, I);
            I1[P] = std::min(Count - 1, I + 1);
        }
    };
    Locate(TileX, W, X0, X1, Wx);
    Locate(TileY, H, Y0, Y1, Wy);
    Out.create(In.size(), In.type());
    for (int Y = 0; Y < H; Y++)
    {
        const unsigned char *S = In.ptr(Y);
        unsigned char *D = Out.ptr(Y);
        for (int X = 0; X < W; X++)
        {
            for (int C = 0; C < Channels; C++)
            {
                int V = S[X * Channels + C];
                auto At = [&](int Tx, int Ty) { return Curve[((Ty * TileX + Tx) * Channels + C) * 256 + V]; };
                float Top = At(X0[X], Y0[Y]) + Wx[X] * (At(X1[X], Y0[Y]) - At(X0[X], Y0[Y]));
                float Bottom = At(X0[X], Y1[Y]) + Wx[X] * (At(X1[X], Y1[Y]) - At(X0[X], Y1[Y]));
                D[X * Channels + C] = cv::saturate_cast<unsigned char>(Top + Wy[Y] * (Bottom - Top));
            }
        }
    }
}

IS_API void AdaptAutoLevel(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, double Contrast)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { AdaptStretch(In, Out, TileX, TileY, CutLimit, Contrast, false); });
}

IS_API void AdaptAutoContrast(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int TileX, int TileY, double CutLimit, double Contrast)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { AdaptStretch(In, Out, TileX, TileY, CutLimit, Contrast, true); });
}

// The edge-preserving smoothing filters of denoise.cpp
extern "C" void BiExponentialEPF(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double SpatialContraDecay, double PhotometricStandardDeviation);
extern "C" void BilateralFilter(unsigned char *Src, unsigned char *Joint, unsigned char *Dest, int Width, int Height, int Stride, int DownSampleRate, double SigmaS, double SigmaR, int UseGaussianBlur);
extern "C" void GuidedFilter(unsigned char *Src, unsigned char *Guide, unsigned char *Dest, int Width, int Height, int Stride, int Radius, double eps);
extern "C" void RecursiveDomainTransformFilter(unsigned char *Src, unsigned char *Joint, unsigned char *Dest, int Width, int Height, int Stride, double SigmaS, double SigmaR, int Iteration);
extern "C" void LeeAdditvieNoiseFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int SpaceError);

IS_API void DermabrasionFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int RetouchMethod, int WhiteningMethod, int RetouchLevel, int WhiteningLevel)
{
    // smoothing: spatial spread 2 + level pixels, range (what counts as a blemish rather than an edge) 10 + 4 x level grey levels
    unsigned char *From = Src;
    if (RetouchLevel > 0)
    {
        double SigmaS = 2 + RetouchLevel, SigmaR = 10 + 4 * RetouchLevel;
        switch (RetouchMethod)
        {
        case 0:
            BiExponentialEPF(Src, Dest, Width, Height, Stride, SigmaS, SigmaR);
            break;
        case 1:
            BilateralFilter(Src, Src, Dest, Width, Height, Stride, 0, SigmaS, SigmaR, 1);
            break;
        case 2:
            GuidedFilter(Src, Src, Dest, Width, Height, Stride, int(SigmaS), (SigmaR / 255) * (SigmaR / 255));
            break;
        case 3:
            // its distances sum the steps of the colour channels
            RecursiveDomainTransformFilter(Src, Src, Dest, Width, Height, Stride, SigmaS, SigmaR * std::min(3, Stride / Width), 2);
            break;
        default:
            LeeAdditvieNoiseFilter(Src, Dest, Width, Height, Stride, int(SigmaS), int(SigmaR));
        }
        From = Dest;
    }
    // whitening: the log curve log(1 + (B - 1) v) / log(B), B = 1 + level, or colour balance lifting the
    // midtones of B, G and R alike by 10 x level with GIMP's midtone weight 0.667 (1 - (2v - 1)^2)
    cv::Mat Table(1, 256, CV_8U);
    for (int V = 0; V < 256; V++)
    {
        double X = V / 255.0, Beta = 1 + WhiteningLevel;
        double Y = WhiteningLevel <= 0 ? V
                   : WhiteningMethod == 0 ? 255 * std::log(1 + (Beta - 1) * X) / std::log(Beta)
                                          : V + 10 * WhiteningLevel * 0.667 * (1 - (2 * X - 1) * (2 * X - 1));
        Table.at<unsigned char>(V) = cv::saturate_cast<unsigned char>(Y);
    }
    Process(From, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { cv::LUT(In, Table, Out); });
}
