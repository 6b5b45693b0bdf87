/*
 * Draws the color-spot gradient through a custom Direct2D effect, next to a CPU routine for
 * inverse-distance color weighting. The brush source feeds a transparent Flood image into the
 * ColorSpotGradient effect and wraps the effect output in a clamped image brush. On each Update it
 * samples the parameter at the current frame and packs spot positions and premultiplied colors
 * into a byte buffer. It pushes only the effect properties whose values changed and reports
 * whether any did. If the effect is not enabled, a transparent solid brush is used instead and
 * Update always returns false.
 */
using System.Numerics;
using System.Runtime.InteropServices;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Plugin.Brush;
using Color = System.Windows.Media.Color;

namespace YukkuriMovieMaker.Brush
{
    /// <summary>
    /// Record-struct equality compares Position and Color by value, which lets Update detect spot
    /// changes with SequenceEqual.
    /// </summary>
    internal readonly record struct ColorSpotSnapshot(Vector2 Position, Color Color);

    internal static class ColorSpotGradientMath
    {
        public const int MaxSpotCount = 64;
        public const float Epsilon = 0.005f;
        public const float MinimumReferenceLength = 1f;
        /// <summary>
        /// Eight 4-byte floats per spot: X, Y, two zeros, then premultiplied R, G, B, A.
        /// </summary>
        public const int SpotByteSize = 32;

        /// <summary>
        /// The weight is 1 / (d^exponent + Epsilon), where d is the distance divided by the
        /// reference length. For example, with exponent 2, a point on spot A gets weight 1/(1e-12 +
        /// 0.005) = 200. A spot B at d = 1 gets 1/1.005 ≈ 0.995, so A supplies about 99.5% of the
        /// color. An empty span yields transparent zero.
        /// </summary>
        public static Vector4 Evaluate(ReadOnlySpan<ColorSpotSnapshot> spots, Vector2 point, float exponent, float referenceLength)
        {
            if (spots.Length == 0) return Vector4.Zero;
            var inverseReferenceLength = 1f / Math.Max(MinimumReferenceLength, referenceLength);
            var color = Vector4.Zero;
            var total = 0f;
            foreach (var spot in spots)
            {
                var distance = Vector2.Distance(point, spot.Position) * inverseReferenceLength;
                // Clamping the distance keeps Pow away from zero, and Epsilon caps any weight at
                // 200 instead of letting it become infinite on a spot.
                var weight = 1f / (MathF.Pow(MathF.Max(distance, 1e-6f), exponent) + Epsilon);
                color += ToPremultiplied(spot.Color) * weight;
                total += weight;
            }
            return color / Math.Max(total, 1e-6f);
        }

        /// <summary>
        /// Alpha is clamped to [0, 1]. Zero alpha returns transparent black instead of dividing by
        /// zero. For example, (0.25, 0, 0, 0.5) becomes A=128, R=128, G=0, B=0.
        /// </summary>
        public static Color ToColor(Vector4 premultiplied)
        {
            var alpha = Math.Clamp(premultiplied.W, 0f, 1f);
            if (alpha <= 0) return Color.FromArgb(0, 0, 0, 0);
            return Color.FromArgb(
                ToByte(alpha),
                ToByte(premultiplied.X / alpha),
                ToByte(premultiplied.Y / alpha),
                ToByte(premultiplied.Z / alpha));
        }

        /// <summary>
        /// Each channel is scaled by alpha. For example, A=128 and R=255 give about (0.502, 0, 0,
        /// 0.502).
        /// </summary>
        public static Vector4 ToPremultiplied(Color color)
        {
            var alpha = color.A / 255f;
            return new Vector4(
                color.R / 255f * alpha,
                color.G / 255f * alpha,
                color.B / 255f * alpha,
                alpha);
        }

