/*
 * Draws an audio spectrum as bars into a Direct2D command list, which Output exposes as the
 * rendered image. Update reads the item's animated width, thickness and height at the current
 * frame, plus its layout, direction and colour. If these and the spectrum values all match the
 * last recording, it returns early and keeps the cached list. Otherwise it replaces the list and
 * records the bars again, either in a straight row centred on the origin or in a ring around it.
 * The brushes and the current list are held by the disposer, so Dispose releases them together.
 */
using System.Linq;
using System.Numerics;
using System.Windows.Media;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Shape.AudioSpectrum;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry.AudioSpectrum
{
    internal class BarAudioSpectrumSource : IAudioSpectrumSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly BarAudioSpectrumParameter item;
        private ID2D1CommandList? commandList;
        private readonly ID2D1SolidColorBrush brush;
        private readonly ID2D1SolidColorBrush transparent;

        private double thickness;
        private double height;
        private double width;
        private AudioSpectrumLayout layout;
        private AudioSpectrumBarDirection direction;
        private System.Windows.Media.Color color;
        /// <summary>
        /// Copy of the spectrum values from the last recording, compared element by element to
        /// detect change.
        /// </summary>
        private float[]? spectrum;

        public ID2D1Image? Output => commandList;
        private readonly DisposeCollector disposer = new();

        public BarAudioSpectrumSource(IGraphicsDevicesAndContext devices, BarAudioSpectrumParameter item)
        {
            this.devices = devices;
            this.item = item;
            brush = devices.DeviceContext.CreateSolidColorBrush(new Color4(1, 1, 1, 1));
            disposer.Collect(brush);

            transparent = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
            disposer.Collect(transparent);
        }
        public void Update(TimelineItemSourceDescription timelineItemSourceDescription, float[] spectrum)
        {
            var fps = timelineItemSourceDescription.FPS;
            var frame = timelineItemSourceDescription.ItemPosition.Frame;
            var length = timelineItemSourceDescription.ItemDuration.Frame;

            var layout = this.item.Layout;
            var direction = this.item.Direction;
            var width = item.Width.GetValue(frame, length, fps);
            var thickness = item.Thickness.GetValue(frame, length, fps);
            var height = item.Height.GetValue(frame, length, fps);
            var color = item.Color;

            // The cache is only valid once a list exists, so the first call always records.
            if (commandList is not null
                && this.thickness == thickness
                && this.height == height
                && this.width == width
                && this.layout == layout
                && this.direction == direction
                && this.spectrum.SequenceEqual(spectrum)
                && this.color == color
                ) return;

            // The shared brush is recoloured only on the first update or a change, converting
            // 0–255 channels to the 0–1 range.
            if (commandList is null || this.color != color)
            {
                brush.Color = new(color.R / 255f, color.G / 255f, color.B / 255f, color.A / 255f);
            }

            var dc = devices.DeviceContext;
            if (commandList is not null)
            {
                // The old list is disposed and dropped from the disposer before a new one is
                // collected, so only the current list stays owned.
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();

            disposer.Collect(commandList);

            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear();

            // A transparent unit square at the origin gives the recording drawn content even when
            // every bar has zero length.
            dc.FillRectangle(new(0, 0, 1, 1), transparent);

            if (layout == AudioSpectrumLayout.Linear)
            {
                // Each bin gets an equal slot across the width, and the bar is centred in it. For
                // example, width 400 with 20 bins gives slots of 20; thickness 8 gives drawLength
                // 8 and a 6 gap on each side, so bar 0 spans x = -194 to -186.
                var sideLength = width / spectrum.Length;

                var drawLength = Math.Min(thickness, sideLength);
                var sideByGap = (sideLength - drawLength) / 2;

                for (int i = 0; i < spectrum.Length; i++)
                {
                    var brightness = spectrum[i] * height;

                    // The two flags are tested separately, so a value with both set draws a bar
                    // above and a bar below the baseline.
                    if (direction.HasFlag(AudioSpectrumBarDirection.Upward))
                    {
                        dc.FillRectangle(new((float)(-width / 2 + (sideLength * i) + sideByGap), (float)-brightness, (float)(-width / 2 + (sideLength * i) + sideByGap + drawLength), 0), brush);
                    }
                    if (direction.HasFlag(AudioSpectrumBarDirection.Downward))
                    {
                        dc.FillRectangle(new((float)(-width / 2 + (sideLength * i) + sideByGap), 0, (float)(-width / 2 + (sideLength * i) + sideByGap + drawLength), (float)brightness), brush);
                    }
                }
            }
            else
            {
                // Slot width here is the circumference divided by the bin count, so bars never
                // overlap along the ring.
                var radius = width / 2;
                //線の間隔
                var sideLength = radius * 2 * Math.PI / spectrum.Length;
                //線の太さ
                var drawLength = Math.Min(thickness, sideLength);

                var polygon = RegularPolygon.FromSideLength(spectrum.Length, drawLength);
                var sideToCenter = polygon.GetSideToCenter();

                for (int i = 0; i < spectrum.Length; i++)
                {
                    // Each bar is rotated to its own angle. The extra quarter turn moves bin 0
                    // from the left of the circle to the top.
                    dc.Transform = Matrix3x2.CreateRotation((float)(MathF.PI * 2 * i / spectrum.Length + Math.PI / 2));

                    if (direction == AudioSpectrumBarDirection.Upward)
                    {
                        var brightness = spectrum[i] * height;
                        // The rectangle starts on the circle at x = -radius and extends away from
                        // the centre by the scaled value.
                        dc.FillRectangle(new((float)-radius, (float)(-drawLength / 2), (float)(-radius - brightness), (float)(drawLength / 2)), brush);
                    }
                    else if (direction == AudioSpectrumBarDirection.Downward)
                    {
                        // The inward length is clamped to at least 0 and at most radius minus
                        // sideToCenter, from the polygon with one side per bin. The scale factor
                        // also has sideToCenter taken off, so inward bars stop short of the
                        // centre.
                        var brightness = Math.Min(Math.Max(0, radius - sideToCenter), spectrum[i] * Math.Max(0, height - sideToCenter));
                        dc.FillRectangle(new((float)-radius, (float)(-drawLength / 2), (float)(-radius + brightness), (float)(drawLength / 2)), brush);
                    }
                    else
                    {
                        var outBrightness = spectrum[i] * height;
                        var inBrightness = Math.Min(Math.Max(0, radius - sideToCenter), spectrum[i] * Math.Max(0, height - sideToCenter));
                        dc.FillRectangle(new((float)(-radius + inBrightness), (float)(-drawLength / 2), (float)(-radius - outBrightness), (float)(drawLength / 2)), brush);
                    }
                }
                // The rotation is reset so later drawing on this shared context is not left
                // rotated.
                dc.Transform = Matrix3x2.Identity;
            }

            dc.EndDraw();
            // The target is detached and the list closed after EndDraw, which leaves it ready to
            // be used as an image.
            dc.Target = null;
            commandList.Close();

            this.thickness = thickness;
            this.height = height;
            this.width = width;
            this.layout = layout;
            this.direction = direction;
            // ToArray stores a copy, so a caller refilling the same buffer cannot change the
            // cached values.
            this.spectrum = spectrum.ToArray();
            this.color = color;
        }

        #region IDisposable members

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes later calls no-ops, so the owned resources are released once.
            if (!disposedValue)
            {
                disposer.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
