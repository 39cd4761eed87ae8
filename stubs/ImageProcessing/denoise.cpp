// 去噪专项 (denoise) entries of the stand-in ImageProcessing library
#include "ImageProcessing.h"
#include <cmath>

// The grey or BGR part of a caller's buffer (alpha dropped), as Process hands Src to its work
static cv::Mat ColourOf(const unsigned char *Data, int Width, int Height, int Stride)
{
    cv::Mat M(Height, Width, CV_8UC(Stride / Width), (void *)Data, Stride), Colour = M;
    if (M.channels() == 4)
        cv::cvtColor(M, Colour, cv::COLOR_BGRA2BGR);
    return Colour;
}

// Mean over the (2 Radius + 1)^2 window, the radius clipped to the image's size
static cv::Mat BoxMean(const cv::Mat &In, int Radius, int BorderType = cv::BORDER_REFLECT)
{
    cv::Mat Out;
    int R = std::max(0, std::min(Radius, std::max(In.cols, In.rows)));
    cv::boxFilter(In, Out, CV_32F, cv::Size(2 * R + 1, 2 * R + 1), cv::Point(-1, -1), true, BorderType);
    return Out;
}

IS_API void GuidedFilter(unsigned char *Src, unsigned char *Guide, unsigned char *Dest, int Width, int Height, int Stride, int Radius, double eps)
{
    cv::Mat I;
    ColourOf(Guide, Width, Height, Stride).convertTo(I, CV_32F, 1 / 255.0);
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        // each channel guided by the guide's same channel: q = mean(a) I + mean(b), a = cov(I, p) / (var(I) + eps)
        cv::Mat P;
        In.convertTo(P, CV_32F, 1 / 255.0);
        cv::Mat MeanI = BoxMean(I, Radius), MeanP = BoxMean(P, Radius);
        cv::Mat VarI = BoxMean(I.mul(I), Radius) - MeanI.mul(MeanI);
        cv::Mat A = (BoxMean(I.mul(P), Radius) - MeanI.mul(MeanP)) / (VarI + cv::Scalar::all(eps));
        cv::Mat B = MeanP - A.mul(MeanI);
        cv::Mat Q = BoxMean(A, Radius).mul(I) + BoxMean(B, Radius);
        Q.convertTo(Out, CV_8U, 255.0);
    });
}

// Edge-stopping exponential smoothing of each row (BEEPS): a progressive and a regressive pass whose
// feedback Lambda is damped by the Gaussian of the step to the pass's last value, then combined
static void BiExponentialRows(cv::Mat &Img, double Lambda, double Sigma)
{
    int C = Img.channels(), N = Img.cols * C;
    float L = (float)Lambda, K = (float)(-0.5 / (Sigma * Sigma));
    std::vector<float> Prog(N), Reg(N);
    auto Mix = [&](float V, float Last) {
        float Rho = L * std::exp(K * (V - Last) * (V - Last));
        return (1 - Rho) * V + Rho * Last;
    };
    for (int Y = 0; Y < Img.rows; Y++)
    {
        float *P = Img.ptr<float>(Y);
        for (int X = 0; X < N; X++)
            Prog[X] = X < C ? P[X] : Mix(P[X], Prog[X - C]);
        for (int X = N - 1; X >= 0; X--)
            Reg[X] = X + C >= N ? P[X] : Mix(P[X], Reg[X + C]);
        for (int X = 0; X < N; X++)
            P[X] = (Prog[X] + Reg[X] - (1 - L) * P[X]) / (1 + L);
    }
}

// SpatialContraDecay is the smoothing's spread in pixels (the form's SigmaS): feedback exp(-sqrt(2) / it)
IS_API void BiExponentialEPF(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, double SpatialContraDecay, double PhotometricStandardDeviation)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        double Lambda = std::exp(-std::sqrt(2.0) / std::max(SpatialContraDecay, 0.01)), Sigma = std::max(PhotometricStandardDeviation, 0.01);
        cv::Mat Img, Columns;
        In.convertTo(Img, CV_32F);
        BiExponentialRows(Img, Lambda, Sigma);
        Columns = Img.t();
        BiExponentialRows(Columns, Lambda, Sigma);
        Out = Columns.t();
    });
}

