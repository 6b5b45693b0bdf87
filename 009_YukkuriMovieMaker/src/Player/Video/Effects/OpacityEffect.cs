/*
 * Changes an item's opacity without any Direct2D work: Update scales or replaces the opacity in
 * the draw description, and the graph methods do nothing, with CreateEffect returning no image.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;
using OpacityEffect_ = YukkuriMovieMaker.Project.Effects.OpacityEffect;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    class OpacityEffect : VideoEffectProcessorBase
    {
        #region プロパティ

        readonly OpacityEffect_ item;

        #endregion

        public OpacityEffect(
            IGraphicsDevicesAndContext devices,
            OpacityEffect_ item
            )
            : base(devices)
        {
            this.item = item;
        }

        public override DrawDescription Update(EffectDescription effectDescription)
        {
            var frame = effectDescription.ItemPosition.Frame;
            var length = effectDescription.ItemDuration.Frame;
            var fps = effectDescription.FPS;

            // The setting is a percentage, so it is divided by 100 below.
            var opacity = item.Opacity.GetValue(frame, length, fps);

            var value = effectDescription.DrawDescription;
            // Absolute mode replaces the incoming value, otherwise it multiplies: with an incoming
            // 0.8 and a setting of 50, relative mode gives 0.4 and absolute mode gives 0.5.
            value = value with { Opacity = item.IsAbsolute ? opacity / 100 : value.Opacity * opacity / 100 };
            
            return value;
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
