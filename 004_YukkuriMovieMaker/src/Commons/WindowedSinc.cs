/*
 * Windowed-sinc interpolation weights: a sinc scaled by Fc, times a window that each subclass
 * supplies, and zero from Taps on. Lanczos, Blackman and generalized Hamming/Hann windows are
 * provided.
 */
using System;

namespace YukkuriMovieMaker.Commons;

public abstract class WindowedSinc : IInterpolationAlgorithm
{
    protected abstract double Window(double x);
    public int Taps { get; set; } = 4;
    public double Fc { get; set; } = 1;

    public double GetWeight(double distance)
    {
        if (distance < Taps)
        {
            // Maps distance 0..Taps to 0.5..1, the right half of a window defined over 0..1; for
            // example, Taps 4 and distance 2 give 0.75.
            return Sinc(distance * Fc) * Window(distance / Taps / 2 + 0.5);
        }
        else
        {
            return 0.0;
        }
    }

    protected static double Sinc(double x)
    {
        // Returns the limit of sin(πx)/(πx) at 0, avoiding division by zero.
        if (x == 0)
        {
            return 1.0;
        }
        else
        {
            return Math.Sin(x * Math.PI) / (x * Math.PI);
        }
    }
}

public class Lanczos : WindowedSinc
{
    protected override double Window(double x)
    {
        // Maps 0.5..1 back to 0..1, which gives sinc(distance / Taps).
        return Sinc((x - 0.5) * 2);
    }
}

public class Blackman : WindowedSinc
{
    protected override double Window(double x)
    {
        return (1 - A) / 2 - 0.5 * Math.Cos(Math.Tau * x) + A / 2 * Math.Cos(2 * Math.Tau * x);
    }
    public double A { get; set; } = 0.16;
}

public class GeneralizedHamming : WindowedSinc
{
    protected override double Window(double x)
    {
        return A - (1 - A) * Math.Cos(Math.Tau * x);
    }
    public double A { get; set; } = 0.5;
    
    public static GeneralizedHamming CreateHamming() => new GeneralizedHamming(){ A = 0.54 };
    public static GeneralizedHamming CreateHanning() => new GeneralizedHamming(){ A = 0.5 };
}