        public static byte[] BuildSpotData(ReadOnlySpan<ColorSpotSnapshot> spots)
        {
            var count = Math.Min(spots.Length, MaxSpotCount);
            var data = new byte[count * SpotByteSize];
            // Reinterprets the byte buffer as floats, so the float writes land directly in the
            // returned bytes.
            var floats = MemoryMarshal.Cast<byte, float>(data.AsSpan());
            for (var i = 0; i < count; i++)
            {
                var spot = spots[i];
                var premultiplied = ToPremultiplied(spot.Color);
                // The offset counts floats: 8 per spot, so each record spans 32 bytes and its
                // color starts at byte 16.
                var offset = i * 8;
                floats[offset] = spot.Position.X;
                floats[offset + 1] = spot.Position.Y;
                floats[offset + 2] = 0;
                floats[offset + 3] = 0;
                floats[offset + 4] = premultiplied.X;
                floats[offset + 5] = premultiplied.Y;
                floats[offset + 6] = premultiplied.Z;
                floats[offset + 7] = premultiplied.W;
            }
            return data;
        }

        /// <summary>
        /// A height of 720 gives 720, a height of 0.5 gives 1, and a NaN or infinite height falls
        /// back to 1.
        /// </summary>
        public static float GetReferenceLength(Vortice.RawRectF bounds)
        {
            var height = bounds.Bottom - bounds.Top;
            if (!float.IsFinite(height)) return 1f;
            return Math.Max(MinimumReferenceLength, height);
        }

        /// <summary>
        /// Values outside [0, 1] saturate at 0 or 255 after rounding.
        /// </summary>
        private static byte ToByte(float value)
            => (byte)Math.Clamp(MathF.Round(value * 255f), 0f, 255f);
    }

    internal sealed class ColorSpotGradientBrushSource : IBrushSource2
    {
        private readonly ColorSpotGradientBrushParameter item;
        /// <summary>
        /// floodEffect and gradientEffect stay null when the effect is not enabled; disposer owns
        /// whatever was created.
        /// </summary>
        private readonly Flood? floodEffect;
        private readonly ColorSpotGradient? gradientEffect;

        public ID2D1Brush Brush { get; }

        private readonly DisposeCollector disposer = new();
        /// <summary>
        /// Forces every effect property to be pushed on the first Update, whatever the stored
        /// defaults are.
        /// </summary>
        private bool isFirst = true;
        private ColorSpotSnapshot[] snapshots = Array.Empty<ColorSpotSnapshot>();

        public ColorSpotGradientBrushSource(IGraphicsDevicesAndContext devices, ColorSpotGradientBrushParameter item)
        {
            this.item = item;
            gradientEffect = new ColorSpotGradient(devices);
            // Fallback path: the source is then a transparent solid-color brush, and Update exits
            // at once.
            if (!gradientEffect.IsEnabled)
            {
                gradientEffect.Dispose();
                gradientEffect = null;
                Brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
                disposer.Collect(Brush);
                return;
            }

            disposer.Collect(gradientEffect);
            floodEffect = new Flood(devices.DeviceContext) { Color = new Vector4(0, 0, 0, 0) };
            disposer.Collect(floodEffect);

            // The Output image wrapper is needed only for SetInput and is released right after.
            using (var floodImage = floodEffect.Output)
            {
                gradientEffect.SetInput(0, floodImage, true);
            }

            using var output = gradientEffect.Output;
            // The tile is a square of the device's maximum bitmap size, centered on the origin.
            // With a size of 16384 it spans -8192 to 8192 on both axes. Clamp extends the edge
            // pixels beyond it.
            var tileSize = devices.DeviceContext.MaximumBitmapSize;
            var renderRect = new Vortice.Mathematics.Rect(-tileSize / 2f, -tileSize / 2f, tileSize, tileSize);
            Brush = devices.DeviceContext.CreateImageBrush(
                output,
                new ImageBrushProperties(
                    renderRect,
                    Vortice.Direct2D1.ExtendMode.Clamp,
                    Vortice.Direct2D1.ExtendMode.Clamp,
                    InterpolationMode.Linear),
                new BrushProperties(
                    1,
                    Matrix3x2.CreateTranslation(-tileSize / 2f, -tileSize / 2f)));
            disposer.Collect(Brush);
        }

