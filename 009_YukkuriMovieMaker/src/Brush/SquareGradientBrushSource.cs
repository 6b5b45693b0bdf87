/*
 * Turns a SquareGradientBrushParameter into a Direct2D brush and caches it. Update evaluates the
 * animated values at the current frame and compares them, the modes, the stops and the bounds with
 * the last build, rebuilding only on a change. A rebuild makes a gradient stop collection, records
 * the gradient into a command list over a large square around the bounds center, and wraps that
 * recording in an image brush. The disposer holds these objects until they are replaced or Dispose
 * runs.
 */
using Vortice;
using Vortice.Direct2D1;
using System.Numerics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Plugin.Brush;
using BrushProperties = Vortice.Direct2D1.BrushProperties;

namespace YukkuriMovieMaker.Brush
{
    internal sealed class SquareGradientBrushSource(IGraphicsDevicesAndContext devices, SquareGradientBrushParameter item) : IBrushSource2
    {
        private IGraphicsDevicesAndContext devices = devices;
        private SquareGradientBrushParameter item = item;
        private readonly DisposeCollector disposer = new();
        private readonly IEqualityComparer<GradientStop> stopComparer = new GradientStopComparer();

        private ID2D1GradientStopCollection? stopCollection;
        private ID2D1CommandList? commandList;
        private ID2D1Brush? brush;

        /// <summary>
        /// Forces the first Update to build a brush even when current values equal the zero
        /// defaults of the cached fields below.
        /// </summary>
        private bool isFirst = true;
        private GradientStop[] stops = [];
        private double size;
        private double centerX;
        private double centerY;
        private double angle;
        private CoordinateMode coordinateMode;
        private ExtendMode extendMode;
        private RawRectF bounds;

        /// <summary>
        /// Null until the first Update builds the brush.
        /// </summary>
        public ID2D1Brush Brush => brush!;

        public bool Update(BrushSourceDescription desc)
        {
            var timelineItemSourceDescription = desc.TimelineItemSourceDescription;
            var frame = timelineItemSourceDescription.ItemPosition.Frame;
            var length = timelineItemSourceDescription.ItemDuration.Frame;
            var fps = timelineItemSourceDescription.FPS;
            var stops = item.Stops;
            var sizeValue = item.Size.GetValue(frame, length, fps);
            var centerXValue = item.CenterX.GetValue(frame, length, fps);
            var centerYValue = item.CenterY.GetValue(frame, length, fps);
            var angleValue = item.Angle.GetValue(frame, length, fps);
            var coordinateModeValue = item.CoordinateMode;
            var extendModeValue = item.ExtendMode;
            var boundsValue = desc.Bounds;

            // Returns false when nothing changed since the last build, leaving Brush as the same
            // object.
            if (!isFirst
                && size == sizeValue
                && centerX == centerXValue
                && centerY == centerYValue
                && angle == angleValue
                && coordinateMode == coordinateModeValue
                && extendMode == extendModeValue
                && bounds.Equals(boundsValue)
                && this.stops.SequenceEqual(stops, stopComparer))
            {
                return false;
            }

            RecreateBrush(stops, extendModeValue, coordinateModeValue, sizeValue, centerXValue, centerYValue, angleValue, boundsValue);
            isFirst = false;
            // Stops are cloned only when they differ, so the cache keeps its own GradientStop
            // instances apart from the parameter's.
            if (!this.stops.SequenceEqual(stops, stopComparer))
            {
                this.stops = [.. stops.Select(static x => x.Clone())];
            }
            size = sizeValue;
            centerX = centerXValue;
            centerY = centerYValue;
            angle = angleValue;
            coordinateMode = coordinateModeValue;
            extendMode = extendModeValue;
            bounds = boundsValue;
            return true;
        }

        private void RecreateBrush(
            System.Collections.Immutable.ImmutableList<GradientStop> stops,
            ExtendMode extendMode,
            CoordinateMode coordinateMode,
            double size,
            double centerX,
            double centerY,
            double angle,
            RawRectF bounds)
        {
            // Releases the previous objects in dependency order: the brush wraps the command list,
            // whose drawing used the stop collection.
            if (brush is not null)
            {
                disposer.RemoveAndDispose(ref brush);
            }

            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }

            if (stopCollection is not null)
            {
                disposer.RemoveAndDispose(ref stopCollection);
            }

            var dc = devices.DeviceContext;

            stopCollection = dc.CreateGradientStopCollection(
                [.. stops.Select(x =>
                    {
                        var offset = (float)x.Offset;
                        // Converts 0–255 channels to 0–1 floats; a channel of 51 becomes 0.2.
                        var color = new Vortice.Mathematics.Color4(x.Color.R / 255.0f, x.Color.G / 255.0f, x.Color.B / 255.0f, x.Color.A / 255.0f);
                        return new Vortice.Direct2D1.GradientStop(offset, color);
                    })],
                Gamma.Gamma22,
                extendMode.ToD2DExtendMode());
            disposer.Collect(stopCollection);

            var (baseCenter, baseRadius) = SquareGradientHelper.CalculateCenterAndRadius(
                coordinateMode,
                size,
                centerX,
                centerY,
                angle,
                bounds);

            // The gradient covers a square of the device's maximum bitmap size centered on the
            // bounds. For bounds 0,0,200,100 and a maximum of 16384, halfSize is 8192 and leftTop
            // is (-8092, -8142).
            var fullSize = dc.MaximumBitmapSize;
            var halfSize = fullSize * 0.5f;
            var leftTop = new Vector2((bounds.Left + bounds.Right) * 0.5f - halfSize, (bounds.Top + bounds.Bottom) * 0.5f - halfSize);
            // Infinite or NaN bounds would give an unusable rectangle, so the square is centered
            // on the origin instead.
            if (!float.IsFinite(leftTop.X) || !float.IsFinite(leftTop.Y))
            {
                leftTop = new Vector2(-halfSize);
            }

            var fullRect = new RawRectF(leftTop.X, leftTop.Y, leftTop.X + fullSize, leftTop.Y + fullSize);
            //グラデーションを全範囲レンダリング（バウンディングボックスに依存しない）
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            // The command list must be closed before it can serve as an image; resetting Target
            // detaches it from the context first.
            dc.Target = commandList;
            dc.BeginDraw();
            // Clearing with null leaves the recording transparent wherever Fill draws nothing.
            dc.Clear(null);
            SquareGradientHelper.Fill(
                dc,
                stopCollection,
                1,
                baseCenter,
                angle,
                baseRadius,
                fullRect);
            dc.EndDraw();
            dc.Target = null;
            commandList.Close();

            //座標を正規化したImageBrushを作成
            brush = dc.CreateImageBrush(
                commandList,
                new ImageBrushProperties(
                    new Vortice.Mathematics.Rect(leftTop.X, leftTop.Y, fullSize, fullSize),
                    Vortice.Direct2D1.ExtendMode.Clamp,
                    Vortice.Direct2D1.ExtendMode.Clamp,
                    InterpolationMode.Linear),
                new BrushProperties(
                    1.0f,
                    Matrix3x2.CreateTranslation(leftTop.X, leftTop.Y)));
            // The brush shows the recorded square through a source rectangle at leftTop with a
            // matching translation, and Clamp extends edge colors past the square on both axes.
            disposer.Collect(brush);
        }

        public void Dispose()
        {
            // Disposes whatever is still collected, which is the latest brush, command list and
            // stop collection.
            disposer.Dispose();
        }
    }
}
