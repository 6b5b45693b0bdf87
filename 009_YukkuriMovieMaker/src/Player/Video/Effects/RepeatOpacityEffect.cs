/*
 * Scales the Opacity of the DrawDescription by a factor that swings between 1 and Opacity percent,
 * following GetRepeat's eased rate. Pixels are untouched.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Fades towards Opacity percent and back, one way per span.
    /// </summary>
    class RepeatOpacityEffect : VideoEffectProcessorBase
    {
        readonly Project.Effects.RepeatOpacityEffect item;

        public RepeatOpacityEffect(IGraphicsDevicesAndContext devices, Project.Effects.RepeatOpacityEffect item) : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;
            var desc = effectDescription.DrawDescription;
            var rate = RandomRepeatEffectHelper.GetRepeat(effectDescription, item.Span.GetValue(frame, length, fps), item.EasingType, item.EasingMode, item.IsCentering);
            // A linear mix from 1 at rate 0 to Opacity/100 at rate 1. For example, Opacity 20 at
            // rate 0.5 gives 0.6. When centred the rate can be negative: rate -0.5 gives 1.4,
            // which the clamp below caps at 1.
            var opacity = 1 + (item.Opacity.GetValue(frame, length, fps) / 100 - 1) * rate;
            // The clamp also keeps Opacity settings outside 0..100 from producing a factor outside
            // 0..1.
            return desc with { Opacity = desc.Opacity * Math.Clamp(opacity, 0, 1) };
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
