/*
 * Breaks the input image into a grid of jittered four-cornered pieces that scatter in 3D during an
 * item's in and/or out window, and draws them in place of the input. Update measures how far the
 * current time is from the intact state and lays out the grid from a seeded random sequence. It
 * moves each visible piece through the piece, pieceTransform chain into a fresh bitmap.
 * CreateEffect must run first, because Update uses the effects it builds and treats them as
 * non-null. The centering effect is the output and receives either the raw input or that bitmap.
 */
using System.Drawing;
using System.Numerics;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects;

internal class InOutCrashEffect : VideoEffectProcessorBase
{
    private readonly YukkuriMovieMaker.Project.Effects.InOutCrashEffect item;
    private AffineTransform2D? inputCache;
    private YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Piece? piece;
    private Transform3D? pieceTransform;
    private ID2D1Bitmap1? bitmap;
    private AffineTransform2D? centering;
    private readonly IGraphicsDevicesAndContext devices;
    /// <summary>
    /// Makes Update apply the interpolation modes on its first animated call even if they equal the
    /// fields' default values.
    /// </summary>
    private bool isFirst;
    private AffineTransform2DInterpolationMode interpolationMode2d;
    private Transform3DInterpolationMode interpolationMode3d;

    public InOutCrashEffect(YukkuriMovieMaker.Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.InOutCrashEffect item) : base(devices)
    {
        this.item = item;
        this.isFirst = true;
        this.devices = devices;
    }

