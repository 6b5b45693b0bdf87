using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects.Primitive
{
    /// <summary>
    /// Fades the input's border: the input's alpha is blurred with a soft border and used as the
    /// alpha mask of the input, so the edges become transparent over the blur width.
    /// </summary>
    internal class BorderBlur : IDisposable
    {
        readonly GaussianBlur blurEffect;
        readonly AlphaMask alphaMaskEffect;

        public ID2D1Image Output { get; }

        public float Blur
        {
            get => blurEffect.StandardDeviation;
            set => blurEffect.StandardDeviation = value;
        }

        public BorderBlur(IGraphicsDevicesAndContext devices)
        {
            blurEffect = new GaussianBlur(devices.DeviceContext)
            {
                BorderMode = BorderMode.Soft,
                Optimization = GaussianBlurOptimization.Quality,
            };
            alphaMaskEffect = new AlphaMask(devices.DeviceContext);
            using (var blurOutput = blurEffect.Output)
                alphaMaskEffect.SetInput(1, blurOutput, true);
            Output = alphaMaskEffect.Output;
        }

        public void SetInput(ID2D1Image? input)
        {
            blurEffect.SetInput(0, input, true);
            alphaMaskEffect.SetInput(0, input, true);
        }

        public void ClearEffectChain()
        {
            SetInput(null);
            alphaMaskEffect.SetInput(1, null, true);
        }

        public void Dispose()
        {
            ClearEffectChain();
            Output.Dispose();
            alphaMaskEffect.Dispose();
            blurEffect.Dispose();
        }
    }
}
