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
    public void CubicBezierSegmentsJoinNeighboursAndCloseTheLoop()
    {
        // Two points 100 apart on the x axis, handles along 0° with lengths 10 and 20.
        var a = new CubicBezierLineShapePoint(new LineShapePoint(0, 0), 0, 10, 20);
        var b = new CubicBezierLineShapePoint(new LineShapePoint(100, 0), 0, 30, 40);
        var cache = new[] { new CubicBezierLineShapePointCache(a, 0, 1, 30), new CubicBezierLineShapePointCache(b, 0, 1, 30) };

        var open = CubicBezierLineShapePointCache.ToBezierSegments(cache, false, out var start);
        Assert.Equal(new System.Numerics.Vector2(0, 0), start);
        var seg = Assert.Single(open);
        Assert.Equal(new System.Numerics.Vector2(20, 0), seg.Point1);
        Assert.Equal(new System.Numerics.Vector2(70, 0), seg.Point2);
        Assert.Equal(new System.Numerics.Vector2(100, 0), seg.Point3);

        var closed = CubicBezierLineShapePointCache.ToBezierSegments(cache, true, out _);
        Assert.Equal(2, closed.Length);
        Assert.Equal(new System.Numerics.Vector2(140, 0), closed[1].Point1);
        Assert.Equal(new System.Numerics.Vector2(-10, 0), closed[1].Point2);
        Assert.Equal(new System.Numerics.Vector2(0, 0), closed[1].Point3);
    }

    [Fact]
    public void ExtendModeMapsToDirect2D()
    {
        Assert.Equal(Vortice.Direct2D1.ExtendMode.Wrap, ExtendMode.Wrap.ToD2DExtendMode());
        Assert.Equal(Vortice.Direct2D1.ExtendMode.Mirror, ExtendModeEx.ToD2DExtendMode(ExtendMode.Mirror));
        Assert.Equal(Vortice.Direct2D1.ExtendMode.Clamp, ExtendMode.Clamp.ToD2DExtendMode());
    }
}