        /// <summary>
        /// Returns true when at least one effect property was changed.
        /// </summary>
        public bool Update(BrushSourceDescription desc)
        {
            if (gradientEffect is null) return false;
            var itemDesc = desc.TimelineItemSourceDescription;
            var frame = itemDesc.ItemPosition.Frame;
            var length = itemDesc.ItemDuration.Frame;
            var fps = itemDesc.FPS;
            var bounds = desc.Bounds;
            var brushMatrix = item.CreateBrushMatrix(itemDesc);
            // The combined bounds and brush transform must invert to a finite matrix. Otherwise no
            // spots are sent and the inverse is not pushed.
            var canInvert = Matrix3x2.Invert(GradientMeshCoordinateHelper.CreateTransform(bounds, brushMatrix), out var newInverseTransform) && IsFinite(newInverseTransform);
            var newSnapshots = item.GetLocalSpotSnapshots(frame, length, fps, bounds);
            var newExponent = (float)Math.Clamp(item.Sharpness.GetValue(frame, length, fps), ColorSpotGradientBrushParameter.MinimumSharpness, ColorSpotGradientBrushParameter.MaximumSharpness);
            var newReferenceLength = ColorSpotGradientMath.GetReferenceLength(bounds);
            var dirty = false;

            // Spot data is re-sent on the first call, when the invertibility flips, or when any
            // snapshot differs in position or color.
            if (isFirst || isTransformValid != canInvert || !snapshots.AsSpan().SequenceEqual(newSnapshots))
            {
                var activeSnapshots = canInvert ? newSnapshots : Array.Empty<ColorSpotSnapshot>();
                // With no active spots only SpotCount is set to 0, and the buffer already held by
                // the effect is left in place.
                if (activeSnapshots.Length != 0)
                {
                    gradientEffect.SpotData = ColorSpotGradientMath.BuildSpotData(activeSnapshots);
                }
                gradientEffect.SpotCount = activeSnapshots.Length;
                dirty = true;
            }
            if (isFirst || exponent != newExponent)
            {
                gradientEffect.Exponent = newExponent;
                dirty = true;
            }
            if (isFirst || referenceLength != newReferenceLength)
            {
                // The effect receives the reciprocal, matching Evaluate's inverseReferenceLength.
                gradientEffect.InvReferenceLength = 1f / newReferenceLength;
                dirty = true;
            }
            if (canInvert)
            {
                if (isFirst || inverseTransform != newInverseTransform)
                {
                    gradientEffect.InverseTransform = newInverseTransform;
                    dirty = true;
                }
            }

            // All new values are stored even when the transform is not invertible, so the next
            // call compares against this frame.
            isFirst = false;
            snapshots = newSnapshots;
            exponent = newExponent;
            referenceLength = newReferenceLength;
            inverseTransform = newInverseTransform;
            isTransformValid = canInvert;
            return dirty;
        }

        private float exponent;
        private float referenceLength;
        private Matrix3x2 inverseTransform;

        private bool isTransformValid;
        private bool disposedValue;

        /// <summary>
        /// Rejects matrices holding any NaN or infinity.
        /// </summary>
        private static bool IsFinite(Matrix3x2 matrix)
        {
            return float.IsFinite(matrix.M11)
                && float.IsFinite(matrix.M12)
                && float.IsFinite(matrix.M21)
                && float.IsFinite(matrix.M22)
                && float.IsFinite(matrix.M31)
                && float.IsFinite(matrix.M32);
        }

        private void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Detaches the flood input before the effects are disposed; disposedValue makes
                // later calls do nothing.
                gradientEffect?.SetInput(0, null, true);
                disposer.Dispose();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
