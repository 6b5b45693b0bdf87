/*
 * Draws a fan shape into a Direct2D command list that serves as the output image. Update computes
 * a hash of the fan parameters at the current frame and asks the brush source whether it changed.
 * When neither changed and a command list exists, the previous recording is reused. Otherwise the
 * old list is released and a new one is recorded. Depending on IsShowCutLine, the recording either
 * strokes the fan outline or strokes a circle, clipped in both cases to the fan geometry. Output
 * is null until the first Update.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items.ShapeGeometry
{
    internal class FanShapeSource : IShapeSource
    {
        private readonly DisposeCollector disposer = new();
        private readonly IGraphicsDevicesAndContext devices;
        private readonly FanShapeParameter item;

        private int parameterHashCode;
        private ID2D1CommandList? commandList;
        /// <summary>
        /// Fully transparent brush, used only to add an invisible rectangle to each recording.
        /// </summary>
        private readonly ID2D1SolidColorBrush transparentBrush;
        private readonly YukkuriMovieMaker.Plugin.Brush.IBrushSource brushSource;
        /// <summary>
        /// Miter joins with limit 2, used only for the fan-outline stroke. The circle stroke uses
        /// the default style.
        /// </summary>
        private readonly ID2D1StrokeStyle1 strokeStyle;
        private float strokeThickness;

        public ID2D1Image Output => commandList!;

        public FanShapeSource(IGraphicsDevicesAndContext devices, FanShapeParameter item)
        {
            this.devices = devices;
            this.item = item;
            transparentBrush = devices.DeviceContext.CreateSolidColorBrush(new(0, 0, 0, 0));
            disposer.Collect(transparentBrush);
            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);
            strokeStyle = devices.D2D.Factory.CreateStrokeStyle(new()
            {
                LineJoin = LineJoin.Miter,
                MiterLimit = 2.0f
            });
            disposer.Collect(strokeStyle);
        }

        public void Update(TimelineItemSourceDescription timelineItemSourceDescription)
        {
            int frame = timelineItemSourceDescription.ItemPosition.Frame;
            int length = timelineItemSourceDescription.ItemDuration.Frame;
            int fps = timelineItemSourceDescription.FPS;
            int hashCode = item.ToParameterHashCode(frame, length, fps).ToHashCode();
            bool isBrushChanged = brushSource.Update(timelineItemSourceDescription);

            // Skips redrawing when the parameters hash the same at this frame and the brush
            // reports no change. The brush source is updated before this check so its state stays
            // current even when nothing is redrawn.
            if (commandList is not null && parameterHashCode == hashCode && !isBrushChanged)
            {
                return;
            }

            parameterHashCode = hashCode;

            strokeThickness = (float)item.StrokeThickness.GetValue(frame, length, fps);


            var dc = devices.DeviceContext;

            if (commandList is not null)
            {
                // The previous recording is released before a new one replaces it, so the disposer
                // never holds more than one command list.
                disposer.RemoveAndDispose(ref commandList);
            }

            commandList = dc.CreateCommandList();
            disposer.Collect(commandList);
            dc.Target = commandList;
            dc.BeginDraw();
            dc.Clear(null);

            // Strokes a small rectangle around the origin with the transparent brush. The result
            // adds no visible pixels.
            dc.DrawRectangle(new(-1, -1, 1, 1), transparentBrush);

            // The stroke is drawn at twice the thickness and masked by the same geometry. Only the
            // inner half of the centered stroke survives, so the visible band is exactly
            // strokeThickness wide and lies inside the fan. Example: thickness 5 draws a 10-wide
            // stroke, and 5 of it remains.
            if (item.IsShowCutLine)
            {
                using var geometry = FanGeometryFactory.Create(devices.D2D, item, frame, length, fps);

                // If the factory returns no geometry, the list holds only the transparent
                // rectangle.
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
            }
            else
            {
                using var geometry = FanGeometryFactory.Create(devices.D2D, item, frame, length, fps);
                using var circle = FanGeometryFactory.CreateCircleGeometry(devices.D2D, item, frame, length, fps);

                if (geometry != null && circle != null)
                {
                    dc.PushLayer(new()
                    {
                        GeometricMask = geometry,
                        MaskTransform = System.Numerics.Matrix3x2.Identity,
                        Opacity = 1.0f,
                        ContentBounds = new(float.MinValue, float.MinValue, float.MaxValue, float.MaxValue)
                    }, default);
                    dc.DrawGeometry(circle, brushSource.Brush, strokeThickness * 2);
                    dc.PopLayer();
                }
            }

            dc.EndDraw();
            dc.Target = null;

            // The list has to be closed after EndDraw, with the target detached, before it can be
            // drawn as Output.
            commandList.Close();
        }

        #region IDisposable

        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                // Releases the brush source, stroke style, transparent brush and current command
                // list together, only once.
                disposer.Dispose();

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
