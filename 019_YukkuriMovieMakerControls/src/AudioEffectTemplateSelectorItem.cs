/*
 * Selector entry for a saved audio effect template. CreateEffects returns the whole list of
 * effects the template factory builds. DeleteCommand removes the matching template from the shared
 * effect settings, then raises Deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls
{
    public class AudioEffectTemplateSelectorItem : EffectSelectorItemBase<IAudioEffect>
    {
        private readonly AudioEffectTemplateFactory factory;

        public ICommand DeleteCommand { get; }

        public event EventHandler? Deleted;

        public AudioEffectTemplateSelectorItem(AudioEffectTemplateFactory factory)
            : base(factory.Name, factory.Categories, factory.Keywords, factory.Id, factory.IsAviUtlSupported, factory.IsUserEffect)
        {
            this.factory = factory;
            DeleteCommand = new ActionCommand(
                _ => true,
                _ => {
                    // Templates are matched by name, with a null name treated as empty. Only the
                    // first match is removed, so other templates with the same name stay.
                    var item = SettingsBase<EffectSettings>.Default.AudioEffectTemplate
                        .Where(x => (x.Name ?? string.Empty) == factory.Name)
                        .FirstOrDefault();
                    if (item != null)
                    {
                        SettingsBase<EffectSettings>.Default.AudioEffectTemplate.Remove(item);
                    }
                    // Deleted fires even when no template matched, with null event args.
                    Deleted?.Invoke(this, null);
                });
        }

        public override IEnumerable<IAudioEffect> CreateEffects()
        {
            return factory.Create();
        }
    }
}
