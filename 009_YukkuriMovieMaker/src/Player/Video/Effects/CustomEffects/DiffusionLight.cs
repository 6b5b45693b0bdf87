/*
 * Wraps a Direct2D custom pixel shader that reads two input images and has a single Strength
 * setting. The outer class reads and writes Strength through property index 0, which reaches the
 * inner EffectImpl. That setter cleans the value and copies it into the constant buffer for the
 * shader.
 */
using Vortice;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class DiffusionLight : D2D1CustomShaderEffectBase
    {
        public DiffusionLight(IGraphicsDevicesAndContext devices) : base(Create<EffectImpl>(devices))
        {
        }

        /// <summary>
        /// Goes through the effect's indexed property system rather than a field, so reads return
        /// the cleaned value held by EffectImpl.
        /// </summary>
        public float Strength { get => GetFloatValue((int)EffectImpl.Properties.Strength); set => SetValue((int)EffectImpl.Properties.Strength, value); }

        [CustomEffect(2)]
        private class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public EffectImpl() : base(ShaderResourceUri.Get("DiffusionLight"))
            {
            }

            private struct ConstantBuffer
            {
                public float Strength;
            }

            public enum Properties
            {
                Strength = 0,
            }

            private ConstantBuffer constants;

            [CustomEffectProperty(PropertyType.Float, (int)Properties.Strength)]
            public float Strength
            {
                get => constants.Strength;
                set
                {
                    // NaN becomes 0 before clamping to the range 0 to 1, so 1.5 is stored as 1 and
                    // -0.2 as 0.
                    constants.Strength = Math.Clamp((float.IsNaN(value) ? 0 : value), 0, 1);
                    UpdateConstants();
                }
            }

            protected override void UpdateConstants()
            {
                // Until draw information is set, the value is only kept in constants.
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            public override void MapInputRectsToOutputRect(RawRect[] inputRects, RawRect[] inputOpaqueSubRects, out RawRect outputRect, out RawRect outputOpaqueSubRect)
            {
                ArgumentOutOfRangeException.ThrowIfLessThan(inputRects.Length, 2, nameof(inputRects));
                // The output is the bounding box of both inputs: (0,0,100,100) and (50,-20,200,80)
                // give (0,-20,200,100).
                inputRect = new RawRect(
                    System.Math.Min(inputRects[0].Left, inputRects[1].Left),
                    System.Math.Min(inputRects[0].Top, inputRects[1].Top),
                    System.Math.Max(inputRects[0].Right, inputRects[1].Right),
                    System.Math.Max(inputRects[0].Bottom, inputRects[1].Bottom));
                // output inputRect in order to use input1, background.
                outputRect = inputRect;
                // An empty opaque rect marks no part of the output as opaque.
                outputOpaqueSubRect = new();
            }
        }
    }
}
