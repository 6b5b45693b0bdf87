using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Player.Video.Effects
{
    /// <summary>
    /// Processor side of the in/out effects: holds the model and eases a value over its in and out windows.
    /// </summary>
    public abstract class InOutEffectBase<T> : VideoEffectProcessorBase where T : Project.Effects.InOutEffectBase
    {
        protected readonly T item;

        protected InOutEffectBase(IGraphicsDevicesAndContext devices, T item) : base(devices)
        {
            this.item = item;
        }

        /// <summary>
        /// startValue at the item's edge (its start for the in side, its end for the out side), eased to
        /// endValue over EffectTimeSeconds; endValue outside both windows. The in side holds the first half.
        /// </summary>
        protected double GetEasingValue(EffectDescription effectDescription, double startValue, double endValue)
        {
            var time = effectDescription.ItemPosition.Time.TotalSeconds;
            var duration = effectDescription.ItemDuration.Time.TotalSeconds;
            var effectTime = item.EffectTimeSeconds;
            double rate = 1;
            if (effectTime > 0)
            {
                if (item.IsInEffect && effectDescription.ItemPosition.Frame * 2 < effectDescription.ItemDuration.Frame)
                    rate = Math.Clamp(time / effectTime, 0, 1);
                else if (item.IsOutEffect)
                    rate = Math.Clamp((duration - time) / effectTime, 0, 1);
            }
            var eased = Easing.GetValue(item.EasingType, item.EasingMode, rate);
            return startValue + (endValue - startValue) * eased;
        }
    }
}
