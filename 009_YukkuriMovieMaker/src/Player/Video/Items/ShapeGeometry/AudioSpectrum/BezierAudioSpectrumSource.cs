/*
 * Renders an audio spectrum as a smooth curve into a Direct2D command list, which callers read
 * through Output. Update samples the item's animated width, height and thickness at the current
 * frame, along with its colour, layout and direction. If these and the spectrum match what was
 * last drawn, it returns early; otherwise it replaces the command list and records the new
 * drawing. Linear layouts trace band levels from left to right across the width, and circular
 * layouts trace them around a circle whose diameter is the width. Both turn the point sequence
 * into cubic Bezier segments through CreateBezier. The command list and both brushes are held by
 * the DisposeCollector and released together on Dispose.
 */
using System.Collections.Immutable;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using Rect = Vortice.Mathematics.Rect;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Shape.AudioSpectrum;
using Math = System.Math;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.AudioSpectrum
{
    internal class BezierAudioSpectrumSource : IAudioSpectrumSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly BezierAudioSpectrumParameter item;
        /// <summary>
        /// Recorded drawing from the last redraw. It is null until the first Update, and each
        /// redraw disposes it and replaces it.
        /// </summary>
        private ID2D1CommandList? commandList;
        private readonly DisposeCollector disposer = new();
        private readonly ID2D1SolidColorBrush brush;
        private readonly ID2D1SolidColorBrush transparent;
        private double height;
        private double width;
        private AudioSpectrumLayout layout;
        private AudioSpectrumBarDirection direction;
        private Color color;
        /// <summary>
        /// Copy of the spectrum last drawn. It is compared only after commandList is non-null,
        /// which happens in the same Update that assigns this field.
        /// </summary>
        private float[] spectrum;
        private bool isLineOnly;
        private double thickness;

        /// <summary>
        /// All-zero levels with the current band count. Passed to CreateCircularGeometry, they
        /// trace the bare circle of radius width/2 that the circular fill is XORed against. The
        /// array is reallocated only when the band count changes.
        /// </summary>
        private float[] zeroSpectrum = [];

        /// <summary>
        /// Null until the first Update, so Update must run before this is read.
        /// </summary>
        public ID2D1Image Output => commandList!;

        public BezierAudioSpectrumSource(IGraphicsDevicesAndContext devices, BezierAudioSpectrumParameter item)
        {
            this.devices = devices;
            this.item = item;

            // White placeholder; Update sets the item colour before anything is drawn with it.
            brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(1, 1, 1, 1));
            disposer.Collect(brush);
            // Fully transparent brush, used only for the 1×1 rectangle recorded at the start of
            // each redraw.
            transparent = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
            disposer.Collect(transparent);
        }

        /// <summary>
        /// The cache check uses exact equality on the sampled doubles and element-wise
        /// SequenceEqual on the spectrum. Any change in an animated value, however small, therefore
        /// triggers a full rebuild of the geometry and the command list.
        /// </summary>
        public void Update(TimelineItemSourceDescription timelineItemSourceDescription, float[] spectrum)
        {
            int fps = timelineItemSourceDescription.FPS;
            int frame = timelineItemSourceDescription.ItemPosition.Frame;
            int length = timelineItemSourceDescription.ItemDuration.Frame;


            var layout = item.Layout;
            var direction = item.Direction;
            var itemWidth = item.Width.GetValue(frame, length, fps);
            var itemHeight = item.Height.GetValue(frame, length, fps);
            var itemcolor = item.Color;
            bool oneBlockOnly = item.IsLineOnly;
            double itemThickness = item.Thickness.GetValue(frame, length, fps);

            if (commandList is not null
                && this.height == itemHeight
                && this.width == itemWidth
                && this.layout == layout
                && this.direction == direction
                && this.color == itemcolor
                && this.isLineOnly == oneBlockOnly
                && this.thickness == itemThickness
                && this.spectrum.SequenceEqual(spectrum))
            {
                return;
            }

            // The brush keeps its colour between redraws, so it is written only on the first
            // update or when the colour differs from the last one drawn.
            if (commandList is null || this.color != itemcolor)
            {
                brush.Color = new Color4(itemcolor.R / 255f, itemcolor.G / 255f, itemcolor.B / 255f, itemcolor.A / 255f);
            }

            var dc = devices.DeviceContext;
            if (this.commandList is not null)
            {
                // The previous list is removed from the collector and disposed before a new one
                // takes the field, so the collector holds only one list at a time.
                disposer.RemoveAndDispose(ref this.commandList);
            }

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            // Everything between BeginDraw and EndDraw is recorded into the list rather than drawn
            // to a surface.
            dc.Target = commandList;
            dc.BeginDraw();

            // Clearing with null clears to transparent black. The 1×1 transparent fill then
            // records a draw at the origin even when no geometry is drawn.
            dc.Clear(null);
            dc.FillRectangle(new RawRectF(0, 0, 1, 1), transparent);

            if (layout == AudioSpectrumLayout.Linear)
            {
                // Linear directions are tested as flags. With both set, the curve is drawn once
                // with positive height, which lies above the baseline because Direct2D's y axis
                // points down, and once mirrored with negative height.
                if (direction.HasFlag(AudioSpectrumBarDirection.Upward))
                {
                    using var geometry = CreateLinearGeometry(spectrum, itemWidth, itemHeight, dc, oneBlockOnly);
                    // Line-only mode strokes the open curve with the sampled thickness; otherwise
                    // the clipped area under the curve is filled.
                    if (oneBlockOnly)
                    {
                        dc.DrawGeometry(geometry, brush, (float)itemThickness);
                    }
                    else
                    {
                        dc.FillGeometry(geometry, brush);
                    }
                }
                if (direction.HasFlag(AudioSpectrumBarDirection.Downward))
                {
                    using var geometry = CreateLinearGeometry(spectrum, itemWidth, -itemHeight, dc, oneBlockOnly);
                    if (oneBlockOnly)
                    {
                        dc.DrawGeometry(geometry, brush, (float)itemThickness);
                    }
                    else
                    {
                        dc.FillGeometry(geometry, brush);
                    }
                }
            }
            else if (layout == AudioSpectrumLayout.Circular)
            {
                // Circular directions are compared exactly, so any value other than plain Upward
                // or plain Downward, including both flags together, takes the last branch.
                if (direction == AudioSpectrumBarDirection.Upward)
                {
                    // Keeps zeroSpectrum the same length as the spectrum, so the bare circle has
                    // as many segments as the spectrum curve.
                    if (zeroSpectrum.Length != spectrum.Length)
                    {
                        zeroSpectrum = new float[spectrum.Length];
                    }
                    if (oneBlockOnly)
                    {
                        using var geometry = CreateCircularGeometry(spectrum, itemWidth, itemHeight, dc);
                        dc.DrawGeometry(geometry, brush, (float)itemThickness);
                    }
                    else
                    {
                        // The fill is the ring between the spectrum curve and the bare circle. XOR
                        // keeps only the area covered by exactly one of the two shapes, so levels
                        // pushing outward fill just outside the circle.
                        using var inner = CreateCircularGeometry(spectrum, itemWidth, itemHeight, dc);
                        using var outer = CreateCircularGeometry(zeroSpectrum, itemWidth, itemHeight, dc);
                        using var geometry = dc.Factory.CreatePathGeometry();
                        using (var sink = geometry.Open())
                        {
                            inner.CombineWithGeometry(outer,
                                CombineMode.Xor,
                                sink);
                            sink.Close();
                        }
                        dc.FillGeometry(geometry, brush);
                    }
                }
                else if (direction == AudioSpectrumBarDirection.Downward)
                {
                    if (zeroSpectrum.Length != spectrum.Length)
                    {
                        zeroSpectrum = new float[spectrum.Length];
                    }
                    if (oneBlockOnly)
                    {
                        using var geometry = CreateCircularGeometry(spectrum, itemWidth, -itemHeight, dc);
                        dc.DrawGeometry(geometry, brush, (float)itemThickness);
                    }
                    else
                    {
                        // With negative height the curve dips inside the circle, and the XOR fills
                        // the area between it and the circle.
                        using var inner = CreateCircularGeometry(spectrum, itemWidth, -itemHeight, dc);
                        using var outer = CreateCircularGeometry(zeroSpectrum, itemWidth, -itemHeight, dc);
                        using var geometry = dc.Factory.CreatePathGeometry();
                        using (var sink = geometry.Open())
                        {
                            outer.CombineWithGeometry(inner,
                                CombineMode.Xor,
                                sink);
                            sink.Close();
                        }
                        dc.FillGeometry(geometry, brush);
                    }
                }
                else
                {
                    if (oneBlockOnly)
                    {
                        using var geometry = CreateCircularGeometry(spectrum, itemWidth, itemHeight, dc);
                        dc.DrawGeometry(geometry, brush, (float)itemThickness);
                    }
                    else
                    {
                        // The outward curve (positive height) and its inward mirror (negative
                        // height) are XORed, filling a band that spans both sides of the circle.
                        using var inner = CreateCircularGeometry(spectrum, itemWidth, itemHeight, dc);
                        using var outer = CreateCircularGeometry(spectrum, itemWidth, -itemHeight, dc);
                        using var geometry = dc.Factory.CreatePathGeometry();
                        using (var sink = geometry.Open())
                        {
                            inner.CombineWithGeometry(outer,
                                CombineMode.Xor,
                                sink);
                            sink.Close();
                        }
                        dc.FillGeometry(geometry, brush);
                    }
                }
            }

            // The target is detached and the list closed, since a command list must be closed
            // before it can be drawn as an image.
            dc.EndDraw();
            dc.Target = null;

            commandList.Close();

            this.height = itemHeight;
            this.width = itemWidth;
            this.layout = layout;
            this.direction = direction;
            this.color = itemcolor;
            // ToArray copies the spectrum, so a caller reusing its buffer cannot change the cached
            // values used by the next comparison.
            this.spectrum = spectrum.ToArray();
            this.isLineOnly = oneBlockOnly;
            this.thickness = itemThickness;
        }

        private static ID2D1PathGeometry CreateCircularGeometry(float[] spectrum, double width, double height, ID2D1DeviceContext6 dc)
        {
            // The figure starts at band 0 and adds one segment per band; the last segment (i equal
            // to the length) wraps back to band 0. The tangent neighbours wrap as well, so the
            // closed curve has no corner at band 0.
            float radius = (float)(width / 2);
            var path = dc.Factory.CreatePathGeometry();
            using (var sink = path.Open())
            {
                sink.BeginFigure(GetCircularPoint(0, spectrum, radius, height), FigureBegin.Filled);
                for (int i = 1; i <= spectrum.Length; i++)
                {
                    // 前何個目の要素か、後ろ何個目の要素か
                    var left2 = GetCircularPoint(i - 2, spectrum, radius, height);
                    var left1 = GetCircularPoint(i - 1, spectrum, radius, height);
                    var current = GetCircularPoint(i, spectrum, radius, height);
                    var right1 = GetCircularPoint(i + 1, spectrum, radius, height);
                    sink.AddBezier(CreateBezier(left2, left1, current, right1));
                }
                sink.EndFigure(FigureEnd.Closed);
                sink.Close();
            }
            return path;
        }

        private static ID2D1PathGeometry CreateLinearGeometry(float[] spectrum, double width, double height, ID2D1DeviceContext6 dc, bool isLineOnly)
        {
            var f = dc.Factory;
            // Clip rectangle covering x from -width/2 to width/2 and y from height to -height,
            // which is the item box on both sides of the baseline. A negative height gives the
            // same span.
            var maskGeometry = f.CreateRectangleGeometry(new Rect((float)(-width / 2), (float)height, (float)width, (float)-height * 2));
            try
            {
                var path = dc.Factory.CreatePathGeometry();
                using (var sink = path.Open())
                {
                    // The loop runs Length+1 times. The figure starts at GetPoint(-1), the left
                    // edge, and each segment ends at GetPoint(i), so the last segment ends at the
                    // right edge. With 4 bands, the segments end at bands 0 to 3 and then at x =
                    // width/2.
                    for (int i = 0; i <= spectrum.Length; i++)
                    {
                        // 前何個目の要素か、後ろ何個目の要素か
                        var left2 = GetPoint(i - 2, spectrum, width, height, isLineOnly);
                        var left1 = GetPoint(i - 1, spectrum, width, height, isLineOnly);
                        var current = GetPoint(i, spectrum, width, height, isLineOnly);
                        var right1 = GetPoint(i + 1, spectrum, width, height, isLineOnly);
                        if (i == 0)
                        {
                            sink.BeginFigure(left1, FigureBegin.Filled);
                        }
                        var b = CreateBezier(left2, left1, current, right1);
                        sink.AddBezier(b);
                    }
                    sink.EndFigure(FigureEnd.Open);
                    sink.Close();
                }

                // The open figure is returned unchanged for stroking. For filling, the figure's
                // area closes back to its start, and intersecting it with the mask trims any
                // Bezier overshoot outside the item box.
                if (isLineOnly)
                {
                    return path;
                }
                else
                {
                    var result = dc.Factory.CreatePathGeometry();
                    using (var sink = result.Open())
                    {
                        maskGeometry.CombineWithGeometry(path,
                            CombineMode.Intersect,
                            sink);
                        sink.Close();
                    }
                    // Only the intersection is returned, so the intermediate path is disposed
                    // here; the finally block releases the mask on either return.
                    path.Dispose();
                    return result;
                }
            }
            finally
            {
                maskGeometry?.Dispose();
            }
        }

        private static BezierSegment CreateBezier(Vector2 left2, Vector2 left1, Vector2 current, Vector2 right1)
        {
            // Builds the segment from left1 to current. The tangent at left1 is half of
            // current−left2, the tangent at current is half of right1−left1, and the control
            // points sit a third of a tangent in from each end. Example: left2 (0,0), left1 (1,0),
            // current (2,3), right1 (3,0) give tangents (1,1.5) and (1,0), so Point1 is (1.33,0.5)
            // and Point2 is (1.67,3).
            var leftTangent = CalculateTangent(left2, current);
            var rightTangent = CalculateTangent(left1, right1);

            var result = new BezierSegment
            {
                Point1 = new()
                {
                    X = left1.X + leftTangent.X / 3,
                    Y = left1.Y + leftTangent.Y / 3
                },
                Point2 = new()
                {
                    X = current.X - rightTangent.X / 3,
                    Y = current.Y - rightTangent.Y / 3
                },
                Point3 = current
            };
            return result;
        }

        private static Vector2 CalculateTangent(Vector2 p0, Vector2 p2)
        {
            // Half the vector from p0 to p2, which is the central difference at the point lying
            // between them.
            return new()
            {
                X = (p2.X - p0.X) / 2,
                Y = (p2.Y - p0.Y) / 2,
            };
        }

        private static Vector2 GetPoint(int index, float[] spectrum, double width, double height, bool isLineOnly)
        {
            // Each band sits at the centre of an equal slot, and indices below 0 or at the end or
            // beyond map to the left and right edges. Example: width 100 with 4 bands gives a slot
            // of 25, so index 0 → x -37.5, index 3 → 37.5, index -1 → -50 and index 4 → 50.
            double oneWidth = width / spectrum.Length;
            float x = index < 0 ? (float)(-width / 2) :
                      index >= spectrum.Length ? (float)(width / 2) :
                      (float)(-width / 2 + oneWidth / 2 + oneWidth * index);
            // In line-only mode the edge points take the level of the nearest band, so the stroke
            // ends flat. In fill mode they sit on the baseline (y 0), so the filled area closes
            // along it.
            if (isLineOnly)
            {
                index = Math.Clamp(index, 0, spectrum.Length - 1);
            }
            // The level is negated so positive values rise above the baseline on Direct2D's
            // downward y axis; a negative height mirrors the curve below it.
            float y = index < 0 || spectrum.Length <= index ? (0) : (float)(-height * spectrum[index]);
            return new(x, y);
        }

        private static Vector2 GetCircularPoint(int index, float[] spectrum, double radius, double height)
        {
            // Wraps any index into the range 0 to Length-1. Example with 8 bands and index -2: -2
            // % 8 is -2, then (8 - 2) % 8 gives 6.
            if (index >= 0)
            {
                index %= spectrum.Length;
            }
            else
            {
                index = (spectrum.Length + (index % spectrum.Length)) % spectrum.Length;
            }
            // The point starts straight above the centre at radius plus height times level,
            // clamped at 0 so a deep inward level never crosses the centre. It is then rotated by
            // index/Length of a full turn.
            var point = new Vector2(0, (float)-Math.Max(0, radius + height * spectrum[index]));
            return System.Numerics.Vector2.Transform(point, Matrix3x2.CreateRotation((float)(Math.PI * 2 * index / spectrum.Length)));
        }

        /// <summary>
        /// 辺の長さが<paramref name="sideLength"/>の正<paramref name="sides"/>角形の外接円の中心から辺までの距離を計算する
        /// </summary>
        public static double DistanceFromCenterToSide(int sides, double sideLength)
        {
            // Example: a square (4 sides) with side 2 gives 2 / (2 · tan(π/4)) = 1.
            return sideLength / (2 * Math.Tan(Math.PI / sides));
        }


        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls do nothing; the collector releases both brushes
            // and the current command list.
            if (!disposedValue)
            {
                disposer.Dispose();
                disposedValue = true;
            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
