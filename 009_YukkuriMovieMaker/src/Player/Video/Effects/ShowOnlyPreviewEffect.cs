using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Hides a clip by setting its opacity to 0 outside the chosen views. It uses no Direct2D
    /// effect, so CreateEffect returns null and the input hooks do nothing.
    /// </summary>
    internal class ShowOnlyPreviewEffect : VideoEffectProcessorBase
    {
        Project.Effects.ShowOnlyPreviewEffect item;
        public ShowOnlyPreviewEffect(IGraphicsDevicesAndContext devices, Project.Effects.ShowOnlyPreviewEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var drawDescription = effectDescription.DrawDescription;

            // && binds tighter than ||. The clip shows while playing (PreviewPlaying) only when
            // IsPlaying is set, and while paused (Preview) only when IsPaused is set. Any other
            // usage hides it.
            var preview = effectDescription.Usage == TimelineSourceUsage.PreviewPlaying && item.IsPlaying ||
                effectDescription.Usage == TimelineSourceUsage.Preview && item.IsPaused;

            return drawDescription with
            {
                Opacity = preview ? drawDescription.Opacity : 0,
            };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image input)
        {
        }
    }
}