    public override YukkuriMovieMaker.Player.Video.DrawDescription Update(YukkuriMovieMaker.Player.Video.EffectDescription effectDescription)
    {
        if (IsPassThroughEffect)
        {
            return effectDescription.DrawDescription;
        }

        var dc = devices.DeviceContext;

        var rect = devices.DeviceContext.GetImageLocalBounds(input);

        var frame = effectDescription.ItemPosition.Frame;
        var length = effectDescription.ItemDuration.Frame;
        var fps = effectDescription.FPS;

        var is_in = item.IsInEffect;
        var is_out = item.IsOutEffect;
        // Size is the cell edge in pixels, floored at 10. The percentage settings below are turned
        // into fractions.
        var size = double.Max(10, item.Size);
        var flySpeed = item.FlySpeed / 100.0;
        var fallSpeed = item.FallSpeed / 100.0;
        var delay = item.Delay / 100.0;
        var impact = item.Impact / 100.0;
        var rndRot = item.RandomRotate / 100.0;
        var rndVec = item.RandomVector / 100.0;
        var rate = item.PlaybackRate / 100.0;

        var vector = new Vector3(
            (float)item.X.GetValue(frame, length, fps),
            (float)item.Y.GetValue(frame, length, fps),
            (float)item.Z.GetValue(frame, length, fps));

        var frame_diff_time_in = effectDescription.ItemPosition.Time;
        var frame_diff_time_out = effectDescription.ItemDuration.Time;
        var time_in = TimeSpan.FromSeconds(item.EffectTimeSeconds);

        // Both values are distances from the intact image. With EffectTimeSeconds 0.5, an
        // in-effect at 0.2s gives 0.3s. An out-effect at 2.8s of a 3s item gives 2.8 - 3 + 0.5 =
        // 0.3s. Outside the windows, both are zero.
        var time_diff_in = (is_in && frame_diff_time_in < time_in) ? (time_in - effectDescription.ItemPosition.Time) : TimeSpan.Zero;
        var time_diff_out = (is_out && (frame_diff_time_out - frame_diff_time_in) < time_in) ? (frame_diff_time_in - frame_diff_time_out + time_in) : TimeSpan.Zero;

        // The larger of the two distances is used, scaled by PlaybackRate. Zero means no piece has
        // moved yet.
        var diff_time = time_diff_in < time_diff_out ? time_diff_out * rate : time_diff_in * rate;

        var interpolationMode2d = YukkuriMovieMaker.Player.Video.InterpolationModeEx.ToTransform2D(effectDescription.DrawDescription.ZoomInterpolationMode);
        var interpolationMode3d = YukkuriMovieMaker.Player.Video.InterpolationModeEx.ToTransform3D(effectDescription.DrawDescription.ZoomInterpolationMode);

        // Outside the animation, any earlier bitmap is detached and disposed, and the input passes
        // through centering unchanged.
        if (diff_time == TimeSpan.Zero)
        {
            if (this.bitmap != null)
            {
                centering!.SetInput(0, null, true);
                disposer.RemoveAndDispose(ref bitmap);
            }
            centering!.SetInput(0, input, true);

            centering!.TransformMatrix = Matrix3x2.Identity;

            return effectDescription.DrawDescription;
        }

        // Interpolation modes are pushed to the effects only on the first animated call or when
        // the zoom mode changes. The cached fields are updated at the end of the method.
        if (isFirst || this.interpolationMode2d != interpolationMode2d || this.interpolationMode3d != interpolationMode3d)
        {
            inputCache!.InterPolationMode = interpolationMode2d;
            centering!.InterPolationMode = interpolationMode2d;
            pieceTransform!.InterPolationMode = interpolationMode3d;
        }

        float w = rect.Right - rect.Left;
        float h = rect.Bottom - rect.Top;

        // This gives grid points per axis, one more than the cell count. For w=100 and size=30,
        // ceil(3.33)+1 = 5 points, or 4 cells. The clamp caps the grid at 256 points per axis.
        int countX = Math.Clamp((int)Math.Ceiling(w / size) + 1, 1, 256);
        int countY = Math.Clamp((int)Math.Ceiling(h / size) + 1, 1, 256);

        // The seed comes from the item's hash code rather than the frame, so the same layout and
        // motion repeat each frame while that hash stays the same. The draw order from rnd, grid
        // points first and then each Piece constructor, also fixes the result.
        var rnd = new Random(item.GetHashCode());

        var rects = new PointF[countX, countY];

        for (int x = 0; x < countX; x++)
        {
            for (int y = 0; y < countY; y++)
            {
                // Edge points are pinned to the bounds so the pieces cover the image exactly.
                // Inner points are jittered within one cell, with the grid centred on the image.
                // With the numbers above, the offset is (150-100)/2 = 25, so x=1 lands between
                // Left+5 and Left+35.
                var rect_x = x == 0 ? rect.Left : x == countX - 1 ? rect.Right : MathF.Floor((float)(size * rnd.NextDouble() + size * x + rect.Left - (countX * size - w) / 2.0));
                var rect_y = y == 0 ? rect.Top : y == countY - 1 ? rect.Bottom : MathF.Floor((float)(size * rnd.NextDouble() + size * y + rect.Top - (countY * size - h) / 2.0));
                rects[x, y] = new PointF(rect_x, rect_y);
            }
        }

        // This is the larger distance of the top-left and bottom-right corners from the origin,
        // handed to each piece.
        var rect_tl = new Vector2(rect.Left, rect.Top).Length();
        var rect_br = new Vector2(rect.Right, rect.Bottom).Length();
        var rect_max = Math.Max(rect_tl, rect_br);

        var pieces = new List<Piece>();
        for (int x = 0; x < countX - 1; x++)
        {
            for (int y = 0; y < countY - 1; y++)
            {
                // The corners run clockwise from top-left, so neighbouring quads share their edge
                // points. Quads judged off-screen are dropped.
                var points = new PointF[] { rects[x, y], rects[x + 1, y], rects[x + 1, y + 1], rects[x, y + 1] };
                var center_point = new Vector3(points.Sum(p => p.X) / 4f, points.Sum(p => p.Y) / 4f, 0);

                var p = new Piece(points, diff_time, center_point, vector, rect_max, rnd, size, flySpeed, fallSpeed, delay, impact, rndRot, rndVec, effectDescription.DrawDescription.Camera);
                if (p.IsDisplayOnScreen(effectDescription.ScreenSize, effectDescription.DrawDescription))
                {
                    pieces.Add(p);
                }
            }
        }

        // The union starts inverted, so an empty piece list leaves it inverted. The check below
        // then replaces it with a 2×2 rectangle around the origin.
        var transformed_rect = new Vortice.RawRectF(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);
        foreach (var piece in pieces)
        {
            var p_rect = piece.GetTransformedRect();
            transformed_rect = new Vortice.RawRectF(
                Math.Min(p_rect.Left, transformed_rect.Left),
                Math.Min(p_rect.Top, transformed_rect.Top),
                Math.Max(p_rect.Right, transformed_rect.Right),
                Math.Max(p_rect.Bottom, transformed_rect.Bottom));
        }

        if (transformed_rect.Right < transformed_rect.Left || transformed_rect.Bottom < transformed_rect.Top || float.IsInfinity(transformed_rect.Left) || float.IsInfinity(transformed_rect.Top) || float.IsInfinity(transformed_rect.Right) || float.IsInfinity(transformed_rect.Bottom))
        {
            transformed_rect = new Vortice.RawRectF(-1, -1, 1, 1);
        }

        if (this.bitmap != null)
        {
            centering!.SetInput(0, null, true);
            disposer.RemoveAndDispose(ref bitmap);
        }
        var maxBitmapSize = ((ID2D1RenderTarget)devices.DeviceContext).MaximumBitmapSize;
        // The bitmap spans the union of the transformed pieces. Each side is capped at the
        // device's maximum bitmap size and raised to 1 if it is not positive.
        var size2 = new System.Drawing.Size(Math.Min(maxBitmapSize, (int)(transformed_rect.Right - transformed_rect.Left)), Math.Min(maxBitmapSize, (int)(transformed_rect.Bottom - transformed_rect.Top)));
        if (size2.Width <= 0 || size2.Height <= 0) size2 = new System.Drawing.Size(1, 1);
        bitmap = devices.DeviceContext.CreateEmptyBitmap(size2.Width, size2.Height, BitmapOptions.Target, Vortice.DXGI.Format.B8G8R8A8_UNorm, 4);
        disposer.Collect(bitmap);


        dc.Target = bitmap;
        // The piece effect's Output reference obtained here is released when drawing ends.
        // pieceTransform already takes that output as its input.
        using (piece!.Output)
        {
            dc.BeginDraw();
            foreach (var i in pieces)
            {
                piece.P1 = i.Points[0].ToVector2();
                piece.P2 = i.Points[1].ToVector2();
                piece.P3 = i.Points[2].ToVector2();
                piece.P4 = i.Points[3].ToVector2();
                // Each piece's matrix is shifted by the union's top-left so the drawing lands
                // inside the bitmap. Centering shifts it back afterwards.
                pieceTransform!.TransformMatrix = i.Matrix * Matrix4x4.CreateTranslation(-transformed_rect.Left, -transformed_rect.Top, 0);
                dc.DrawImage(pieceTransform, InterpolationMode.Linear, CompositeMode.SourceOver);
            }
            dc.EndDraw();
        }
        // The target is cleared so the context stops drawing into the bitmap before it becomes
        // centering's input.
        dc.Target = null;
        centering!.SetInput(0, bitmap, true);

        centering!.TransformMatrix = Matrix3x2.CreateTranslation(transformed_rect.Left, transformed_rect.Top);

        isFirst = false;

        this.interpolationMode2d = interpolationMode2d;
        this.interpolationMode3d = interpolationMode3d;

        // The camera was passed into every piece's matrix above, so it is reset to identity in the
        // returned description.
        return effectDescription.DrawDescription with
        {
            Camera = Matrix4x4.Identity,
        };
    }

