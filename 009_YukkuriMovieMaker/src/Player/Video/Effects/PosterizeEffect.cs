/*
 * Wraps the built-in Direct2D posterize effect. CreateEffect creates it and returns its output,
 * and setInput connects the upstream image to input 0. Update evaluates the item's red, green and
 * blue level counts for the current frame, and caches them so the effect is written only on the
 * first update or when any of the three changes.
 */
using Vortice.Direct2D1;
using Vortice.Direct2D1.Effects;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project.Effects;



namespace YukkuriMovieMaker.Player.Video.Effects
{
    public class PosterizeEffect : VideoEffectProcessorBase
    {
        YukkuriMovieMaker.Project.Effects.PosterizeEffect item;

        /// <summary>
        /// Starts true so the first Update writes the counts even when they match the zero defaults
        /// below.
        /// </summary>
        bool isFirstUpdate = true;
        int r = 0;
        int g = 0;
        int b = 0;

        Vortice.Direct2D1.Effects.Posterize effect = null!;

        public PosterizeEffect(Commons.IGraphicsDevicesAndContext devices, YukkuriMovieMaker.Project.Effects.PosterizeEffect item) : base(devices)
        {
            this.item = item;
        }

        protected override ID2D1Image CreateEffect(Commons.IGraphicsDevicesAndContext devices)
        {
            //ポスタリゼーションエフェクトを作成する
            effect = new Vortice.Direct2D1.Effects.Posterize(devices.DeviceContext);
            disposer.Collect(effect);

            var output = effect.Output;
            disposer.Collect(output);
            return output;
        }

        protected override void setInput(ID2D1Image input)
        {
            if (effect != null)
                effect.SetInput(0, input, true);
        }

        protected override void ClearEffectChain()
        {
            // Clears the input by handing null to the base SetInput rather than touching the
            // effect directly.
            base.SetInput(null);
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {

            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            // The int cast truncates toward zero, so an animated value of 3.9 gives 3 levels.
            var r = (int)item.R.GetValue(frame, length, fps);
            var g = (int)item.G.GetValue(frame, length, fps);
            var b = (int)item.B.GetValue(frame, length, fps);

            // A change in any one channel rewrites all three counts together.
            if(isFirstUpdate || this.r != r || this.g != g || this.b != b)
            {
                effect.RedValueCount= r;
                effect.GreenValueCount= g;
                effect.BlueValueCount = b;
            }
            
            isFirstUpdate = false;
            this.r = r;
            this.g = g;
            this.b = b;

            return effectDescription.DrawDescription;
        }
    }
}
