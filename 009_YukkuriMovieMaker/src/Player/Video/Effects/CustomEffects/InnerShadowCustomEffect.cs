/*
 * Inner shadow effect built on shared shader-effect base classes. The wrapper creates an
 * EffectImpl, whose shader comes from the InnerShadow resource, and forwards its single Color
 * property by index. The implementation keeps Color in a constant buffer that is pushed to the
 * pixel shader on every set, and it declares an unbounded output rectangle.
 */
using System.Numerics;
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;

internal sealed class InnerShadowCustomEffect : D2D1CustomShaderEffectBase
{
    public InnerShadowCustomEffect(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
    {
    }

    public Vector4 Color
    {
        get => GetVector4Value((int)EffectImpl.Properties.Color);
        set => SetValue((int)EffectImpl.Properties.Color, value);
    }

    [CustomEffect(1)]
    private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        public EffectImpl() : base(ShaderResourceUri.Get("InnerShadow"))
        {
        }

        private ConstantBuffer constants;

        [CustomEffectProperty(PropertyType.Vector4, (int)Properties.Color)]
        public Vector4 Color
        {
            get => constants.Color;
            set
            {
                constants.Color = value;
                UpdateConstants();
            }
        }

        public enum Properties
        {
            Color,
        }

        protected override void UpdateConstants()
        {
            // If drawInformation is still null, only the struct is updated.
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            // The output is declared unbounded instead of being derived from the input, so the
            // result is not limited to the input bounds; no area is declared opaque.
            outputRect = new RawRect(int.MinValue, int.MinValue, int.MaxValue, int.MaxValue);
            outputOpaqueSubRect = new RawRect();
        }

        private struct ConstantBuffer
        {
            public Vector4 Color;
        }
    }
}
