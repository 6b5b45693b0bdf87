/*
 * Selector entry that produces one new effect from its factory on each request.
 */
using System.Collections.Generic;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls {
    public class VideoEffectSelectorItem : EffectSelectorItemBase<IVideoEffect> {
        readonly VideoEffectFactory factory;

        /// <summary>
        /// The label is the factory name, a space, then the remark of a throwaway effect instance
        /// with CR and LF removed. A null remark leaves just the name with a trailing space, for
        /// example "Blur ".
        /// </summary>
        public VideoEffectSelectorItem(VideoEffectFactory factory) :
            base(factory.Name + " " + factory.Create().Remark?.Replace("\r", "").Replace("\n", ""), factory.Categories, factory.Keywords, factory.Id, factory.IsAviUtlSupported, factory.IsUserEffect) {
            if (Categories.Count == 0) {
                Categories.Add(Texts.EffectEtcGroupName);
            }
            this.factory = factory;
        }

        public override IEnumerable<IVideoEffect> CreateEffects() {
            return [factory.Create()];
        }
    }
}