    /// <summary>
    /// Builds the chain inputCache → piece → pieceTransform, plus a separate centering effect whose
    /// output is returned. If the piece effect is unavailable, it disposes it and returns null,
    /// with no other effects created. Each effect is registered with the disposer, and the
    /// temporary Output references are released once they have been set as inputs.
    /// </summary>
    protected override ID2D1Image CreateEffect(YukkuriMovieMaker.Commons.IGraphicsDevicesAndContext devices)
    {
        piece = new YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Piece(devices);
        if (!piece.IsEnabled)
        {
            piece.Dispose();
            piece = null;
            return null!;
        }
        disposer.Collect(piece);

        inputCache = new AffineTransform2D(devices.DeviceContext)
        {
            Cached = true
        };
        disposer.Collect(inputCache);

        pieceTransform = new Transform3D(devices.DeviceContext);
        disposer.Collect(pieceTransform);
        centering = new AffineTransform2D(devices.DeviceContext);
        disposer.Collect(centering);

        using (var o = inputCache.Output)
        {
            piece.SetInput(0, o, true);
        }
        using (var o = piece.Output)
        {
            pieceTransform.SetInput(0, o, true);
        }

        var output = centering.Output;
        disposer.Collect(output);
        return output;
    }

    /// <summary>
    /// The incoming image is attached straight to the piece effect. Update reads the same input for
    /// its bounds and for pass-through.
    /// </summary>
    protected override void setInput(ID2D1Image? input)
    {
        this.piece?.SetInput(0, input, true);
    }

    /// <summary>
    /// Detaches every stage's input so the chain holds no images. Centering is cleared with the
    /// last argument false, unlike the others.
    /// </summary>
    protected override void ClearEffectChain()
    {
        inputCache?.SetInput(0, null, true);
        piece?.SetInput(0, null, true);
        pieceTransform?.SetInput(0, null, true);
        centering?.SetInput(0, null, false);
    }
}
