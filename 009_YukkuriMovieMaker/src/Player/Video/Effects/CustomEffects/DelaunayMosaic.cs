/*
 * Wraps a Direct2D custom pixel-shader effect, loaded from the DelaunayMosaic shader resource,
 * that is controlled by two floats, Size and Seed. The wrapper's properties reach the inner effect
 * by property index. Each setter stores its value in a constant buffer and sends that buffer to
 * the pixel shader, clamping Size first. Rectangle mapping grows the output by Size on every side
 * and requests input widened by twice Size.
 */
namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    internal sealed class DelaunayMosaic : YukkuriMovieMaker.Player.Video.D2D1CustomShaderEffectBase
    {
        public DelaunayMosaic(YukkuriMovieMaker.Commons.IGraphicsDevicesAndContext devices) : base(YukkuriMovieMaker.Player.Video.D2D1CustomShaderEffectBase.Create<YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl>(devices))
        { 
        }
        public float Size { get => base.GetFloatValue((int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Size); set => base.SetValue((int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Size, value); }
        public float Seed { get => base.GetFloatValue((int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Seed); set => base.SetValue((int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Seed, value); }

		[Vortice.Direct2D1.CustomEffect(1)]
		private class EffectImpl : YukkuriMovieMaker.Player.Video.D2D1CustomShaderEffectImplBase<YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl>
        {
			public enum Properties
            {
                Size,
                Seed
            }
			/// <summary>
			/// The whole struct is passed as the pixel shader's constant buffer, so the field order
			/// (Size, then Seed) and the field types set the layout the shader reads.
			/// </summary>
			private struct ConstantBuffer
			{
				public float Size;
				public float Seed;
            }

            private ConstantBuffer constants;

			[Vortice.Direct2D1.CustomEffectProperty(Vortice.Direct2D1.PropertyType.Float, (int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Size)]
            public float Size
            {
                get => constants.Size;
                set
                { 
                    // Clamping keeps Size between 1 and 5000: a value of 0 is stored as 1, and
                    // 8000 is stored as 5000.
                    constants.Size = Vortice.Mathematics.MathHelper.Clamp(value, 1f, 5000f);
                    UpdateConstants();
                }
            }

			[Vortice.Direct2D1.CustomEffectProperty(Vortice.Direct2D1.PropertyType.Float, (int)YukkuriMovieMaker.Player.Video.Effects.CustomEffects.DelaunayMosaic.EffectImpl.Properties.Seed)]
            public float Seed
			{
				get => constants.Seed;
				set
				{
					constants.Seed = value;
					UpdateConstants();
				}
			}


            public EffectImpl() : base(ShaderResourceUri.Get("DelaunayMosaic"))
            { 
            }

            protected override void UpdateConstants()
            {
                drawInformation?.SetPixelShaderConstantBuffer(ref constants);
            }

            public override void MapInputRectsToOutputRect(Vortice.RawRect[] inputRects, Vortice.RawRect[] inputOpaqueSubRects, out Vortice.RawRect outputRect, out Vortice.RawRect outputOpaqueSubRect)
            {
                // The empty default rectangle marks no part of the output as opaque.
                outputOpaqueSubRect = default;
                // Size is truncated to int. With input (0,0,100,100) and Size 10.7, the output is
                // (-10,-10,110,110). Only the first input rectangle is read.
                outputRect = new(inputRects[0].Left - (int)Size, inputRects[0].Top - (int)Size, inputRects[0].Right + (int)Size, inputRects[0].Bottom + (int)Size);
            }

            public override void MapOutputRectToInputRects(Vortice.RawRect outputRect, Vortice.RawRect[] inputRects)
            {
                // Requests a margin of twice the truncated Size. For example, output (0,0,100,100)
                // with Size 10 needs input (-20,-20,120,120).
                inputRects[0] = new(outputRect.Left - (int)Size * 2, outputRect.Top - (int)Size * 2, outputRect.Right + (int)Size * 2, outputRect.Bottom + (int)Size * 2);
            }
        }
    }
}
