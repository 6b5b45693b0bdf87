/*
 * Draws a stroked outline around an image with a Direct2D graph. The custom Outline effect turns
 * the source's shape into a mask, and AlphaMask cuts a brush-filled rectangle to that mask. The
 * result is blurred, faded, composited with the source, moved by an offset, zoom and rotation, and
 * finally drawn over a bottom layer that is either the cropped source or transparent. CreateEffect
 * wires this chain once and setInput feeds the source to both the outline and the first composite.
 * Update pushes only the settings that changed since the previous frame and redraws the brush when
 * it or the outline bounds change.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Project.Effects;
using Outline = YukkuriMovieMaker.Player.Video.Effects.CustomEffects.Outline;
using OutlineEffect_ = YukkuriMovieMaker.Project.Effects.OutlineEffect;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class OutlineEffect : VideoEffectProcessorBase
    {
        private readonly OutlineEffect_ item;
        private readonly IGraphicsDevicesAndContext devices;

        /// <summary>
        /// Forces every check in Update to pass on the first call.
        /// </summary>
        private bool isFirstUpdate = true;
        /// <summary>
        /// Set by setInput so that Update rewires the crop layer, which may still hold the previous
        /// source image.
        /// </summary>
        private bool isInputChanged;

        /// <summary>
        /// Values from the previous Update; each is compared with the current value so unchanged
        /// settings are not pushed again.
        /// </summary>
        private double x, y, zoom, rotation;
        private bool isMoved;

        private double thickness;
        private double blur;
        private double opacity;

        private bool isOutlineOnly;
        private bool isAngular;

        /// <summary>
        /// Local bounds of the outline output at the last brush redraw; a change in them redraws
        /// the brush and resizes the crop.
        /// </summary>
        private RawRectF bounds;

        private readonly IBrushSource brushSource;
        /// <summary>
        /// Command list holding the brush painted over the outline bounds; it is the colour input
        /// of the alpha mask and is replaced on every redraw.
        /// </summary>
        private ID2D1CommandList brushCommandList;

        private Outline? outlineEffect;
        /// <summary>
        /// Kept apart from the outline effect so Update can query its bounds each frame.
        /// </summary>
        private ID2D1Image? outlineOutput;
        private AlphaMask? alphaMaskEffect;
        private GaussianBlur? blurEffect;
        private Vortice.Direct2D1.Effects.Opacity? opacityEffect;
        private Composite? compositeEffect;
        private Flood? floodEffect;
        private Crop? cropEffect;
        private AffineTransform2D? transformEffect;
        private Composite? compositeEffect2;

        /// <summary>
        /// The brush source is created once here and refreshed by Update on every frame.
        /// </summary>
        public OutlineEffect(IGraphicsDevicesAndContext devices, OutlineEffect_ item) : base(devices)
        {
            this.item = item;
            this.devices = devices;

            brushSource = item.StrokeBrush.CreateBrush(devices);
            disposer.Collect(brushSource);
        }

        /// <summary>
        /// Returns null and builds nothing when the custom Outline effect is not enabled; otherwise
        /// the output of the final composite becomes the processor output.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            outlineEffect = new(devices);

            if (outlineEffect.IsEnabled == false)
            {
                outlineEffect.Dispose();
                outlineEffect = null;
                return null;
            }

            outlineEffect.Cached = true;
            // Drawn in opaque white because the outline only serves as a mask; the stroke's colour
            // comes from the brush.
            outlineEffect.Color = new System.Numerics.Vector4(1, 1, 1, 1);
            disposer.Collect(outlineEffect);

            alphaMaskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(alphaMaskEffect);

            blurEffect = new GaussianBlur(devices.DeviceContext);
            disposer.Collect(blurEffect);

            compositeEffect = new Composite(devices.DeviceContext);
            disposer.Collect(compositeEffect);

            opacityEffect = new Vortice.Direct2D1.Effects.Opacity(devices.DeviceContext);
            disposer.Collect(opacityEffect);

            // Transparent flood used as the bottom layer when the source is not needed beneath the
            // moved outline.
            floodEffect = new Flood(devices.DeviceContext)
            {
                Color = new(0, 0, 0, 0)
            };
            disposer.Collect(floodEffect);

            cropEffect = new Crop(devices.DeviceContext);
            disposer.Collect(cropEffect);

            transformEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            // Input 0 is the bottom layer from the crop, and input 1 is the transformed outline
            // drawn over it.
            compositeEffect2 = new Composite(devices.DeviceContext)
            { 
                InputCount = 2,
            };
            disposer.Collect(compositeEffect2);

            outlineOutput = outlineEffect.Output;
            disposer.Collect(outlineOutput);

            using (var output = outlineEffect.Output)
            {
                // The outline is the mask on input 1; input 0, the brush image, is set by Update.
                alphaMaskEffect.SetInput(1, output, true);
            }

            using (var output = alphaMaskEffect.Output)
            {
                blurEffect.SetInput(0, output, true);
            }

            using (var output = blurEffect.Output)
            {
                opacityEffect.SetInput(0, output, true);
            }

            using (var output = opacityEffect.Output)
            {
                compositeEffect.SetInput(0, output, true);
            }
            using (var output = compositeEffect.Output)
            {
                transformEffect.SetInput(0, output, true);
            }

            using (var output = transformEffect.Output)
            {
                compositeEffect2.SetInput(1, output, true);
            }

            using (var output = cropEffect.Output)
            {
                compositeEffect2.SetInput(0, output, true);
            }

            var o = compositeEffect2.Output;
            disposer.Collect(o);
            return o;
        }

        protected override void setInput(ID2D1Image input)
        {
            isInputChanged = true;
            // The source goes into the outline generator and onto the first composite, where it is
            // either drawn over the outline or cut out of it.
            outlineEffect?.SetInput(0, input, true);
            compositeEffect?.SetInput(1, input, true);
        }

        protected override void ClearEffectChain()
        {
            outlineEffect?.SetInput(0, null, true);

            alphaMaskEffect?.SetInput(0, null, true);
            alphaMaskEffect?.SetInput(1, null, true);
            blurEffect?.SetInput(0, null, true);
            opacityEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);
            transformEffect?.SetInput(0, null, true);
            compositeEffect2?.SetInput(0, null, true);
            compositeEffect2?.SetInput(1, null, true);
            cropEffect?.SetInput(0, null, true);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            var dc = devices.DeviceContext;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var zoom = item.Zoom.GetValue(frame, length, fps);
            var rotation = item.Rotation.GetValue(frame, length, fps);
            // Rounded to one decimal, so 2.96 and 3.04 both become 3.0 and do not push a new
            // thickness.
            var thickness = Math.Round(item.StrokeThickness.GetValue(frame, length, fps), 1);
            var blur = item.Blur.GetValue(frame, length, fps);
            var opacity = item.Opacity.GetValue(frame, length, fps);

            var isOutlineOnly = item.IsOutlineOnly;
            var isAngular = item.IsAngular;

            // Moved means the outline transform is not the identity: any offset, a zoom other than
            // 100, or any rotation.
            var isMoved = x != 0 || y != 0 || zoom != 100 || rotation != 0;


            if (isFirstUpdate || this.thickness != thickness)
            {
                outlineEffect.Thickness = (float)thickness;
            }
            
            if (isFirstUpdate || this.isAngular != isAngular)
            {
                outlineEffect.IsAngular = isAngular;
            }

            if (isFirstUpdate || this.opacity != opacity)
            {
                opacityEffect.Value = (float)(opacity / 100);
            }

            if (isFirstUpdate || this.blur != blur)
            {
                blurEffect.StandardDeviation = (float)blur;
            }

            if (isFirstUpdate || this.isOutlineOnly != isOutlineOnly || this.isMoved != isMoved)
            {
                // DestinationOut removes the source's area from the outline and leaves only the
                // ring; it is used when only the outline is wanted, or when the outline is moved
                // and the source comes from the crop layer instead. SourceOver draws the source on
                // top of the outline in place.
                compositeEffect.Mode = (isOutlineOnly || isMoved) ? CompositeMode.DestinationOut : CompositeMode.SourceOver;
            }

            if (isFirstUpdate || this.x != x || this.y != y || this.zoom != zoom || this.rotation != rotation || this.isOutlineOnly != isOutlineOnly)
            {
                // Applied in the order rotation, scale, translation with System.Numerics row
                // vectors: with rotation 90, zoom 200 and x 10, the point (1, 0) becomes (0, 1),
                // then (0, 2), then (10, 2).
                var offset = new Vector2((float)x, (float)y);
                transformEffect.TransformMatrix
                    = Matrix3x2.CreateRotation((float)(rotation * Math.PI / 180))
                    * Matrix3x2.CreateScale((float)(zoom / 100))
                    * Matrix3x2.CreateTranslation(offset)
                    ;
            }
            
            if (isFirstUpdate || isInputChanged || this.isMoved != isMoved || this.isOutlineOnly != isOutlineOnly)
            {
                // The crop input is rewired only when the source, the moved state or the
                // outline-only flag has changed.
                if (isMoved && !isOutlineOnly)
                {
                    //しない場合、transformEffectで移動した分のピクセルが見えてしまう。
                    cropEffect.SetInput(0, input, true);
                }
                else
                {
                    //なくても構わないがcompositeEffectの最適化のために残しておく。
                    using (var output = floodEffect.Output)
                    {
                        cropEffect.SetInput(0, output, true);
                    }
                }
            }

            //枠線描画ブラシの更新
            var bounds = dc.GetImageLocalBounds(outlineOutput);
            // The brush source is updated every frame and reports whether the brush changed.
            var updated = brushSource.Update(effectDescription);
            if (isFirstUpdate || updated || !this.bounds.Equals(bounds))
            {
                if (brushCommandList != null)
                {
                    disposer.RemoveAndDispose(ref brushCommandList);
                }

                // The brush is recorded into a command list: the list is set as the target,
                // cleared to transparent and filled over the outline bounds with the brush, then
                // the target is reset and the list is closed, since Direct2D can use a command
                // list as an image only after it is closed.
                brushCommandList = dc.CreateCommandList();
                disposer.Collect(brushCommandList);
                dc.Target = brushCommandList;

                dc.BeginDraw();
                dc.Clear(null);
                dc.FillRectangle(bounds, brushSource.Brush);
                dc.EndDraw();

                dc.Target = null;
                brushCommandList.Close();

                alphaMaskEffect.SetInput(0, brushCommandList, true);
                // The crop takes the same bounds, so the bottom layer is limited to the outline's
                // area.
                cropEffect.Rectangle = new(bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
            }

            // State is saved only after every comparison above has used the previous frame's
            // values.
            isFirstUpdate = false;
            isInputChanged = false;
            this.x = x;
            this.y = y;
            this.zoom = zoom;
            this.rotation = rotation;
            this.isMoved = isMoved;
            this.thickness = thickness;
            this.blur = blur;
            this.opacity = opacity;
            this.isOutlineOnly = isOutlineOnly;
            this.isAngular = isAngular;
            this.bounds = bounds;

            return effectDescription.DrawDescription;
        }
    }
}
