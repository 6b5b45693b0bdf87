/*
 * Fades an item by multiplying its opacity with a factor that GetEasingValue moves from Value/100
 * at the item's edge to 1 outside the in/out windows; it uses no Direct2D effect, so the chain
 * hooks are empty.
 */
using System.Numerics;
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Fades in from, and out to, Value percent opacity.
    /// </summary>
    class InOutFadeEffect : InOutEffectBase<Project.Effects.InOutFadeEffect>
    {
        public InOutFadeEffect(IGraphicsDevicesAndContext devices, Project.Effects.InOutFadeEffect item) : base(devices, item)
        {
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var desc = effectDescription.DrawDescription;
            // Clamped to 0..1 so no Value can push opacity above or below its range; a Value of 30
            // starts the item at 30% of its own opacity.
            var opacity = Math.Clamp(GetEasingValue(effectDescription, item.Value / 100, 1), 0, 1);
            // Multiplied, not replaced, so opacity set earlier is kept.
            return desc with { Opacity = desc.Opacity * opacity };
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
