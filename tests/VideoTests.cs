using System.Collections.Immutable;
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class VideoTests
{
    static DrawDescription Desc(Vector3 draw, Vector2 center, float zoom, float rotationZ, bool invert) =>
        new(draw, center, new Vector2(zoom, zoom), new Vector3(0, 0, rotationZ), Matrix4x4.Identity,
            InterpolationMode.Linear, 1d, invert, ImmutableList<VideoEffectController>.Empty);

    static Vector2 Project(Matrix4x4 m, Vector3 p)
    {
        var v = Vector4.Transform(new Vector4(p, 1), m);
        return new Vector2(v.X / v.W, v.Y / v.W);
    }

    [Fact]
    public void DrawingTransformPlacesCenterAtDrawPointThenZoomsAndRotates()
    {
        var m = DrawingEffect.CreateTransform(Desc(new(100, 50, 0), new(10, 0), 2, 90, false));
        var center = Project(m, new(10, 0, 0));
        Assert.Equal(100, center.X, 3);
        Assert.Equal(50, center.Y, 3);
        // one pixel right of the center: zoomed to 2, turned 90 degrees, so it lands 2 below
        var right = Project(m, new(11, 0, 0));
        Assert.Equal(100, right.X, 3);
        Assert.Equal(52, right.Y, 3);
    }

    [Fact]
    public void DrawingTransformFlipsWhenInvertedAndShrinksWithDepth()
    {
        var flipped = Project(DrawingEffect.CreateTransform(Desc(default, default, 1, 0, true)), new(5, 0, 0));
        Assert.Equal(-5, flipped.X, 3);
        // at z = PerspectiveDepth the picture is twice as far from the eye: half the size
        var far = Project(DrawingEffect.CreateTransform(Desc(new(0, 0, DrawingEffect.PerspectiveDepth), default, 1, 0, false)), new(10, 0, 0));
        Assert.Equal(5, far.X, 3);
    }

    [Fact]
    public void DrawingTransformPutsTheEyeWhereTheFieldOfViewSays()
    {
        var desc = Desc(new(0, 0, 500), default, 1, 0, false);
        // eye 500 away: a picture 500 behind the screen is twice as far, half the size
        Assert.Equal(5, Project(DrawingEffect.CreateTransform(desc with { PerspectiveDistance = 500 }), new(10, 0, 0)).X, 3);
        // infinity is orthographic: no shrinking with depth
        Assert.Equal(10, Project(DrawingEffect.CreateTransform(desc with { PerspectiveDistance = float.PositiveInfinity }), new(10, 0, 0)).X, 3);
        // a fixed camera keeps the eye at 1000, and a distance of 2000 doubles the screen plane
        var fixedCamera = Desc(default, default, 1, 0, false) with { PerspectiveDistance = 2000, FovMode = CameraFovMode.FixedCamera };
        Assert.Equal(20, Project(DrawingEffect.CreateTransform(fixedCamera), new(10, 0, 0)).X, 3);
    }

    [Fact]
    public void BillboardKeepsThePictureFacingTheCamera()
    {
        var turned = Desc(default, default, 1, 0, false) with { Camera = Matrix4x4.CreateRotationY(MathF.PI / 2) };
        // seen edge-on without a billboard
        Assert.Equal(0, Project(DrawingEffect.CreateTransform(turned), new(10, 0, 0)).X, 3);
        Assert.Equal(10, Project(DrawingEffect.CreateTransform(turned with { Billboard = BillboardMode.Spherical }), new(10, 0, 0)).X, 3);
        Assert.Equal(10, Project(DrawingEffect.CreateTransform(turned with { Billboard = BillboardMode.Cylindrical }), new(10, 0, 0)).X, 3);
        // tilted about X: only the spherical billboard turns back
        var tilted = turned with { Camera = Matrix4x4.CreateRotationX(MathF.PI / 3) };
        Assert.Equal(10, Project(DrawingEffect.CreateTransform(tilted with { Billboard = BillboardMode.Spherical }), new(0, 10, 0)).Y, 3);
        Assert.NotEqual(10, Project(DrawingEffect.CreateTransform(tilted with { Billboard = BillboardMode.Cylindrical }), new(0, 10, 0)).Y, 1);
    }

    [Fact]
    public void RandomLineAxisRangeCoversImageAndScreen()
    {
        // a 100-wide image at x 300..400 lies inside a 1920x1080 screen: the range is the screen width
        Assert.Equal((-960f, 1920f), RandomLineCustomEffect.CalculateAxisRange(new Vortice.RawRect(300, -2000, 400, 2000), true, new System.Drawing.Size(1920, 1080)));
        // horizontal lines use Y: the tall image reaches beyond the screen on both sides
        Assert.Equal((-2000f, 4000f), RandomLineCustomEffect.CalculateAxisRange(new Vortice.RawRect(300, -2000, 400, 2000), false, new System.Drawing.Size(1920, 1080)));
    }

    [Fact]
    public void MeshDeformationLastPointLeavesTheGridCountsAlone()
    {
        // The constant buffer of a 32x32 mesh with its point 1024 set as well.
        var type = typeof(MeshDeformation).GetNestedType("EffectImpl", System.Reflection.BindingFlags.NonPublic)!
            .GetNestedType("ConstantBuffer", System.Reflection.BindingFlags.NonPublic)!;
        var buffer = Activator.CreateInstance(type)!;
        type.GetField("Horizontal")!.SetValue(buffer, 32);
        type.GetField("Vertical")!.SetValue(buffer, 32);
        type.GetField("P1024")!.SetValue(buffer, new Vector2(5, 7));
        Assert.Equal(32, type.GetField("Horizontal")!.GetValue(buffer));
        Assert.Equal(32, type.GetField("Vertical")!.GetValue(buffer));
        Assert.Equal(new Vector2(5, 7), type.GetField("P1024")!.GetValue(buffer));
    }
}
