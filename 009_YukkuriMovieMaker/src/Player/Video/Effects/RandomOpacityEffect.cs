/*
 * Changes only the Opacity of the returned DrawDescription and leaves the pixels and effect hooks
 * untouched. One random draw per span decides how far the opacity is lowered.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Lowers the opacity by a random amount of up to Opacity percent, drawn anew every span.
    /// </summary>
    class RandomOpacityEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RandomOpacityEffect item;

        public RandomOpacityEffect(IGraphicsDevicesAndContext devices, Project.Effects.RandomOpacityEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            var span = item.Span.GetValue(frame, length, fps);
            // Maps GetRandom's -1..1 onto 0..1, so the cut ranges from nothing up to the full
            // Opacity percent.
            var rate = (RandomRepeatEffectHelper.GetRandom(effectDescription, span, 0) + 1) / 2;
            // Multiplies into the incoming opacity. For example, rate 0.5 with Opacity 60 gives 1
            // - 0.3 = 0.7 of the current value. Opacity 100 with rate 1 makes the item fully
            // transparent.
            return desc with { Opacity = desc.Opacity * (1 - rate * item.Opacity.GetValue(frame, length, fps) / 100) };
        }

        protected override void ClearEffectChain()
        {
        }

        protected override ID2D1Image? CreateEffect(IGraphicsDevicesAndContext devices)
        {
            return null;
        }

        protected override void setInput(ID2D1Image? input)
        {
        }
    }
}
