/*
 * Renders a parameter-defined geometry into a Direct2D command list that serves as the output
 * image. UpdateResources first updates the brush and recomputes the parameter hash. When the hash
 * or the screen size changed, it rebuilds the geometry and stroke thickness, and it reports
 * whether anything changed. Update re-records the command list only when that report is true, so a
 * brush-only change redraws the existing geometry. Output is null until the first Update that
 * records a list.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class GeometryShapeParameterSource : IShapeSource
    {
        private readonly DisposeCollector disposer = new();
        private readonly IGraphicsDevicesAndContext devices;
        private readonly GeometryShapeParameterBase parameter;

        private int parameterHash;
        private System.Drawing.Size screenSize;
        private ID2D1CommandList? commandList;
        private readonly IBrushSource brushSource;
        private readonly ID2D1StrokeStyle1 strokeStyle;
        private readonly ID2D1SolidColorBrush transparentBrush;
        private ID2D1Geometry? geometry;
        private float strokeThickness;

        public ID2D1Image Output => commandList!;

        public GeometryShapeParameterSource(IGraphicsDevicesAndContext devices, GeometryShapeParameterBase parameter)
        {
            this.devices = devices;
            this.parameter = parameter;
            var dc = devices.DeviceContext;
            transparentBrush = dc.CreateSolidColorBrush(new(0, 0, 0, 0));
            disposer.Collect(transparentBrush);
            strokeStyle = devices.D2D.Factory.CreateStrokeStyle(new()
            {
                LineJoin = LineJoin.Miter,
                MiterLimit = 2.0f
            });
            disposer.Collect(strokeStyle);
            // Parameters without stroke settings get a solid brush with a default color, paired
            // with a fixed thickness in UpdateResources.
            brushSource = parameter is StrokeShapeParameterBase strokeParameter ? strokeParameter.Brush.CreateBrush(devices) : new SolidColorBrushSource(devices, new());
            disposer.Collect(brushSource);
        }

        /// <summary>
        /// Returns true when the brush changed, the hash of the parameters at this frame changed,
        /// or the screen size changed. Only the last two release and recreate the geometry.
        /// </summary>
        private bool UpdateResources(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            bool isChanged = brushSource.Update(timelineItemSourceDescription);

            int hash = parameter.ToParameterHashCode(
                timelineItemSourceDescription.ItemPosition.Frame,
                timelineItemSourceDescription.ItemDuration.Frame,
                timelineItemSourceDescription.FPS).ToHashCode();
            var ss = timelineItemSourceDescription.ScreenSize;
            if (parameterHash != hash || !screenSize.Equals(ss))
            {
                isChanged = true;
                parameterHash = hash;
                screenSize = ss;

                if (commandList is not null)
                {
                    disposer.RemoveAndDispose(ref commandList);
                }

                if (geometry is not null)
                {
                    disposer.RemoveAndDispose(ref geometry);
                }

                // For non-stroke parameters, 4000 doubled gives an 8000-wide stroke. Masked to the
                // geometry, it covers every interior point within 4000 units of the outline, which
                // fills shapes up to 8000 across.
                strokeThickness = parameter is StrokeShapeParameterBase strokeParameter ?
                    (float)strokeParameter.StrokeThickness.GetValue(
                    timelineItemSourceDescription.ItemPosition.Frame,
                    timelineItemSourceDescription.ItemDuration.Frame,
                    timelineItemSourceDescription.FPS) : 4000.0f;

                // The geometry depends on the screen size, which is why a screen size change alone
                // forces a rebuild. The factory may return null, and a null result is not given to
                // the disposer.
                geometry = parameter.CreateGeometry(devices,
                    timelineItemSourceDescription.ItemPosition.Frame,
                    timelineItemSourceDescription.ItemDuration.Frame,
                    timelineItemSourceDescription.FPS,
                    timelineItemSourceDescription.ScreenSize);
                if (geometry is not null)
                {
                    disposer.Collect(geometry);
                }
            }

            return isChanged;
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            // Nothing is re-recorded while the brush, parameters and screen size are all
            // unchanged, so the previous list stays as Output.
            if (!UpdateResources(timelineItemSourceDescription))
            {
                return;
            }

            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                disposer.RemoveAndDispose(ref commandList);
            }

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);

            // Adds an invisible rectangle around the origin to the recording, since the brush is
            // fully transparent.
            dc.DrawRectangle(new(-1, -1, 1, 1), transparentBrush);

            // The double-width stroke masked by its own geometry keeps only the inner half, so the
            // visible band is strokeThickness wide and lies inside the shape. If the geometry is
            // null, only the transparent rectangle is recorded.
            if (geometry != null)
            {
                dc.PushLayer(new()
                {
                    GeometricMask = geometry,
                    MaskTransform = System.Numerics.Matrix3x2.Identity,
                    Opacity = 1.0f,
                    ContentBounds = new(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue)
                }, default);
                dc.DrawGeometry(geometry, brushSource.Brush, strokeThickness * 2, strokeStyle);
                dc.PopLayer();
            }

            dc.EndDraw();
            dc.Target = null;

            // The list has to be closed after EndDraw, with the target detached, before it can be
            // used as Output.
            commandList.Close();
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Releases the brush, stroke style, transparent brush, geometry and command list,
                // guarded so this runs once.
                disposer?.Dispose();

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
