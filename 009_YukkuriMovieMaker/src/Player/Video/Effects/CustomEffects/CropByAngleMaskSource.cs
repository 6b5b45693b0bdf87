/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the CropByAngleMaskSource shader
 * resource, that has a single float property, Width. The wrapper sets Width by property index. The
 * inner effect stores it in a constant buffer and passes that buffer to the pixel shader.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    //角度でクロップする時のマスク作成
    internal sealed class CropByAngleMaskSource : D2D1CustomShaderEffectBase
    {
        public CropByAngleMaskSource(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// The index used here must match the one in the CustomEffectProperty attribute on
        /// EffectImpl.Width, so that both refer to the same property.
        /// </summary>
        public float Width { get => GetFloatValue((int)EffectImpl.Properties.Width); set => SetValue((int)EffectImpl.Properties.Width, value); }

        [CustomEffect(1)]
        private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            { 
                Width,
            }

            private struct ConstantBuffer
            {
                public float Width;
            }

            private ConstantBuffer constants;

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Width)]
            public float Width
            {
                get => constants.Width;
                set
                {
                    constants.Width = value;
                    UpdateConstants();
                }
            }


            public EffectImpl() : base(ShaderResourceUri.Get("CropByAngleMaskSource"))
            {
            }

            protected override void UpdateConstants()
            {
                // Until drawInformation is assigned, this call is skipped and Width is kept only
                // in constants.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }
        }
    }
}