// Joint bilateral filter after Durand & Dorsey: the guide's range is sampled every SigmaR; for each sample
// the range-weighted mean is blurred on a grid DownSampleRate (0: SigmaS / 4) times coarser, by a Gaussian
// of SigmaS or a box of the same spread, and each pixel blends the two samples around its guide value
IS_API void BilateralFilter(unsigned char *Src, unsigned char *Joint, unsigned char *Dest, int Width, int Height, int Stride, int DownSampleRate, double SigmaS, double SigmaR, int UseGaussianBlur)
{
    cv::Mat G;
    ColourOf(Joint, Width, Height, Stride).convertTo(G, CV_32F);
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        int Rate = DownSampleRate > 0 ? DownSampleRate : std::max(1, (int)(SigmaS / 4));
        double Sigma = std::max(SigmaS, 0.5) / Rate, Range = std::max(SigmaR, 1.0);
        int Levels = (int)std::ceil(255 / Range) + 1;
        double Step = 255.0 / (Levels - 1);
        cv::Size Small(std::max(1, Width / Rate), std::max(1, Height / Rate));
        cv::Mat S, Sum = cv::Mat::zeros(In.size(), G.type());
        In.convertTo(S, CV_32F);
        auto Blur = [&](cv::Mat &M) {
            if (UseGaussianBlur)
                cv::GaussianBlur(M, M, cv::Size(), Sigma, Sigma, cv::BORDER_REFLECT);
            else
                M = BoxMean(M, cvRound(Sigma * std::sqrt(3.0)));
        };
        for (int K = 0; K < Levels; K++)
        {
            cv::Mat Diff = G - cv::Scalar::all(K * Step), Weight, Num, Den, Mean;
            cv::exp(Diff.mul(Diff) * (-0.5 / (Range * Range)), Weight);
            cv::resize(Weight.mul(S), Num, Small, 0, 0, cv::INTER_AREA);
            cv::resize(Weight, Den, Small, 0, 0, cv::INTER_AREA);
            Blur(Num);
            Blur(Den);
            cv::resize(Num / (Den + cv::Scalar::all(1e-20)), Mean, In.size(), 0, 0, cv::INTER_LINEAR);
            cv::Mat Tent = cv::max(cv::Scalar::all(1) - cv::abs(Diff) / Step, 0);
            Sum += Tent.mul(Mean);
        }
        Out = Sum;
    });
}

// 1 + SigmaS / SigmaR times the summed channel step from the previous pixel of the row (Gastal & Oliveira)
static cv::Mat RowDistances(const cv::Mat &J, double Ratio)
{
    int C = J.channels();
    cv::Mat D(J.rows, J.cols, CV_32F, cv::Scalar(1));
    for (int Y = 0; Y < J.rows; Y++)
    {
        const float *P = J.ptr<float>(Y);
        for (int X = 1; X < J.cols; X++)
        {
            float Sum = 0;
            for (int Ch = 0; Ch < C; Ch++)
                Sum += std::fabs(P[X * C + Ch] - P[(X - 1) * C + Ch]);
            D.at<float>(Y, X) = (float)(1 + Ratio * Sum);
        }
    }
    return D;
}

