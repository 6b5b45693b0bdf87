/*
 * Wraps a pixel-shader noise reduction effect whose shader is loaded from the "NoiseReduction"
 * resource. The outer properties read and write the effect through Direct2D property indices.
 * EffectImpl's setters clamp each value and rebuild a constant buffer of range, per-sample level
 * and limit for the shader. The rect mappings grow every region by range pixels, so the shader
 * always has the neighborhood it samples.
 */
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class NoiseReduction : D2D1CustomShaderEffectBase
    {
        /// <summary>
        /// Upper bound for Range, which caps the sample window at 17x17.
        /// </summary>
        public const int MaxRange = 8;

        public NoiseReduction(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// These go through the effect's property system by index, so values read back are the
        /// clamped values stored in EffectImpl.
        /// </summary>
        public float Strength { get => GetFloatValue((int)EffectImpl.Properties.Strength); set => SetValue((int)EffectImpl.Properties.Strength, value); }
        public int Range { get => GetIntValue((int)EffectImpl.Properties.Range); set => SetValue((int)EffectImpl.Properties.Range, value); }
        public float Threshold { get => GetFloatValue((int)EffectImpl.Properties.Threshold); set => SetValue((int)EffectImpl.Properties.Threshold, value); }

        [CustomEffect]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            ConstantBuffer constants;

            /// <summary>
            /// Initial values. Each setter clamps its input and then pushes new constants.
            /// </summary>
            float strength = 100f;
            int range = 2;
            float threshold = 20f;

            public EffectImpl() : base(ShaderResourceUri.Get("NoiseReduction"))
            {
            }

            public override void SetDrawInfo(ID2D1DrawInfo drawInfo)
            {
                base.SetDrawInfo(drawInfo);
                // Point filtering with a single level of detail on input 0. This step is skipped
                // while drawInformation is null.
                drawInformation?.SetInputDescription(0, new InputDescription { Filter = Filter.MinMagMipPoint, LevelOfDetailCount = 1 });
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
            public float Strength
            {
                get => strength;
                set { strength = Math.Clamp(value, 0f, 100f); UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Int32, (int)Properties.Range)]
            public int Range
            {
                get => range;
                set { range = Math.Clamp(value, 1, MaxRange); UpdateConstants(); }
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Threshold)]
            public float Threshold
            {
                get => threshold;
                set { threshold = Math.Clamp(value, 0f, 200f); UpdateConstants(); }
            }

            protected override void UpdateConstants()
            {
                // Example: range 2 gives diameter 5 and 25 samples, so strength 100 gives a Level
                // of 1/25 = 0.04, and threshold 20 gives a Limit of 20/512, about 0.039.
                int diameter = 2 * range + 1;
                int sampleCount = diameter * diameter;
                constants.Range = range;
                constants.Level = strength / 100f / sampleCount;
                constants.Limit = threshold / 512f;
                // Nothing is sent while drawInformation is null, so the values set before then
                // only reach the shader on a later call.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            // D2D computes this backward: how far one output pixel samples the input, i.e. the margin required before the shader runs.
            public override void MapOutputRectToInputRects(Vortice.RawRect outputRect, Vortice.RawRect[] inputRects)
            {
                // Direct2D supplies one slot per input. This effect fills only slot 0.
                if (inputRects.Length < 1) throw new ArgumentOutOfRangeException(nameof(inputRects));
                inputRects[0] = Expand(outputRect, range);
            }

            // Forward counterpart: a changed input pixel invalidates its whole neighborhood in the output.
            public override Vortice.RawRect MapInvalidRect(int inputIndex, Vortice.RawRect invalidInputRect)
            {
                return Expand(invalidInputRect, range);
            }

            /// <summary>
            /// Saturating expansion: when subtracting or adding the margin would overflow, the edge
            /// clamps to int.MinValue or int.MaxValue instead of wrapping. For example, a Left of
            /// int.MinValue + 1 with margin 2 becomes int.MinValue.
            /// </summary>
            static Vortice.RawRect Expand(Vortice.RawRect rect, int margin)
            {
                return new Vortice.RawRect(
                    rect.Left < int.MinValue + margin ? int.MinValue : rect.Left - margin,
                    rect.Top < int.MinValue + margin ? int.MinValue : rect.Top - margin,
                    rect.Right > int.MaxValue - margin ? int.MaxValue : rect.Right + margin,
                    rect.Bottom > int.MaxValue - margin ? int.MaxValue : rect.Bottom + margin);
            }

            /// <summary>
            /// Field order sets the byte layout handed to the pixel shader, so reordering fields
            /// changes what the shader reads.
            /// </summary>
            struct ConstantBuffer
            {
                public int Range;

                public float Level;

                public float Limit;
            }

            /// <summary>
            /// Indices shared by the property attributes and the outer wrapper, so reordering them
            /// changes which property each index addresses.
            /// </summary>
            public enum Properties
            {
                Strength,
                Range,
                Threshold,
            }
        }
    }
}
