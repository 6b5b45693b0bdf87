/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the compiled VoronoiMosaic shader, that
 * is set by a Size and a Seed. The outer class passes both to EffectImpl by Properties index.
 * EffectImpl keeps them in the constant buffer that it pushes to the shader on each change. Size
 * also sets the margins used when Direct2D maps rectangles between input and output.
 */
using Vortice.Direct2D1;
using Vortice.DXGI;
using Vortice.Mathematics;
using Vortice;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class VoronoiMosaic : D2D1CustomShaderEffectBase
    {
        public VoronoiMosaic(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        public float Size
        {
            get => GetFloatValue((int)EffectImpl.Properties.Size);
            set => SetValue((int)EffectImpl.Properties.Size, value);
        }
        public float Seed
        {
            get => GetFloatValue((int)EffectImpl.Properties.Seed);
            set => SetValue((int)EffectImpl.Properties.Seed, value);
        }

        [CustomEffect(1)]
        class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public enum Properties
            {
                Size,
                Seed,
            }

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Size)]
            public float Size
            {
                get => constants.Size;
                set
                {
                    // Size is held to 1..5000. Before any set it is 0, which leaves the mapped
                    // rectangles unchanged.
                    constants.Size = MathHelper.Clamp(value, 1, 5000);
                    UpdateConstants();
                }
            }
            [CustomEffectProperty(PropertyType.Float, (int)Properties.Seed)]
            public float Seed
            {
                get => constants.Seed;
                set
                {
                    // Seed is passed through unclamped.
                    constants.Seed = value;
                    UpdateConstants();
                }
            }

            ConstantBuffer constants = new ConstantBuffer();
            public EffectImpl() : base(ShaderResourceUri.Get("VoronoiMosaic"))
            {
            }

            /// <summary>
            /// Skips the upload while drawInformation is null, and the values wait in constants.
            /// </summary>
            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            /// <summary>
            /// These are raw bytes for the shader, so order and types must match its constant
            /// buffer.
            /// </summary>
            struct ConstantBuffer
            {
                public float Size;
                public float Seed;
            }

            /// <summary>
            /// Output extends by the truncated Size on each side, so Size 25.9 adds 25.
            /// </summary>
            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                outputOpaqueSubRect = default;
                outputRect = new RawRect(
                    inputRects[0].Left - (int)Size,
                    inputRects[0].Top - (int)Size,
                    inputRects[0].Right + (int)Size,
                    inputRects[0].Bottom + (int)Size
                );
            }
            /// <summary>
            /// The input request is twice that margin: (int)Size is doubled, so Size 25.9 asks for
            /// 50 extra pixels per side.
            /// </summary>
            public override void MapOutputRectToInputRects(RawRect outputRect, RawRect[] inputRects)
            {
                inputRects[0] = new RawRect(
                    outputRect.Left - (int)Size * 2,
                    outputRect.Top - (int)Size * 2,
                    outputRect.Right + (int)Size * 2,
                    outputRect.Bottom + (int)Size * 2
                );
            }
        }
    }
}
