/*
 * Estimates noise power per frequency bin from tracked minima of smoothed power and turns each
 * frame's power spectrum into per-bin gains with a log-spectral amplitude estimator weighted by
 * speech presence probability. Process first updates the minima in two passes: one over all bins,
 * then one over bins judged noise-only. For each bin it then derives posterior and prior SNR
 * against the noise estimate, and blends the speech-present log gain with the floor minGain.
 * Finally it updates the noise at a rate set by the presence probability. Reset only marks the
 * state uninitialized; the next learnable frame reseeds it.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal sealed class ImcraOmLsaSuppressor
{
    // IMCRA and OM-LSA use the original 8 ms frame as the reference frame.
    private const double ReferenceFrameSeconds = 0.008;
    private const double AlphaS = 0.9;
    private const double AlphaD = 0.85;
    private const double Beta = 1.47;
    private const double BMin = 1.66;
    private const double Gamma0 = 4.6;
    private const double Gamma1 = 3;
    private const double Zeta0 = 1.67;
    private const double AlphaDecisionDirected = 0.92;
    private const double XiMin = 0.0031622776601683794;
    private const int SubWindowCount = 8;

    public const double MinimumSearchSeconds = 1.5;

    private const double Epsilon = 1e-20;

    private readonly int bins;
    private readonly double alphaS;
    private readonly double alphaD;
    private readonly int subWindowFrames;
    private readonly double[] smoothedByFrequency;
    private readonly double[] s, sMin, sSub;
    private readonly double[] sTilde, sTildeMin, sTildeSub;
    /// <summary>
    /// Rings of SubWindowCount per-bin minima, one per finished sub-window, written at
    /// historyIndex.
    /// </summary>
    private readonly double[][] sMinHistory, sTildeMinHistory;
    private readonly double[] noise;
    private readonly double[] previousGainH1, previousGamma;
    /// <summary>
    /// Per-bin mask from the first pass marking bins whose power and smoothed power both lie near
    /// the tracked minimum.
    /// </summary>
    private readonly bool[] isNoise;
    private bool isInitialized;
    private int subWindowFrameCount;
    private int historyIndex;

    public ImcraOmLsaSuppressor(int bins, double frameSeconds)
    {
        this.bins = bins;
        // Factors are defined for the reference frame and raised to frameSeconds /
        // ReferenceFrameSeconds so the time constant holds for any hop: a 512-sample hop at 48000
        // Hz (about 10.7 ms) gives ratio ≈ 1.33 and alphaS ≈ 0.869.
        var referenceFrameRatio = frameSeconds / ReferenceFrameSeconds;
        alphaS = Math.Pow(AlphaS, referenceFrameRatio);
        alphaD = Math.Pow(AlphaD, referenceFrameRatio);
        // Frames per sub-window so one spans about 0.1875 s: at a 10.7 ms hop, round(17.58) = 18.
        // SubWindowCount sub-windows then cover about 1.5 s, the value of MinimumSearchSeconds.
        subWindowFrames = Math.Max(1, (int)Math.Round(0.1875 / frameSeconds));

        smoothedByFrequency = new double[bins];
        s = new double[bins];
        sMin = new double[bins];
        sSub = new double[bins];
        sTilde = new double[bins];
        sTildeMin = new double[bins];
        sTildeSub = new double[bins];
        sMinHistory = new double[SubWindowCount][];
        sTildeMinHistory = new double[SubWindowCount][];
        for (var i = 0; i < SubWindowCount; i++)
        {
            sMinHistory[i] = new double[bins];
            sTildeMinHistory[i] = new double[bins];
        }
        noise = new double[bins];
        previousGainH1 = new double[bins];
        previousGamma = new double[bins];
        isNoise = new bool[bins];
    }

    public void Reset()
    {
        isInitialized = false;
    }

    public void Process(ReadOnlySpan<double> power, Span<float> gain, double minGain, double sensitivity, bool canLearn)
    {
        // Until a learnable frame arrives there is no noise estimate, so gains stay at 1 and
        // nothing is learned.
        if (!isInitialized)
        {
            if (!canLearn)
            {
                gain.Fill(1);
                return;
            }

            Initialize(power);
        }

        if (canLearn) UpdateMinimumStatistics(power);

        var logMinGain = Math.Log(minGain);
        for (var k = 0; k < bins; k++)
        {
            // Noise is scaled by Beta and sensitivity and floored at Epsilon so gamma stays finite
            // when either is 0.
            var scaledNoise = Math.Max(Beta * noise[k] * sensitivity, Epsilon);
            var gamma = power[k] / scaledNoise;
            // Decision-directed prior SNR: mostly the previous frame's speech-present gain squared
            // times its posterior SNR, plus a small share of this frame's excess posterior SNR,
            // floored at XiMin.
            var priorSnr = Math.Max(
                AlphaDecisionDirected * previousGainH1[k] * previousGainH1[k] * previousGamma[k]
                + (1 - AlphaDecisionDirected) * Math.Max(gamma - 1, 0),
                XiMin);
            var likelihood = Math.Max(gamma * priorSnr / (1 + priorSnr), 1e-10);
            // Log of the LSA gain, capped at 0 so the gain never exceeds 1.
            var logH1Gain = Math.Min(Math.Log(priorSnr / (1 + priorSnr)) + 0.5 * ExponentialIntegral(likelihood), 0);
            var absenceProbability = SpeechAbsenceProbability(power[k], k);
            double probability;
            // Certain absence and certain presence are set directly; only values strictly between
            // use the Bayesian ratio, which divides by 1 - absenceProbability.
            if (absenceProbability >= 1)
            {
                probability = 0;
            }
            else if (absenceProbability <= 0)
            {
                probability = 1;
            }
            else
            {
                probability = 1 / (1 + absenceProbability
                        / (1 - absenceProbability) * (1 + priorSnr) * Math.Exp(-likelihood));
            }

            // Blending log gains gives a weighted geometric mean, and anything at or below the
            // floor returns minGain exactly.
            var expected = probability * logH1Gain + (1 - probability) * logMinGain;
            gain[k] = expected <= logMinGain ? (float)minGain : (float)Math.Exp(expected);
            previousGainH1[k] = Math.Exp(logH1Gain);
            previousGamma[k] = gamma;

            if (canLearn)
            {
                // The update rate moves from alphaD toward 1 as presence probability rises, so
                // bins likely to hold speech barely change the noise estimate.
                var alpha = alphaD + (1 - alphaD) * probability;
                noise[k] = alpha * noise[k] + (1 - alpha) * power[k];
            }
        }
    }

    /// <summary>
    /// Seeds smoothed powers, minima and history with the frequency-smoothed first frame and the
    /// noise with its raw power.
    /// </summary>
    private void Initialize(ReadOnlySpan<double> power)
    {
        SmoothByFrequency(power, null, smoothedByFrequency);
        for (var i = 0; i < bins; i++)
        {
            s[i] = sMin[i] = sSub[i] = smoothedByFrequency[i];
            sTilde[i] = sTildeMin[i] = sTildeSub[i] = smoothedByFrequency[i];
            for (var j = 0; j < SubWindowCount; j++)
            {
                sMinHistory[j][i] = smoothedByFrequency[i];
                sTildeMinHistory[j][i] = smoothedByFrequency[i];
            }
            noise[i] = power[i];
            previousGainH1[i] = 1;
            previousGamma[i] = 1;
        }
        subWindowFrameCount = 0;
        historyIndex = 0;
        isInitialized = true;
    }

    private void UpdateMinimumStatistics(ReadOnlySpan<double> power)
    {
        SmoothByFrequency(power, null, smoothedByFrequency);
        for (var k = 0; k < bins; k++)
        {
            // First pass: time-smooth the frequency-smoothed power and track its minimum over the
            // whole search (sMin) and the current sub-window (sSub).
            s[k] = alphaS * s[k] + (1 - alphaS) * smoothedByFrequency[k];
            sMin[k] = Math.Min(sMin[k], s[k]);
            sSub[k] = Math.Min(sSub[k], s[k]);
        }

        for (var k = 0; k < bins; k++)
        {
            var scaledMinimum = Math.Max(BMin * sMin[k], Epsilon);
            isNoise[k] = power[k] / scaledMinimum < Gamma0 && s[k] / scaledMinimum < Zeta0;
        }

        // Second pass averages only noise bins; if no bin has a noise neighbour, the tilde
        // statistics stay unchanged this frame.
        if (SmoothByFrequency(power, isNoise, smoothedByFrequency))
        {
            for (var k = 0; k < bins; k++)
            {
                sTilde[k] = alphaS * sTilde[k] + (1 - alphaS) * smoothedByFrequency[k];
                sTildeMin[k] = Math.Min(sTildeMin[k], sTilde[k]);
                sTildeSub[k] = Math.Min(sTildeSub[k], sTilde[k]);
            }
        }

        // At each sub-window end its minima enter the ring, the search minima become the minimum
        // over the ring, and sub-window minima restart from the current power, so a minimum can
        // rise again once old entries are overwritten.
        subWindowFrameCount++;
        if (subWindowFrameCount < subWindowFrames) return;

        subWindowFrameCount = 0;
        Array.Copy(sSub, sMinHistory[historyIndex], bins);
        Array.Copy(sTildeSub, sTildeMinHistory[historyIndex], bins);
        historyIndex = (historyIndex + 1) % SubWindowCount;
        for (var k = 0; k < bins; k++)
        {
            var minimum = double.MaxValue;
            var tildeMinimum = double.MaxValue;
            for (var i = 0; i < SubWindowCount; i++)
            {
                minimum = Math.Min(minimum, sMinHistory[i][k]);
                tildeMinimum = Math.Min(tildeMinimum, sTildeMinHistory[i][k]);
            }
            sMin[k] = minimum;
            sTildeMin[k] = tildeMinimum;
            sSub[k] = s[k];
            sTildeSub[k] = sTilde[k];
        }
    }

    /// <summary>
    /// Three-tap weights 0.25, 0.5, 0.25 over neighbours allowed by mask, divided by the weight
    /// used: at bin 0 without a mask the result is (0.5·P0 + 0.25·P1) / 0.75. A bin with no allowed
    /// neighbour keeps sTilde, and the return value says whether any bin had one.
    /// </summary>
    private bool SmoothByFrequency(ReadOnlySpan<double> power, bool[]? mask, double[] smoothed)
    {
        var hasUsableBin = false;
        for (var k = 0; k < bins; k++)
        {
            double weightedPower = 0, weight = 0;
            for (var offset = -1; offset <= 1; offset++)
            {
                var neighbor = k + offset;
                if (neighbor < 0 || neighbor >= bins) continue;
                if (mask != null && !mask[neighbor]) continue;

                var value = offset == 0 ? 0.5 : 0.25;
                weightedPower += value * power[neighbor];
                weight += value;
            }
            if (weight > 0)
            {
                smoothed[k] = weightedPower / weight;
                hasUsableBin = true;
            }
            else
            {
                smoothed[k] = sTilde[k];
            }
        }
        return hasUsableBin;
    }

    /// <summary>
    /// Returns 1 at or below the scaled minimum, 0 when power or smoothed power is clearly above
    /// it, and falls linearly between: gamma 2 gives (3 - 2) / 2 = 0.5.
    /// </summary>
    private double SpeechAbsenceProbability(double power, int k)
    {
        var scaledMinimum = Math.Max(BMin * sTildeMin[k], Epsilon);
        var gamma = power / scaledMinimum;
        if (s[k] / scaledMinimum >= Zeta0 || gamma >= Gamma1) return 0;
        if (gamma <= 1) return 1;
        return (Gamma1 - gamma) / 2;
    }

    /// <summary>
    /// Polynomial approximation of the exponential integral E1 up to 1 and a rational one times
    /// e^-x / x above; Process keeps x at least 1e-10 so the logarithm stays finite.
    /// </summary>
    private static double ExponentialIntegral(double x)
    {
        if (x <= 1)
        {
            return -Math.Log(x) - 0.57721566
                + x * (0.99999193 + x * (-0.24991055 + x * (0.05519968 + x * (-0.00976004 + x * 0.00107857))));
        }

        return Math.Exp(-x) / x
            * (x * x + 2.334733 * x + 0.250621) / (x * x + 3.330657 * x + 1.681534);
    }
}
