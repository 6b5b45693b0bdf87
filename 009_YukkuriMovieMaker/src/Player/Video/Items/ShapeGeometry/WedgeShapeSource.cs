/*
 * Renders a wedge shape into a Direct2D command list, which Output exposes as the image. Update
 * builds a hash of the item's parameters at the current frame and asks the brush source to update.
 * It records the drawing again only when there is no list yet, the hash differs or the brush
 * changed. Both drawing paths clip to the wedge geometry through a layer and stroke with double
 * the thickness, so only the half of the stroke inside the shape shows. The constructor's brushes
 * and stroke style, and each new list, are owned by the disposer.
 */
using System.Numerics;
using System.Windows.Media;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    /// <summary>
    /// くさび用のShapeSource
    /// </summary>
    internal class WedgeShapeSource : IShapeSource
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly WedgeShapeParameter item;
        /// <summary>
        /// Hash of the parameters used for the last recording.
        /// </summary>
        private int parameterHashCode;
        private ID2D1CommandList? commandList;
        private readonly ID2D1SolidColorBrush transparentBrush;
        private readonly IBrushSource brushSource;
        /// <summary>
        /// Miter joins with a limit of 2, used only when the cut line is shown.
        /// </summary>
        private readonly ID2D1StrokeStyle1 strokeStyle;
        private float strokeThickness;

        public ID2D1Image? Output => commandList;
        private readonly DisposeCollector disposer = new();

        public WedgeShapeSource(IGraphicsDevicesAndContext devices, WedgeShapeParameter item)
        {
            this.devices = devices;
            this.item = item;
            transparentBrush = devices.DeviceContext.CreateSolidColorBrush(new Color4(0, 0, 0, 0));
            disposer.Collect(transparentBrush);

            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);

            strokeStyle = devices.D2D.Factory.CreateStrokeStyle(new StrokeStyleProperties1() { LineJoin = LineJoin.Miter, MiterLimit = 2 });
            disposer.Collect(strokeStyle);
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            var frame = timelineItemSourceDescription.ItemPosition.Frame;
            var length = timelineItemSourceDescription.ItemDuration.Frame;
            var fps = timelineItemSourceDescription.FPS;

            // Hashing stands in for comparing each parameter, so a hash collision would wrongly
            // keep the old image.
            var parameterHashCode = item.ToParameterHashCode(frame, length, fps).ToHashCode();

            // The brush is updated before the cache check and on every call, so its own state
            // advances even when the shape is unchanged.
            var brushUpdated = brushSource.Update(timelineItemSourceDescription);

            if (commandList is not null && parameterHashCode == this.parameterHashCode && !brushUpdated) return;
            this.parameterHashCode = parameterHashCode;
            
            strokeThickness = (float)item.StrokeThickness.GetValue(frame, length, fps);

            var dc = this.devices.DeviceContext;
            if (commandList is not null)
            {
                // The previous list is disposed and removed from the disposer so it doesn't keep
                // collecting old lists.
                disposer.RemoveAndDispose(ref commandList);
            }
            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);

            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear();

            // A transparent square from -1 to 1 gives the recording content around the origin even
            // if nothing else is drawn.
            dc.FillRectangle(new RawRectF(-1, -1, 1, 1), transparentBrush);

            if (item.IsShowCutLine)
            {
                // The wedge outline is both the clip mask and the stroked path. With a width of
                // twice strokeThickness clipped to the inside, the visible edge is strokeThickness
                // wide.
                using var geometry = WedgeGeometryFactory.Create(devices.D2D, item, frame, length, fps);
                dc.PushLayer(new LayerParameters1()
                {
                    GeometricMask = geometry,
                    MaskTransform = Matrix3x2.Identity,
                    Opacity = 1f,
                    ContentBounds = new RawRectF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue),
                }, null);
                dc.DrawGeometry(geometry, this.brushSource.Brush, strokeThickness * 2f, strokeStyle);

                dc.PopLayer();
            }
            else
            {
                using var geometry = WedgeGeometryFactory.Create(devices.D2D, item, frame, length, fps);
                // Without the cut line, the triangle outline is stroked instead and clipped to the
                // wedge, so the wedge's own outline is not drawn.
                using var triangleGeometry = WedgeGeometryFactory.CreateTriangleGeometry(devices.D2D, item, frame, length, fps);
                dc.PushLayer(new LayerParameters1()
                {
                    GeometricMask = geometry,
                    MaskTransform = Matrix3x2.Identity,
                    Opacity = 1f,
                    ContentBounds = new RawRectF(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue),
                }, null);
                dc.DrawGeometry(triangleGeometry, this.brushSource.Brush, strokeThickness * 2f);
                dc.PopLayer();
            }

            dc.EndDraw();
            // The target is detached and the list closed after EndDraw, which leaves it ready to
            // be used as an image.
            dc.Target = null;
            commandList.Close();
        }

        #region IDisposable members

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeat calls no-ops, so the brush source, stroke style and list are
            // released once.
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
