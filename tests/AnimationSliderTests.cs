/*
 * Checks that reversing an ease-in Bézier curve mirrors it through its centre, and that reversing
 * twice gives back the same points. Each reversal must raise Changed once. Every test builds fresh
 * curves from EaseIn, so no points are shared between the original and the reversed curve.
 */
using System.Numerics;
using YukkuriMovieMaker.Commons;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class BezierAnimationReverseTests
{
    /// <summary>
    /// Returns a new curve on each call, running from (0,0) with an outgoing handle (0.6,0) to
    /// (1,1) with an incoming handle (-0.1,-0.1).
    /// </summary>
    static BezierAnimation EaseIn() => new()
    {
        Points = [
            new BezierAnimationPoint(new Vector2(0, 0), Vector2.Zero, new Vector2(0.6f, 0)),
            new BezierAnimationPoint(new Vector2(1, 1), new Vector2(-0.1f, -0.1f), Vector2.Zero),
        ],
    };

    [Theory]
    [InlineData(0.1)]
    [InlineData(0.3)]
    [InlineData(0.5)]
    [InlineData(0.8)]
    public void Reverse_TurnsTheCurveHalfAroundTheCentre(double rate)
    {
        var original = EaseIn();
        var reversed = EaseIn();
        reversed.Reverse();

        // Reversal maps f(x) to 1 − f(1 − x). At rate 0.3, the reversed value must equal 1 minus
        // the original value at 0.7, to three decimals.
        Assert.Equal(1 - original.GetAnimation(1 - rate), reversed.GetAnimation(rate), 3);
    }

    [Fact]
    public void Reverse_Twice_GivesTheSamePoints_AndRaisesChanged()
    {
        var bezier = EaseIn();
        var changes = 0;
        bezier.Changed += (_, _) => changes++;

        bezier.Reverse();
        Assert.Equal(new Vector2(0, 0), bezier.Points[0].Point);
        // The end point's incoming handle (-0.1,-0.1) becomes the first point's outgoing handle,
        // negated to (0.1,0.1).
        Assert.Equal(new Vector2(0.1f, 0.1f), bezier.Points[0].ControlPoint2);
        bezier.Reverse();

        Assert.Equal(2, changes);
        var expected = EaseIn().Points;
        for (var i = 0; i < expected.Count; i++)
        {
            Assert.Equal(expected[i].Point, bezier.Points[i].Point);
            Assert.Equal(expected[i].ControlPoint1, bezier.Points[i].ControlPoint1);
            Assert.Equal(expected[i].ControlPoint2, bezier.Points[i].ControlPoint2);
        }
    }
}
