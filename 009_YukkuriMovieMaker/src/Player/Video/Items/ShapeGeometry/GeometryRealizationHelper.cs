/*
 * Builds Direct2D geometry realizations for a stroke clipped to a mask shape, with a layer-based
 * way to draw without a realization. GetMode chooses between no realization, filling the mask
 * outright when the stroke would cover all of it, and intersecting the widened stroke with the
 * mask. Create carries out the chosen mode. Create and DrawLegacy both widen the stroke to twice
 * strokeThickness, so a stroke centred on the mask's outline keeps a band of strokeThickness
 * inside the mask.
 */
using System.Drawing;
using Size = System.Drawing.Size;
using System.Numerics;
using SharpGen.Runtime;
using Vortice;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry;

internal static class GeometryRealizationHelper
{
    internal const float FlatteningTolerance = 0.25f;

    /// <summary>
    /// Above scale 1 the tolerance shrinks in half-octave steps, with log2 of the scale rounded up
    /// to a multiple of 0.5. A scale of 3 (log2 ≈ 1.585) gives 2^2 = 4 and a tolerance of 0.0625.
    /// Non-finite scales and scales up to 1 keep 0.25.
    /// </summary>
    internal static float GetFlatteningTolerance(float renderScale)
    {
        if (!float.IsFinite(renderScale) || renderScale <= 1.0f)
            return FlatteningTolerance;

        var coarseScale = MathF.Pow(2.0f, MathF.Ceiling(MathF.Log2(renderScale) * 2.0f) / 2.0f);
        return FlatteningTolerance / coarseScale;
    }

    /// <summary>
    /// Falls back to a screen-sized rectangle centred on the origin when the geometry is null or
    /// its bounds are non-finite or empty. A 1920x1080 screen gives (-960, -540, 960, 540), and a
    /// side of 0 counts as 1.
    /// </summary>
    internal static RawRectF GetSafeBounds(ID2D1Geometry? geometry, Size screenSize)
    {
        if (geometry is not null)
        {
            var bounds = geometry.GetBounds();
            if (float.IsFinite(bounds.Left) && float.IsFinite(bounds.Top) && float.IsFinite(bounds.Right) && float.IsFinite(bounds.Bottom)
                && bounds.Right > bounds.Left && bounds.Bottom > bounds.Top)
                return bounds;
        }

        var halfWidth = Math.Max(1, screenSize.Width) / 2.0f;
        var halfHeight = Math.Max(1, screenSize.Height) / 2.0f;
        return new RawRectF(-halfWidth, -halfHeight, halfWidth, halfHeight);
    }

    internal static GeometryRealizationMode GetMode(
        ID2D1Geometry? maskGeometry,
        ID2D1Geometry? strokeGeometry,
        float strokeThickness,
        float flatteningTolerance = FlatteningTolerance)
    {
        // No realization is made without both geometries and a positive thickness.
        if (maskGeometry is null || strokeGeometry is null || strokeThickness <= 0.0f)
            return GeometryRealizationMode.None;

        // Filling the mask outright is chosen only when the stroke and mask are the same object
        // and the stroke is thick enough to cover the whole shape.
        if (ReferenceEquals(maskGeometry, strokeGeometry) && IsCompletelyFilled(maskGeometry, strokeThickness, flatteningTolerance))
            return GeometryRealizationMode.FilledGeometry;

        return GeometryRealizationMode.WidenedIntersection;
    }

    internal static ID2D1GeometryRealization? Create(
        IGraphicsDevicesAndContext devices,
        ID2D1Geometry? maskGeometry,
        ID2D1Geometry? strokeGeometry,
        float strokeThickness,
        ID2D1StrokeStyle? strokeStyle,
        GeometryRealizationMode mode,
        float flatteningTolerance = FlatteningTolerance)
    {
        if (mode == GeometryRealizationMode.None)
            return null;
        // A mode other than None with a missing geometry is a caller error, so it throws instead
        // of returning null.
        if (maskGeometry is null || strokeGeometry is null)
            throw new InvalidOperationException("実体化するジオメトリがありません。");

        if (mode == GeometryRealizationMode.FilledGeometry)
            return devices.DeviceContext.CreateFilledGeometryRealization(maskGeometry, flatteningTolerance);

        // Both temporary path geometries are disposed at the end of the method, after the
        // realization has been made from them.
        using var widenedStroke = devices.D2D.Factory.CreatePathGeometry();
        using (var sink = widenedStroke.Open())
        {
            // Winding fill keeps overlapping parts of the widened outline filled instead of
            // cancelling them out.
            ConfigureWidenSink(sink);
            // If Widen fails with a SharpGen error, null is returned and no realization is made.
            try
            {
                strokeGeometry.Widen(strokeThickness * 2.0f, strokeStyle, null, flatteningTolerance, sink);
            }
            catch (SharpGenException)
            {
                return null;
            }
            sink.Close();
        }

        using var mask = devices.D2D.Factory.CreatePathGeometry();
        using (var sink = mask.Open())
        {
            // A failed intersection is handled the same way and also returns null.
            try
            {
                widenedStroke.CombineWithGeometry(maskGeometry, CombineMode.Intersect, null, flatteningTolerance, sink);
            }
            catch (SharpGenException)
            {
                return null;
            }
            sink.Close();
        }

        return devices.DeviceContext.CreateFilledGeometryRealization(mask, flatteningTolerance);
    }

    internal static void ConfigureWidenSink(ID2D1GeometrySink sink)
    {
        sink.SetFillMode(FillMode.Winding);
    }

    internal static void DrawLegacy(
        ID2D1DeviceContext deviceContext,
        ID2D1Geometry? maskGeometry,
        ID2D1Geometry? strokeGeometry,
        ID2D1Brush? brush,
        float strokeThickness,
        ID2D1StrokeStyle? strokeStyle)
    {
        // Nothing is drawn for a zero or negative thickness.
        if (strokeThickness <= 0.0f)
            return;

        // The layer clips drawing to maskGeometry. Its content bounds cover all float space, so
        // only the mask limits the stroke.
        deviceContext.PushLayer(
            new LayerParameters1
            {
                GeometricMask = maskGeometry,
                MaskTransform = Matrix3x2.Identity,
                Opacity = 1.0f,
                ContentBounds = new RawRectF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue)
            },
            null);

        deviceContext.DrawGeometry(strokeGeometry, brush, strokeThickness * 2.0f, strokeStyle);
        deviceContext.PopLayer();
    }

    private static bool IsCompletelyFilled(ID2D1Geometry geometry, float strokeThickness, float flatteningTolerance)
    {
        var bounds = geometry.GetBounds();
        var width = bounds.Right - bounds.Left;
        var height = bounds.Bottom - bounds.Top;
        // A stroke reaching strokeThickness inward covers the shape when it exceeds half the
        // smaller side plus the tolerance. A 100x40 box with tolerance 0.25 needs a thickness
        // above 20.25.
        return float.IsFinite(width) && float.IsFinite(height) && width > 0.0f && height > 0.0f
               && strokeThickness > MathF.Min(width, height) / 2.0f + flatteningTolerance;
    }
}
