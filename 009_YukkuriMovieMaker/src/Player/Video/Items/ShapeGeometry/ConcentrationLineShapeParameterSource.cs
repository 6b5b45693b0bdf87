/*
 * Generates an animated concentration-line (speed-line) image with a Direct2D effect chain. The
 * chain runs fractal noise, then crop, color matrix, directional blur and polar transform, so
 * horizontal noise streaks become lines radiating around a center. The constructor wires the chain
 * once and exposes the last effect's output as Output. Update then retunes the effect properties
 * each frame from the animated parameters, skipping properties whose inputs did not change. If
 * either custom effect reports it is not enabled, the chain is replaced by a tiny transparent
 * image, and Update does nothing.
 */
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class ConcentrationLineShapeParameterSource : IShapeSource
    {
        /// <summary>
        /// Owns every effect and the final output image, so that one Dispose call releases the
        /// whole chain.
        /// </summary>
        private readonly DisposeCollector disposer = new();
        private readonly ConcentrationLineShapeParameter parameter;

        private Flood floodEffect;
        private Crop cropEffect;
        private FractalNoise fractalNoiseEffect;
        private ColorMatrix colorMatrixEffect;
        private PolarTransform polarTransformEffect;
        private DirectionalBlur blurEffect;

        public ID2D1Image Output { get; }

        public ConcentrationLineShapeParameterSource(IGraphicsDevicesAndContext devices, ConcentrationLineShapeParameter parameter)
        {
            this.parameter = parameter;
            floodEffect = new(devices.DeviceContext);
            disposer.Collect(floodEffect);
            cropEffect = new(devices.DeviceContext);
            disposer.Collect(cropEffect);
            fractalNoiseEffect = new(devices);
            disposer.Collect(fractalNoiseEffect);
            colorMatrixEffect = new(devices.DeviceContext);
            disposer.Collect(colorMatrixEffect);
            polarTransformEffect = new(devices);
            disposer.Collect(polarTransformEffect);
            blurEffect = new(devices.DeviceContext);
            disposer.Collect(blurEffect);

            // Fallback for when the fractal noise or polar transform effect is not enabled: those
            // two and the blur are released, and Output becomes a transparent flood cropped to the
            // square from (-1,-1) to (2,2).
            if (!fractalNoiseEffect.IsEnabled || !polarTransformEffect.IsEnabled)
            {
                disposer.RemoveAndDispose(ref fractalNoiseEffect);
                disposer.RemoveAndDispose(ref polarTransformEffect);
                disposer.RemoveAndDispose(ref blurEffect);
                floodEffect.Color = new(0, 0, 0, 0);
                cropEffect.Rectangle = new System.Numerics.Vector4(-1, -1, 2, 2);
                using (var floodOutput = floodEffect.Output)
                    cropEffect.SetInput(0, floodOutput, true);
                var output = cropEffect.Output;
                disposer.Collect(output);
                Output = output;
            }
            else
            {
                fractalNoiseEffect.Initialize();
                fractalNoiseEffect.ScaleX = 20;
                fractalNoiseEffect.ScaleY = 0.1f;
                fractalNoiseEffect.Strength = 1.0f;
                blurEffect.Angle = 90;
                colorMatrixEffect.AlphaMode = ColorMatrixAlphaMode.Straight;

                // Each intermediate output image is released right after it is passed as the next
                // effect's input. Only the final output is kept, and the disposer owns it.
                using (var finalNode = fractalNoiseEffect.Output)
                    cropEffect.SetInput(0, finalNode, true);
                using (var cropOutput = cropEffect.Output)
                    colorMatrixEffect.SetInput(0, cropOutput, true);
                using (var colorMatrixOutput = colorMatrixEffect.Output)
                    blurEffect.SetInput(0, colorMatrixOutput, true);
                using (var blurOutput = blurEffect.Output)
                    polarTransformEffect.SetInput(0, blurOutput, true);
                var output = polarTransformEffect.Output;
                disposer.Collect(output);
                Output = output;
            }
        }

        private double size;
        private double density;
        private double thickness;
        private double scaleY;
        private double centerWidth;
        private Color stroke;
        private bool isFirst = true;
        public void Update(TimelineItemSourceDescription desc)
        {
            // Returns without doing anything when any of the three effects is null, as in the
            // fallback chain.
            if (fractalNoiseEffect is null || polarTransformEffect is null || blurEffect is null) return;

            var frame = desc.ItemPosition.Frame;
            var length = desc.ItemDuration.Frame;
            var fps = desc.FPS;

            var size = parameter.Size.GetValue(frame, length, fps);
            var density = parameter.Density.GetValue(frame, length, fps);
            var thickness = parameter.Thickness.GetValue(frame, length, fps);
            var range = parameter.Length.GetValue(frame, length, fps);
            var speed = parameter.Speed.GetValue(frame, length, fps);
            var centerWidth = parameter.CenterWidth.GetValue(frame, length, fps);
            var stroke = parameter.Stroke;

            // Example: size 100 gives s = 100·π/4 ≈ 78.54. Sizes below about 2.55 are clamped to a
            // side length of 2.
            var s = Math.Max(2, size * Math.PI / 4); // 正方形の一辺の長さ
            // Example: Length 50 gives 0.5·(1−0.5) = 0.25. Length 100 or more would give 0 or
            // less, so it is clamped to 0.001, which also keeps the division in the Y offset below
            // finite.
            var y = MathF.Max(0.001f, (float)(0.5 * (1 - range / 100))); //ノイズの縦横比

            // The crop, blur and polar core all depend only on s and centerWidth, so they are
            // reset only when those change or on the first call.
            if (isFirst || this.size != size || this.centerWidth != centerWidth)
            {
                // The top edge is moved down by centerWidth percent of s, capped at s−1 so at
                // least one unit of height remains. Example: s ≈ 78.54 and centerWidth 20 give a
                // top edge of −39.27 + 15.71 ≈ −23.56.
                cropEffect.Rectangle = new System.Numerics.Vector4(
                (float)-s / 2,
                (float)-s / 2 + (float)Math.Min(s * centerWidth / 100, s - 1),
                (float)s / 2,
                (float)s / 2);

                // Example: s ≈ 78.54 and centerWidth 20 give a deviation and core of 7.854, half
                // the height removed by the crop.
                blurEffect.StandardDeviation = (float)(s * centerWidth / 100 / 2);
                polarTransformEffect.Core = (float)(s * centerWidth / 100 / 2);
            }

            if (isFirst || this.density != density)
            {
                // Example: density 30 gives a threshold of 0.7.
                fractalNoiseEffect.Threshold = (float)(1-density/100);
            }

            if (isFirst || this.thickness != thickness)
            {
                // Example: thickness 50 gives ScaleX 10, and thickness 0 restores the
                // constructor's value of 20.
                fractalNoiseEffect.ScaleX = (float)(20 * (1 - thickness / 100));
            }

            // The cache compares the derived y, not the raw Length, so different lengths clamped
            // to the same y do not trigger a reset.
            if (isFirst || this.scaleY != y)
            {
                fractalNoiseEffect.ScaleY = y;
            }

            // Set on every call because it depends on the frame. Dividing by y keeps the scroll
            // rate relative to the noise's vertical scale.
            fractalNoiseEffect.Y = (float)(speed * frame / y);

            if (isFirst || this.stroke != stroke)
            {
                // Each input channel is scaled by the stroke channel times the stroke alpha. The
                // output alpha is taken from the input's red channel times the stroke alpha.
                colorMatrixEffect.Matrix = new Vortice.Mathematics.Matrix5x4(
                    stroke.R / 255.0f * stroke.A / 255.0f, 0, 0, stroke.A / 255.0f,
                    0, stroke.G / 255.0f * stroke.A / 255.0f, 0, 0,
                    0, 0, stroke.B / 255.0f * stroke.A / 255.0f, 0,
                    0, 0, 0, 0,
                    0, 0, 0, 0);
            }

            // The cached values are stored only after every comparison above, so each comparison
            // sees the previous call's values.
            isFirst = false;
            this.size = size;
            this.density = density;
            this.thickness = thickness;
            this.scaleY = y;
            this.centerWidth = centerWidth;
            this.stroke = stroke;
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls release the effects only once.
            if (!disposedValue)
            {
                if (disposing)
                {
                    disposer?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを 'Dispose(bool disposing)' メソッドに記述します
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
