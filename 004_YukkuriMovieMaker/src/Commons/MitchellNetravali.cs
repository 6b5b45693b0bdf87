/*
 * Mitchell–Netravali cubic filter weight by distance, with tunable B and C; the weight is zero
 * from distance 2 on, matching Taps of 2.
 */
using System;

namespace YukkuriMovieMaker.Commons;

public class MitchellNetravali : IInterpolationAlgorithm
{
    public int Taps => 2;
    public double B { get; set; } = 0.262;
    public double C { get; set; } = 0.369;

    public double GetWeight(double distance)
    {
        // At distance 0 the weight is (6 − 2B)/6, which is about 0.913 with the default B.
        if (distance < 1)
        {
            return ((12 - 9 * B - 6 * C) * Math.Pow(distance, 3)
                + (-18 + 12 * B + 6 * C) * Math.Pow(distance, 2)
                + (6 - 2 * B)) / 6;
        }
        else if (distance < 2)
        {
            return ((-B - 6 * C) * Math.Pow(distance, 3)
                + (6 * B + 30 * C) * Math.Pow(distance, 2)
                + (-12 * B - 48 * C) * Math.Pow(distance, 1)
                + (8 * B + 24 * C)) / 6;
        }
        else
        {
            return 0.0;
        }
    }
}
