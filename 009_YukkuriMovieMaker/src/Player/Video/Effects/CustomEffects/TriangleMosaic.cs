/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the compiled TriangleMosaic shader,
 * whose only setting is Size. The outer class passes Size to EffectImpl by its Properties index.
 * EffectImpl clamps the value, stores it in the constant buffer sent to the shader, and reuses it
 * to widen the rectangles Direct2D asks about.
 */
using Vortice;
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class TriangleMosaic : D2D1CustomShaderEffectBase
    {
        public TriangleMosaic(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Size
        {
            get => GetFloatValue((int)EffectImpl.Properties.Size);
            set => SetValue((int)EffectImpl.Properties.Size, value);
        }

        [CustomEffect(1)]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Size,
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Size)]
            public float Size
            {
                get => constants.Size;
                set
                {
                    // Clamped to 1..5000. Until the first set the struct holds 0, so the margins
                    // below are zero until then.
                    constants.Size = MathHelper.Clamp(value, 1, 5000);
                    UpdateConstants();
                }
            }

            ConstantBuffer constants = new ConstantBuffer();
            public EffectImpl() : base(ShaderResourceUri.Get("TriangleMosaic"))
            {
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            struct ConstantBuffer
            {
                public float Size;
            }

            /// <summary>
            /// Output grows by Size/2 on the left and right and by Size*2/3 on the top and bottom.
            /// Size is truncated to int first, so Size 10.7 gives 5 and 6 (20/3 in integer
            /// division).
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                outputOpaqueSubRect = default;
                outputRect = new RawRect(
                    inputRects[0].Left - (int)Size / 2,
                    inputRects[0].Top - (int)Size * 2 / 3,
                    inputRects[0].Right + (int)Size / 2,
                    inputRects[0].Bottom + (int)Size * 2 / 3
                );
            }
            /// <summary>
            /// Each output pixel may read up to a full Size away in any direction, so the input
            /// request adds Size on every side, for example 30 for Size 30.
            /// </summary>
            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                inputRects[0] = new RawRect(
                    outputRect.Left - (int)Size,
                    outputRect.Top - (int)Size,
                    outputRect.Right + (int)Size,
                    outputRect.Bottom + (int)Size
                );
            }
        }
    }
}
