/*
 * Wraps an AudioEffectFactory as a selector entry. Its display text is the factory name, a space,
 * then the remark of a freshly created effect with carriage returns and line feeds stripped. Each
 * CreateEffects call yields one new effect from the factory.
 */
using System.Collections.Generic;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public class AudioEffectSelectorItem : EffectSelectorItemBase<IAudioEffect>
    {
        private readonly AudioEffectFactory factory;

        public AudioEffectSelectorItem(AudioEffectFactory factory)
            : base(
                  $"{factory.Name} {factory.Create().Remark?.Replace("\r", "")?.Replace("\n", "")}",
                  factory.Categories,
                  factory.Keywords,
                  factory.Id,
                  factory.IsAviUtlSupported,
                  factory.IsUserEffect)
        {
            // Entries whose factory gives no categories fall under the generic "etc." group.
            if (Categories.Count == 0)
            {
                Categories.Add(Texts.EffectEtcGroupName);
            }
            this.factory = factory;
        }

        public override IEnumerable<IAudioEffect> CreateEffects()
        {
            return [factory.Create()];
        }
    }
}
