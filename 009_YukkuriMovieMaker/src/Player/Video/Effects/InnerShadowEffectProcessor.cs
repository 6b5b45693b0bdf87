/*
 * Builds an inner shadow as a chain of Direct2D effects. The source shape from
 * InnerShadowCustomEffect masks a brush-filled rectangle, which is then blurred, faded, shifted by
 * (X, Y), clipped to the source's own alpha, and merged with the source by a Composite or Blend
 * node before a final AffineTransform2D. CreateEffect assembles the chain once, setInput feeds the
 * source image into four nodes of the chain, and Update pushes per-frame parameters into the
 * nodes. The fields x through bounds keep the last applied values, so Update rewrites a node only
 * on the first call or when its value changes.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class InnerShadowEffectProcessor : VideoEffectProcessorBase
    {
        double x;
        double y;
        double blur;
        double opacity;
        Project.Blend blend;
        AffineTransform2DInterpolationMode interpolationMode;
        /// <summary>
        /// Kept so that Update can measure the shadow's local bounds when it sizes the brush
        /// rectangle.
        /// </summary>
        ID2D1Image? shadowOutput;
        /// <summary>
        /// Rectangle last filled into brushCommandList; a different rectangle makes Update record
        /// the list again.
        /// </summary>
        RawRectF bounds;

        readonly InnerShadowEffect item;

        readonly IGraphicsDevicesAndContext devices;

        readonly YukkuriMovieMaker.Plugin.Brush.IBrushSource brushSource;
        /// <summary>
        /// Recorded brush fill that serves as input 0 of brushAlphaMask.
        /// </summary>
        ID2D1CommandList? brushCommandList;

        InnerShadowCustomEffect? shadowEffect;
        AlphaMask? brushAlphaMask;
        GaussianBlur? blurEffect;
        ColorMatrix? colorMatrixEffect;
        AffineTransform2D? transformEffect;
        AlphaMask? maskEffect;
        /// <summary>
        /// Only one of compositeEffect and blendEffect is wired at a time, chosen by whether the
        /// blend mode is a composition mode.
        /// </summary>
        Composite? compositeEffect;
        Vortice.Direct2D1.Effects.Blend? blendEffect;
        AffineTransform2D? centeringEffect;

        /// <summary>
        /// 初回の更新かどうか
        /// </summary>
        bool isFirst = true;


        public InnerShadowEffectProcessor(IGraphicsDevicesAndContext devices, InnerShadowEffect item) : base(devices)
        {
            this.item = item;
            this.devices = devices;

            brushSource = item.Brush.CreateBrush(devices);
            disposer.Collect(brushSource);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // When the effect is passed through, no node is touched and the draw description is
            // returned unchanged.
            if (IsPassThroughEffect) return effectDescription.DrawDescription;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var x = item.X.GetValue(frame, length, fps);
            var y = item.Y.GetValue(frame, length, fps);
            var blur = item.Blur.GetValue(frame, length, fps);
            var opacity = item.Opacity.GetValue(frame, length, fps);
            var blend = item.BlendMode;
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            if (isFirst || this.x != x || this.y != y)
            {
                // The translation runs after blur and opacity, so the whole softened shadow moves
                // by (x, y) pixels.
                transformEffect!.TransformMatrix = Matrix3x2.CreateTranslation((float)x, (float)y);
            }
            if (isFirst || this.blur != blur)
            {
                blurEffect!.StandardDeviation = (float)blur;
            }
            if (isFirst || this.opacity != opacity)
            {
                // Only the alpha channel is scaled: opacity 50 gives alpha × 0.5, while the colour
                // channels pass through unchanged.
                colorMatrixEffect!.Matrix = new Matrix5x4(
                    1, 0, 0, 0,
                    0, 1, 0, 0,
                    0, 0, 1, 0,
                    0, 0, 0, (float)opacity / 100f,
                    0, 0, 0, 0);
            }
            //合成モードが変わっていたら適用
            if (isFirst || this.blend != blend)
            {
                // Changing to the other family of modes swaps the merge node. The old node has
                // both inputs detached and is disposed. The new node takes the source as input 0
                // and the masked shadow as input 1, and becomes the input of centeringEffect.
                if (blend.IsCompositionEffect())
                {
                    if (compositeEffect is null)
                    {
                        if (blendEffect is not null)
                        {
                            blendEffect?.SetInput(0, null, true);
                            blendEffect?.SetInput(1, null, true);
                            disposer.RemoveAndDispose(ref blendEffect);
                        }

                        compositeEffect = new Composite(devices.DeviceContext);
                        disposer.Collect(compositeEffect);
                        compositeEffect.SetInput(0, input, true);
                        //タイミングによって初期化されないのでここで初期化
                        using (var output = maskEffect!.Output)
                            compositeEffect.SetInput(1, output, true);
                        using (var output = compositeEffect.Output)
                            centeringEffect!.SetInput(0, output, true);
                    }
                    compositeEffect.Mode = blend.ToD2DCompositionMode();
                }
                else
                {
                    if (blendEffect is null)
                    {
                        if (compositeEffect is not null)
                        {
                            compositeEffect?.SetInput(0, null, true);
                            compositeEffect?.SetInput(1, null, true);
                            disposer.RemoveAndDispose(ref compositeEffect);
                        }

                        blendEffect = new Vortice.Direct2D1.Effects.Blend(devices.DeviceContext);
                        disposer.Collect(blendEffect);
                        blendEffect.SetInput(0, input, true);
                        //タイミングによって初期化されないのでここで初期化
                        using (var output = maskEffect!.Output)
                            blendEffect.SetInput(1, output, true);
                        using (var output = blendEffect.Output)
                            centeringEffect!.SetInput(0, output, true);
                    }
                    blendEffect.Mode = blend.ToD2DBlendMode();
                }
            }

            var deviceContext = devices.DeviceContext;
            var brushUpdated = brushSource.Update(effectDescription);
            //マスクは元の影と同じ形のCommandListに対して適用したいため、影の領域を元にBrushで満たす
            var rect = devices.DeviceContext.GetImageLocalBounds(shadowOutput!);
            // The rectangle is shifted by (-x, -y) and grown by four times the blur on every side.
            // For bounds (0,0,100,100) with x=10, y=0 and blur=5 this gives (-30,-20,110,120).
            rect = new RawRectF(
                rect.Left - (float)(x + blur * 4),
                rect.Top - (float)(y + blur * 4),
                rect.Right - (float)(x - blur * 4),
                rect.Bottom - (float)(y - blur * 4));
            // The fill is recorded again only on the first call, when the brush reports a change,
            // or when the rectangle moves; the old list is disposed first.
            if (isFirst || brushUpdated || !bounds.Equals(rect))
            {
                if (brushCommandList is not null)
                {
                    disposer.RemoveAndDispose(ref brushCommandList);
                }
                brushCommandList = deviceContext.CreateCommandList();
                disposer.Collect(brushCommandList);

                // Drawing goes into the command list rather than a visible target. Target is reset
                // to null afterwards, and the list is closed before it is used as an effect input.
                deviceContext.Target = brushCommandList;
                deviceContext.BeginDraw();
                // Clearing with null leaves everything outside the filled rectangle transparent.
                deviceContext.Clear(null);
                deviceContext.FillRectangle(rect, brushSource.Brush);
                deviceContext.EndDraw();

                deviceContext.Target = null;

                brushCommandList.Close();

                brushAlphaMask!.SetInput(0, brushCommandList, true);
            }

            //補間モードが変わっていたら適用
            if (isFirst || this.interpolationMode != interpolationMode)
            {
                // Both transforms use the same interpolation mode as the item's zoom, so the
                // offset and the final transform resample alike.
                transformEffect!.InterPolationMode = interpolationMode;
                centeringEffect!.InterPolationMode = interpolationMode;
            }

            // Cached values are stored only after every node has been updated, so the next call
            // compares against what the nodes now hold.
            isFirst = false;

            this.x = x;
            this.y = y;
            this.blur = blur;
            this.opacity = opacity;
            this.blend = blend;
            this.interpolationMode = interpolationMode;
            this.bounds = rect;

            return effectDescription.DrawDescription;
        }
        /// <summary>
        /// Returns null and keeps no nodes when the custom shadow effect reports it is not enabled.
        /// Otherwise it creates every node, registers each with disposer, and links them into one
        /// chain.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            shadowEffect = new InnerShadowCustomEffect(devices);
            if (!shadowEffect.IsEnabled)
            {
                shadowEffect?.Dispose();
                shadowEffect = null;
                return null;
            }
            disposer.Collect(shadowEffect);

            // The colour is opaque white. brushAlphaMask uses this output only as its mask (input
            // 1), so the visible colour comes from the brush.
            shadowEffect.Color = new Vector4(1, 1, 1, 1);
            brushAlphaMask = new AlphaMask(devices.DeviceContext);
            disposer.Collect(brushAlphaMask);

            blurEffect = new GaussianBlur(devices.DeviceContext)
            {
                Optimization = GaussianBlurOptimization.Quality,
                Cached = true,
            };
            disposer.Collect(blurEffect);

            colorMatrixEffect = new ColorMatrix(devices.DeviceContext);
            disposer.Collect(colorMatrixEffect);

            transformEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(transformEffect);

            maskEffect = new AlphaMask(devices.DeviceContext);
            disposer.Collect(maskEffect);

            // A Composite node is the initial merge node; the first Update replaces it with a
            // Blend node when the blend mode is not a composition mode.
            compositeEffect = new Composite(devices.DeviceContext);
            disposer.Collect(compositeEffect);

            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);

            // Each using releases the local Output reference once it has been handed to the next
            // node.
            using (var output = shadowEffect.Output)
                brushAlphaMask.SetInput(1, output, true);
            using (var output = brushAlphaMask.Output)
                blurEffect.SetInput(0, output, true);
            using (var output = blurEffect.Output)
                colorMatrixEffect.SetInput(0, output, true);
            using (var output = colorMatrixEffect.Output)
                transformEffect.SetInput(0, output, true);
            using (var output = transformEffect.Output)
                maskEffect.SetInput(0, output, true);
            using (var output = maskEffect.Output)
                compositeEffect.SetInput(1, output, true);
            using (var output = compositeEffect.Output)
                centeringEffect.SetInput(0, output, true);


            // The shadow output and the chain's final output are kept and registered with
            // disposer, so they are released together with the nodes.
            shadowOutput = shadowEffect.Output;
            disposer.Collect(shadowOutput);

            var output2 = centeringEffect.Output;
            disposer.Collect(output2);
            return output2;
        }

        /// <summary>
        /// Detaches the source and intermediate images from the nodes, including whichever merge
        /// node currently exists.
        /// </summary>
        protected override void ClearEffectChain()
        {
            shadowEffect?.SetInput(0, null, true);
            brushAlphaMask?.SetInput(0, null, true);
            brushAlphaMask?.SetInput(1, null, true);
            blurEffect?.SetInput(0, null, true);
            transformEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(0, null, true);
            maskEffect?.SetInput(1, null, true);
            compositeEffect?.SetInput(0, null, true);
            compositeEffect?.SetInput(1, null, true);

            blendEffect?.SetInput(0, null, true);
            blendEffect?.SetInput(1, null, true);
            centeringEffect?.SetInput(0, null, true);
        }

        /// <summary>
        /// The source enters in four places: as the shape for the shadow, as the clipping mask
        /// after the offset, and as the base layer of the merge node.
        /// </summary>
        protected override void setInput(ID2D1Image input)
        {
            shadowEffect?.SetInput(0, input, true);
            maskEffect?.SetInput(1, input, true);
            compositeEffect?.SetInput(0, input, true);
            blendEffect?.SetInput(0, input, true);
        }
    }
}
