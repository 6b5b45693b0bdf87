using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    /// <summary>
    /// Blends noise into an image with the NoiseBlend shader: input 0 is the source image, inputs
    /// 1 to 4 the alpha, R, G and B noise (NoiseEffect sets InputCount to 5). It has no properties.
    /// </summary>
    internal sealed class NoiseBlend(IGraphicsDevicesAndContext devices) : D2D1CustomShaderEffectBase(Create<NoiseBlend.EffectImpl>(devices))
    {
        [CustomEffect(5)]
        internal class EffectImpl : D2D1CustomShaderEffectImplBase<EffectImpl>
        {
            public EffectImpl() : base(ShaderResourceUri.Get("NoiseBlend"))
            {
            }

            protected override void UpdateConstants()
            {
            }
        }
    }
}