// Recursive filter along each row, left to right and back, with feedback A (the step's a^distance)
static void RecursiveRows(cv::Mat &Img, const cv::Mat &A)
{
    int C = Img.channels(), W = Img.cols;
    for (int Y = 0; Y < Img.rows; Y++)
    {
        float *P = Img.ptr<float>(Y);
        const float *F = A.ptr<float>(Y);
        for (int X = 1; X < W; X++)
            for (int Ch = 0; Ch < C; Ch++)
                P[X * C + Ch] += F[X] * (P[(X - 1) * C + Ch] - P[X * C + Ch]);
        for (int X = W - 2; X >= 0; X--)
            for (int Ch = 0; Ch < C; Ch++)
                P[X * C + Ch] += F[X + 1] * (P[(X + 1) * C + Ch] - P[X * C + Ch]);
    }
}

IS_API void RecursiveDomainTransformFilter(unsigned char *Src, unsigned char *Joint, unsigned char *Dest, int Width, int Height, int Stride, double SigmaS, double SigmaR, int Iteration)
{
    cv::Mat J;
    ColourOf(Joint, Width, Height, Stride).convertTo(J, CV_32F);
    double Ratio = SigmaS / std::max(SigmaR, 0.01);
    cv::Mat DH = RowDistances(J, Ratio), DV = RowDistances(J.t(), Ratio);
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        int N = std::max(1, Iteration);
        cv::Mat Img, Columns, AH, AV;
        In.convertTo(Img, CV_32F);
        for (int I = 0; I < N; I++)
        {
            // the passes' sigmas halve in turn and together make SigmaS
            double SigmaI = SigmaS * std::sqrt(3.0) * std::pow(2.0, N - I - 1) / std::sqrt(std::pow(4.0, N) - 1);
            double LogA = -std::sqrt(2.0) / std::max(SigmaI, 0.01);
            cv::exp(DH * LogA, AH);
            cv::exp(DV * LogA, AV);
            RecursiveRows(Img, AH);
            Columns = Img.t();
            RecursiveRows(Columns, AV);
            Img = Columns.t();
        }
        Out = Img;
    });
}

// Adaptive local mean (Lee, Wiener): mean + max(0, var - noise) / max(var, noise) * (x - mean) over the
// window; NoiseVar < 0 takes each channel's mean local variance as the noise's
static void AdaptiveMean(const cv::Mat &In, cv::Mat &Out, int Radius, int BorderType, double NoiseVar)
{
    cv::Mat X, Excess, Gain;
    In.convertTo(X, CV_32F);
    cv::Mat Mean = BoxMean(X, Radius, BorderType), Var = BoxMean(X.mul(X), Radius, BorderType) - Mean.mul(Mean);
    cv::Mat Noise(Var.size(), Var.type(), NoiseVar >= 0 ? cv::Scalar::all(NoiseVar) : cv::mean(Var));
    cv::max(Var - Noise, 0, Excess);
    cv::divide(Excess, cv::max(Var, Noise) + cv::Scalar::all(1e-6), Gain);
    Out = Mean + Gain.mul(X - Mean);
}

IS_API void LeeAdditvieNoiseFilter(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int SpaceError)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { AdaptiveMean(In, Out, Radius, cv::BORDER_REFLECT, (double)SpaceError * SpaceError); });
}

// Noise is the noise's variance, as in MATLAB's wiener2; 0 estimates it
IS_API void Wiener2(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Noise, int EdgeBehavior)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) { AdaptiveMean(In, Out, Radius, Border(EdgeBehavior), Noise > 0 ? Noise : -1); });
}

// Steps from element X of row P to its four neighbours (row U above, D below; C channels, N elements), the edge repeated
static inline void NeighbourSteps(const float *U, const float *P, const float *D, int X, int C, int N, float &DN, float &DS, float &DW, float &DE)
{
    DN = U[X] - P[X];
    DS = D[X] - P[X];
    DW = P[X >= C ? X - C : X] - P[X];
    DE = P[X + C < N ? X + C : X] - P[X];
}

