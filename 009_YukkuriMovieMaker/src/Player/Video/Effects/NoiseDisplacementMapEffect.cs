using NWaves.Operations;
using System;
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects.NoiseParameters;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Warps the clip with a single noise-driven displacement map, or with a flat white map when
    /// there is no noise parameter.
    /// </summary>
    internal class NoiseDisplacementMapEffect : VideoEffectProcessorBase
    {
        Project.Effects.NoiseDisplacementMapEffect item;
        readonly IGraphicsDevicesAndContext devices;
        Flood? whiteEffect;

        ID2D1Effect? noiseEffect;
        DisplacementMap? displacementMapEffect;

        bool isFirst;
        int mode;
        float xScale;
        float yScale;
        float xCenter;
        float yCenter;
        int hash;
        RawRectF bounds;
        NoiseParameterBase? noiseParameter;

        public NoiseDisplacementMapEffect(IGraphicsDevicesAndContext devices, Project.Effects.NoiseDisplacementMapEffect item) : base(devices)
        {
            this.item = item;
            this.devices = devices;

            isFirst = true;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {

            if (IsPassThroughEffect)
                return effectDescription.DrawDescription;

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var mode = (int)item.Mode;
            item.Transform.GetParameterValue(effectDescription, out var xScale, out var yScale, out var xCenter, out var yCenter);

            var noiseParameter = item.NoiseParameter;
            var hash = noiseParameter?.GetParameterHash(frame, length, fps).ToHashCode() ?? 0;
            var bounds = devices.DeviceContext.GetImageLocalBounds(input);


            // The displacement region follows the input's local bounds. It is updated before the
            // noise is rebuilt, and the two steps do not depend on each other.
            if (isFirst || !this.bounds.Equals(bounds))
            {
                displacementMapEffect!.Left = bounds.Left;
                displacementMapEffect!.Top = bounds.Top;
                displacementMapEffect!.Right = bounds.Right;
                displacementMapEffect!.Bottom = bounds.Bottom;
            }

            // A new noise effect is created only when the parameter object is swapped. The old
            // effect is disposed first so it is not kept alive.
            if (isFirst || this.noiseParameter != noiseParameter)
            {
                if (this.noiseEffect != null)
                {
                    disposer.RemoveAndDispose(ref noiseEffect);
                }
                noiseEffect = noiseParameter?.CreateEffect(devices);

                if (noiseEffect != null)
                {
                    disposer.Collect(this.noiseEffect);
                    using (var noise = this.noiseEffect.Output)
                        displacementMapEffect!.SetInput(1, noise, true);
                }
                else
                {
                    // Without a noise parameter, a uniform white image is used as the map, so
                    // input 1 is never left empty.
                    using (var flood = whiteEffect!.Output)
                        displacementMapEffect!.SetInput(1, flood, true);
                }
            }
            // A new parameter object, or a changed hash, means the noise settings must be pushed
            // again. The offset 0 matches the red channel of the colour-shift effect.
            if (isFirst || this.noiseParameter != noiseParameter || this.hash != hash)
            {
                noiseParameter?.SetParameterTo(this.noiseEffect!, frame, length, fps, 0);
            }
            if (isFirst || this.mode != mode)
            {
                displacementMapEffect!.Mode = mode;
            }
            if (isFirst || this.xScale != xScale)
            {
                displacementMapEffect!.XScale = xScale;
            }
            if (isFirst || this.yScale != yScale)
            {
                displacementMapEffect!.YScale = yScale;
            }
            if (isFirst || this.xCenter != xCenter)
            {
                displacementMapEffect!.CenterX = xCenter;
            }
            if (isFirst || this.yCenter != yCenter)
            {
                displacementMapEffect!.CenterY = yCenter;
            }

            // The current values are cached after all comparisons, so that next frame only changed
            // settings are sent.
            isFirst = false;
            this.mode = mode;
            this.xScale = xScale;
            this.yScale = yScale;
            this.xCenter = xCenter;
            this.yCenter = yCenter;
            this.noiseParameter = noiseParameter;
            this.hash = hash;
            this.bounds = bounds;
            return effectDescription.DrawDescription;
        }

        protected override ID2D1Image CreateEffect(IGraphicsDevicesAndContext devices)
        {
            displacementMapEffect = new(devices);
            // When the displacement map is unavailable, null is returned and no Flood is created.
            if (!displacementMapEffect.IsEnabled)
            {
                displacementMapEffect.Dispose();
                displacementMapEffect = null;
                return null;
            }
            disposer.Collect(displacementMapEffect);

            whiteEffect = new(devices.DeviceContext) { Color = new(1, 1, 1, 1) };
            disposer.Collect(whiteEffect);

            var output = displacementMapEffect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            displacementMapEffect?.SetInput(0, input, true);
        }

        /// <summary>
        /// Both the image input and the displacement source input are detached.
        /// </summary>
        protected override void ClearEffectChain()
        {
            displacementMapEffect?.SetInput(0, null, true);
            displacementMapEffect?.SetInput(1, null, true);
        }
    }
}
