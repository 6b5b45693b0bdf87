/*
 * Adds generated noise to an image through a Direct2D graph: a NoiseBlend with five inputs (the
 * source plus noise images for alpha, red, green and blue) feeds an AffineTransform2D, and the
 * transform's output is the processor's output. CreateEffect builds this fixed part once, setInput
 * feeds the source into slot 0, and Update runs every frame. Update compares the item's settings
 * with the copies it kept from the previous frame. A change of mode or parameter object rebuilds
 * the noise generators, a change of animated values only re-applies their parameters, and the
 * interpolation mode is pushed only when it differs. The returned draw description is passed
 * through unaltered.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Project.Effects.NoiseParameters;
using static YukkuriMovieMaker.Player.Video.InterpolationModeEx;
using NoiseEffect_ = YukkuriMovieMaker.Project.Effects.NoiseEffect;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class NoiseEffect : VideoEffectProcessorBase
    {
        readonly NoiseEffect_ item;

        /// <summary>
        /// True until the first Update has finished, which forces every change check to pass so the
        /// graph is configured at least once.
        /// </summary>
        bool isFirst;

        /// <summary>
        /// These fields, through interpolationMode, hold the values seen on the previous Update;
        /// each is compared with the current value to decide what must be rebuilt or re-applied.
        /// </summary>
        bool isColor;
        bool isAlpha;
        bool isUniqueSeed;
        /// <summary>
        /// Hash of the parameter's values at the previous frame; while it stays the same, the
        /// generators keep their current settings.
        /// </summary>
        int hash;
        NoiseParameterBase? parameter;
        AffineTransform2DInterpolationMode interpolationMode;

        /// <summary>
        /// One generator per channel, each created by the parameter object; a generator stays null
        /// while its channel is not in use.
        /// </summary>
        ID2D1Effect? noiseEffectA;
        ID2D1Effect? noiseEffectR;
        ID2D1Effect? noiseEffectG;
        ID2D1Effect? noiseEffectB;
        /// <summary>
        /// Opaque white flood that fills every noise slot without a generator, so slots 1 to 4 are
        /// all connected after a rebuild.
        /// </summary>
        Flood whiteEffect;
        NoiseBlend noiseBlend;
        AffineTransform2D centeringEffect;

        readonly IGraphicsDevicesAndContext devices;

        public NoiseEffect(IGraphicsDevicesAndContext devices, NoiseEffect_ item) : base(devices)
        {
            this.item = item;

            isFirst = true;
            this.devices = devices;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            // While the base reports pass-through, nothing is configured and the kept state is
            // left as it was, so the next active frame still compares against the last configured
            // values.
            if (IsPassThroughEffect)
            {
                return effectDescription.DrawDescription;
            }

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            var parameter = item.NoiseParameter;
            // The hash covers the parameter's values at this frame, so an animated parameter
            // usually gives a new hash each frame while a static one keeps it stable.
            var hash = parameter.GetParameterHash(frame, length, fps).ToHashCode();

            var isColor = item.IsColor;
            var isAlpha = item.IsAlpha;
            var isUniqueSeed = item.IsUniqueSeed;

            // The zoom interpolation mode of the drawn item is converted to the transform's
            // enumeration and later set on the centering transform.
            var interpolationMode = effectDescription.DrawDescription.ZoomInterpolationMode.ToTransform2D();

            #region Effectの構成

            // Structural rebuild: runs on the first frame, when colour or alpha mode flips, or
            // when the item holds a different parameter object (compared by reference, not by
            // value). The old generators are released before any new ones are created.
            if (isFirst || this.isColor != isColor || this.isAlpha != isAlpha || !ReferenceEquals(this.parameter, parameter))
            {
                if (noiseEffectA != null)
                {
                    disposer.RemoveAndDispose(ref noiseEffectA);
                }
                if (noiseEffectR != null)
                {
                    disposer.RemoveAndDispose(ref noiseEffectR);
                }
                if (noiseEffectG != null)
                {
                    disposer.RemoveAndDispose(ref noiseEffectG);
                }
                if (noiseEffectB != null)
                {
                    disposer.RemoveAndDispose(ref noiseEffectB);
                }

                // Monochrome mode: one generator feeds the red, green and blue slots alike, giving
                // grey noise, while the alpha slot gets plain white.
                if (isColor == false && isAlpha == false)
                {
                    noiseEffectA = parameter?.CreateEffect(devices);
                    if (noiseEffectA != null)
                    {
                        disposer.Collect(noiseEffectA);
                        using (var output = whiteEffect.Output)
                        {
                            noiseBlend.SetInput(1, output, true);
                        }
                        using (var output = noiseEffectA.Output)
                        {
                            noiseBlend.SetInput(2, output, true);
                            noiseBlend.SetInput(3, output, true);
                            noiseBlend.SetInput(4, output, true);
                        }
                    }
                    else
                    {
                        // Without a parameter to create a generator, every noise slot gets white.
                        using (var output = whiteEffect.Output)
                        {
                            noiseBlend.SetInput(1, output, true);
                            noiseBlend.SetInput(2, output, true);
                            noiseBlend.SetInput(3, output, true);
                            noiseBlend.SetInput(4, output, true);
                        }
                    }
                }
                else
                {
                    if (isColor)
                    {
                        // Colour mode creates three separate generators; they draw different noise
                        // once distinct seeds are applied further down.
                        noiseEffectR = parameter?.CreateEffect(devices);
                        noiseEffectG = parameter?.CreateEffect(devices);
                        noiseEffectB = parameter?.CreateEffect(devices);
                        if (noiseEffectR != null)
                        {
                            disposer.Collect(noiseEffectR);
                            disposer.Collect(noiseEffectG);
                            disposer.Collect(noiseEffectB);
                            using (var output = noiseEffectR.Output)
                            {
                                noiseBlend.SetInput(2, output, true);
                            }
                            using (var output = noiseEffectG.Output)
                            {
                                noiseBlend.SetInput(3, output, true);
                            }
                            using (var output = noiseEffectB.Output)
                            {
                                noiseBlend.SetInput(4, output, true);
                            }
                        }
                        else
                        {
                            using (var output = whiteEffect.Output)
                            {
                                noiseBlend.SetInput(2, output, true);
                                noiseBlend.SetInput(3, output, true);
                                noiseBlend.SetInput(4, output, true);
                            }
                        }
                    }
                    else
                    {
                        // Alpha-only mode leaves the colour slots white.
                        using (var output = whiteEffect.Output)
                        {
                            noiseBlend.SetInput(2, output, true);
                            noiseBlend.SetInput(3, output, true);
                            noiseBlend.SetInput(4, output, true);
                        }
                    }

                    // The alpha slot is handled separately from the colour slots, so colour and
                    // alpha noise can be combined.
                    if (isAlpha)
                    {
                        noiseEffectA = parameter?.CreateEffect(devices);
                        if (noiseEffectA != null)
                        {
                            disposer.Collect(noiseEffectA);
                            using (var output = noiseEffectA.Output)
                            {
                                noiseBlend.SetInput(1, output, true);
                            }
                        }
                        else
                        {
                            using (var output = whiteEffect.Output)
                            {
                                noiseBlend.SetInput(1, output, true);
                            }
                        }
                    }
                    else
                    {
                        using (var output = whiteEffect.Output)
                        {
                            noiseBlend.SetInput(1, output, true);
                        }
                    }
                }
            }

            // Parameter pass: fires on every rebuild trigger plus a new value hash or a toggled
            // unique-seed flag, so new generators receive their settings on the frame they are
            // created.
            if (isFirst || this.isColor != isColor || this.isAlpha != isAlpha || !ReferenceEquals(this.parameter, parameter) || this.hash != hash || this.isUniqueSeed != isUniqueSeed)
            {
                // Seeds are spaced 100 apart per channel so each generator draws different noise:
                // with unique seed off, A, R, G and B get 0, 100, 200 and 300; with it on and a
                // parameter hash of 5000, they get 5000, 5100, 5200 and 5300.
                var seed = isUniqueSeed ? parameter?.GetHashCode() ?? 0 : 0;
                parameter.SetParameterTo(noiseEffectA, frame, length, fps, seed);
                parameter.SetParameterTo(noiseEffectR, frame, length, fps, seed + 100);
                parameter.SetParameterTo(noiseEffectG, frame, length, fps, seed + 200);
                parameter.SetParameterTo(noiseEffectB, frame, length, fps, seed + 300);
            }

            if (isFirst || this.interpolationMode != interpolationMode)
            {
                centeringEffect.InterPolationMode = interpolationMode;
            }

            #endregion

            // Saved only after all the checks, because each condition above compares against the
            // previous frame's values.
            isFirst = false;
            this.parameter = parameter;
            this.hash = hash;
            this.interpolationMode = interpolationMode;
            this.isColor = isColor;
            this.isAlpha = isAlpha;
            this.isUniqueSeed = isUniqueSeed;

            return effectDescription.DrawDescription;
        }

        protected override void ClearEffectChain()
        {
            // Null-conditional because CreateEffect leaves noiseBlend null when the custom effect
            // is not enabled.
            noiseBlend?.SetInput(0, null, true);
            noiseBlend?.SetInput(1, null, true);
            noiseBlend?.SetInput(2, null, true);
            noiseBlend?.SetInput(3, null, true);
            noiseBlend?.SetInput(4, null, true);

            centeringEffect?.SetInput(0, null, true);
        }

        /// <summary>
        /// Builds noiseBlend followed by the centering transform and returns the transform's
        /// output, or returns null with no graph when NoiseBlend is not enabled. Only the
        /// transform's interpolation mode is set in this file.
        /// </summary>
        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            noiseBlend = new NoiseBlend(devices);
            
            if (noiseBlend.IsEnabled == false)
            {
                noiseBlend.Dispose();
                noiseBlend = null!;
                return null;
            }
            
            // Slot 0 takes the source, slot 1 the alpha noise and slots 2 to 4 the red, green and
            // blue noise.
            noiseBlend.InputCount = 5;
            disposer.Collect(noiseBlend);

            whiteEffect = new Flood(devices.DeviceContext)
            {
                Color = new(1, 1, 1, 1)
            };
            disposer.Collect(whiteEffect);

            centeringEffect = new AffineTransform2D(devices.DeviceContext);
            disposer.Collect(centeringEffect);

            using (var output = noiseBlend.Output)
            {
                centeringEffect.SetInput(0, output, true);
            }

            var o = centeringEffect.Output;
            disposer.Collect(o);

            return o;
        }

        protected override void setInput(ID2D1Image input)
        {
            // Only slot 0 takes the source; the noise slots are wired by Update.
            noiseBlend?.SetInput(0, input, true);
        }
    }
}
