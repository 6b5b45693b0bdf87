/*
 * Samples a buffer at a fractional position by adding up the nearby samples, each multiplied by a
 * kernel weight taken from its distance to that position. The kernels are nearest-neighbour,
 * linear, and cubic with an adjustable A. GetValue first checks that the buffer has room for Taps
 * samples on each side of the position, then sums the samples whose indices run from the truncated
 * position minus Taps to the truncated position plus Taps.
 */
namespace YukkuriMovieMaker.Commons;

public class Interpolation
{
    public static double GetValue(IInterpolationAlgorithm algorithm, double position, Span<double> buffer)
    {
        // The buffer must hold at least two windows, so with Taps = 2 the length must be at least
        // 4.
        if (buffer.Length < algorithm.Taps * 2)
            throw new ArgumentOutOfRangeException(nameof(buffer) + ".Length must be " + algorithm.Taps * 2 + ". " + nameof(buffer) + ".Length is " + buffer.Length + ".");

        // The position must lie in [Taps, Length - Taps], so with Taps = 2 and length 10 it must
        // be between 2 and 8.
        if (buffer.Length - algorithm.Taps < position ||
            position < algorithm.Taps)
            throw new ArgumentException($"need more buffer. taps = {algorithm.Taps}, buffer.Length = {buffer.Length}, position = {position}");

        double value = 0;
        // With position 3.4 and Taps = 2, the sum covers indices 1 to 5 at distances 2.4, 1.4,
        // 0.4, 0.6 and 1.6. The cubic kernel gives index 1 a weight of 0.
        int start = Math.Max(0, (int)(position - algorithm.Taps));
        int end = Math.Min(buffer.Length - 1, (int)position + algorithm.Taps);
        for (int i = start; i <= end; i++)
            value += GetWeightedValue(algorithm, position, buffer[i], i);
        return value;
    }

    public static double GetWeightedValue(IInterpolationAlgorithm algorithm, double valuePosition, double buffer, double bufferPosition)
    {
        double distance = Math.Abs(bufferPosition - valuePosition);
        double weigh = algorithm.GetWeight(distance);
        return buffer * weigh;
    }
}

public class NearestNeighbor : IInterpolationAlgorithm
{
    public int Taps => 1;

    public double GetWeight(double distance)
    {
        // At exactly 0.5, both neighbours get weight 0.5, so a midpoint returns their average.
        return distance < 0.5 ? 1 : distance == 0.5 ? 0.5 : 0;
    }
}

public class Linear : IInterpolationAlgorithm
{
    public int Taps => 1;

    public double GetWeight(double distance)
    {
        // At position 3.25 the result is 0.75 * buffer[3] + 0.25 * buffer[4].
        return distance <= 1 ? 1 - distance : 0;
    }
}

/// https://ja.wikipedia.org/wiki/%E3%83%90%E3%82%A4%E3%82%AD%E3%83%A5%E3%83%93%E4%BC%9A%E9%97%B4#
public class Cubic : IInterpolationAlgorithm
{
    /// <summary>
    /// A shapes the cubic kernel's negative lobes and defaults to -0.5.
    /// </summary>
    public double A { get; set; } = -0.5;

    public int Taps => 2;

    public double GetWeight(double distance)
    {
        // The weight is 1 at distance 0 and 0 at distances 1 and 2 for any A, so an integer
        // position returns that sample unchanged.
        if (distance < 1)
            return (A + 2) * Math.Pow(distance, 3) - (A + 3) * Math.Pow(distance, 2) + 1;
        else if (distance < 2)
            return A * Math.Pow(distance, 3) - 5 * A * Math.Pow(distance, 2) + 8 * A * distance - 4 * A;
        else
            return 0;
    }
}
