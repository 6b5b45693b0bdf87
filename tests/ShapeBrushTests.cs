using System.Reflection;
using YukkuriMovieMaker.Brush;
using YukkuriMovieMaker.Shape;
using YukkuriMovieMaker.Shape.AudioSpectrum;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ShapeBrushTests
{
    [Fact]
    public void RegularPolygonGivesApothemAndCentralAngle()
    {
        // A square of side 2 has radius √2, apothem 1, and 90° between sides.
        var square = RegularPolygon.FromSideLength(4, 2);
        Assert.Equal(Math.Sqrt(2), square.Radius, 9);
        Assert.Equal(1, square.GetSideToCenter(), 9);
        Assert.Equal(Math.PI / 2, square.GetSideAngle(), 9);
        // A regular pentagon of radius 1: apothem cos 36°.
        Assert.Equal(Math.Cos(Math.PI / 5), RegularPolygon.FromRadius(5, 1).GetSideToCenter(), 9);
    }

    [Fact]
    public void LineCustomDashPatternOfZerosEnds()
    {
        // A custom pattern "0,0" expanded as LineShapeSource does for a line of 20 stroke widths
        // drawn to 50%: the budget of 10 is never used up by the pattern itself.
        const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Static;
        var parse = typeof(LineShapeSource).GetMethod("ParseDashPattern", Any)!;
        var create = typeof(LineShapeSource).GetMethod("CreateDashElement", Any)!;
        var elements = (float[])parse.Invoke(null, ["0,0"])!;
        var dashes = (IEnumerable<float>)create.Invoke(null, [elements, 20f, 0.5f])!;

        Assert.Equal([0f, 30f, 0f, 30f], dashes.Take(100).ToArray());
    }
}
