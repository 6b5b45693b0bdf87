/*
 * Wraps a single-input Direct2D pixel shader effect controlled by one Size value. The wrapper's
 * Size goes through the effect property system to EffectImpl, which clamps it and uploads it as
 * the shader's constant buffer. Both rectangle-mapping methods pad regions by amounts derived from
 * the truncated Size.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects;
internal sealed class HexagonMosaic : D2D1CustomShaderEffectBase
{
    public HexagonMosaic(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
    {
    }

    public float Size
    {
        get => GetFloatValue((int)EffectImpl.Properties.Size);
        set => SetValue((int)EffectImpl.Properties.Size, value);
    }

    [CustomEffect(1)]
    private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
    {
        private ConstantBuffer constants;

        [CustomEffectProperty(PropertyType.Float, (int)Properties.Size)]
        public float Size
        {
            get => constants.Size;
            set
            {
                // Clamped to 1..5000 before storing, so the getter and both mapping methods never
                // see a value outside that range.
                constants.Size = MathHelper.Clamp(value, 1, 5000);
                UpdateConstants();
            }
        }

        public EffectImpl() : base(ShaderResourceUri.Get("HexagonMosaic"))
        {
        }

        protected override void UpdateConstants()
        {
            drawInformation?.SetPixelShaderConstantBuffer(ref constants);
        }

        public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
        {
            outputOpaqueSubRect = new RawRect();
            // Truncates Size and then uses integer division. Size 30.7 becomes 30, giving 15
            // pixels left and right and 30 * 2 / 3 = 20 pixels above and below.
            outputRect = new RawRect(
                inputRects[0].Left - (int)Size / 2,
                inputRects[0].Top - (int)Size * 2 / 3,
                inputRects[0].Right + (int)Size / 2,
                inputRects[0].Bottom + (int)Size * 2 / 3);
        }

        public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
        {
            // Requests a full Size margin on every side, wider than the forward padding.
            inputRects[0] = new RawRect(
                outputRect.Left - (int)Size,
                outputRect.Top - (int)Size,
                outputRect.Right + (int)Size,
                outputRect.Bottom + (int)Size
                );
        }

#pragma warning disable CS0649
        private struct ConstantBuffer
        {
            public float Size;
        }
#pragma warning restore CS0649

        public enum Properties
        {
            Size,
        }
    }
}
