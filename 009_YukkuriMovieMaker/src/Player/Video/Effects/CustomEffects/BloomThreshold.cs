/*
 * Wraps a one-input Direct2D pixel shader with one float parameter: the wrapper's Value goes
 * through GetFloatValue and SetValue by property index to EffectImpl.Value, which keeps it in a
 * one-field constant buffer and sends that buffer to the shader on every set.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// Keeps the parts of the input brighter than Value (the bloom source of the radial light).
    /// The shader is "BloomThreshold".
    /// </summary>
    internal sealed class BloomThreshold : D2D1CustomShaderEffectBase
    {
        public BloomThreshold(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Value { get => GetFloatValue((int)EffectImpl.Properties.Value); set => SetValue((int)EffectImpl.Properties.Value, value); }

        [CustomEffect(1)]
        private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public EffectImpl() : base(ShaderResourceUri.Get("BloomThreshold"))
            {
            }

            private struct ConstantBuffer
            {
                public float Value;
            }

            public enum Properties
            {
                Value = 0,
            }

            /// <summary>
            /// The struct's layout is what the shader reads as its constant buffer, a single float.
            /// </summary>
            private ConstantBuffer constants;

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Value)]
            public float Value
            {
                get => constants.Value;
                set
                {
                    constants.Value = value;
                    UpdateConstants();
                }
            }

            protected override void UpdateConstants()
            {
                // Skipped while drawInformation is null; the value is still kept in constants.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }
        }
    }
}