// Yu & Acton's SRAD: each step diffuses with the coefficient 1 / (1 + (q^2 - q0^2) / (q0^2 (1 + q0^2))) of the
// instantaneous coefficient of variation q against the speckle scale q0, here the median q (of every 7th); steps over 1
// are split into stable sub-steps, and values are taken + 1 so that q stays finite on black
IS_API void SpeckleReducingAnisotropicDiffusion(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Iteration, double Lamda)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        int C = In.channels(), N = Width * C, Total = N * Height, Sub = std::max(1, (int)std::ceil(Lamda));
        float Step = (float)(Lamda / Sub) / 4, DN, DS, DW, DE;
        cv::Mat J, Prev, Coeff(Height, N, CV_32F);
        In.convertTo(J, CV_32F, 1, 1);
        std::vector<float> Sorted;
        for (int It = 0; It < Iteration * Sub; It++)
        {
            for (int Y = 0; Y < Height; Y++)
            {
                const float *U = J.ptr<float>(std::max(Y - 1, 0)), *P = J.ptr<float>(Y), *D = J.ptr<float>(std::min(Y + 1, Height - 1));
                float *Q = Coeff.ptr<float>(Y);
                for (int X = 0; X < N; X++)
                {
                    NeighbourSteps(U, P, D, X, C, N, DN, DS, DW, DE);
                    float Inv = 1 / P[X], G2 = (DN * DN + DS * DS + DW * DW + DE * DE) * Inv * Inv, L = (DN + DS + DW + DE) * Inv;
                    Q[X] = (0.5f * G2 - L * L / 16) / ((1 + L / 4) * (1 + L / 4));
                }
            }
            float *Q = Coeff.ptr<float>();
            Sorted.clear();
            for (int I = 0; I < Total; I += 7)
                Sorted.push_back(Q[I]);
            std::nth_element(Sorted.begin(), Sorted.begin() + Sorted.size() / 2, Sorted.end());
            float Q0 = std::max(Sorted[Sorted.size() / 2], 1e-8f), K = 1 / (Q0 * (1 + Q0));
            for (int I = 0; I < Total; I++)
                Q[I] = std::min(1.0f, 1 / (1 + (Q[I] - Q0) * K));
            J.copyTo(Prev);
            for (int Y = 0; Y < Height; Y++)
            {
                const float *U = Prev.ptr<float>(std::max(Y - 1, 0)), *P = Prev.ptr<float>(Y), *D = Prev.ptr<float>(std::min(Y + 1, Height - 1));
                const float *CY = Coeff.ptr<float>(Y), *CS = Coeff.ptr<float>(std::min(Y + 1, Height - 1));
                float *Next = J.ptr<float>(Y);
                for (int X = 0; X < N; X++)
                {
                    NeighbourSteps(U, P, D, X, C, N, DN, DS, DW, DE);
                    Next[X] += Step * (CY[X] * (DN + DW) + CS[X] * DS + CY[X + C < N ? X + C : X] * DE);
                }
            }
        }
        J.convertTo(Out, CV_8U, 1, -1);
    });
}

// Each pixel moved Strength% of the way to its window's median; medianBlur takes windows up to 255 wide,
// wider ones are taken on a proportionally smaller image
IS_API void ReduceNoise(unsigned char *Src, unsigned char *Dest, int Width, int Height, int Stride, int Radius, int Strength)
{
    Process(Src, Dest, Width, Height, Stride, [&](const cv::Mat &In, cv::Mat &Out) {
        int Size = 2 * std::max(1, Radius) + 1, Rate = (Size + 254) / 255;
        cv::Mat Small = In, Median;
        if (Rate > 1)
            cv::resize(In, Small, cv::Size(std::max(1, Width / Rate), std::max(1, Height / Rate)), 0, 0, cv::INTER_AREA);
        cv::medianBlur(Small, Median, (Size / Rate) | 1);
        if (Rate > 1)
            cv::resize(Median, Median, In.size(), 0, 0, cv::INTER_LINEAR);
        double K = std::min(100, std::max(0, Strength)) / 100.0;
        cv::addWeighted(In, 1 - K, Median, K, 0, Out);
    });
}
