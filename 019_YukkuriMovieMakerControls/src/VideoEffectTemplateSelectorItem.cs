/*
 * Selector entry for a saved effect template. CreateEffects returns the factory's effect sequence.
 * DeleteCommand removes the matching template from the effect settings and then raises Deleted.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls {
    public class VideoEffectTemplateSelectorItem : EffectSelectorItemBase<IVideoEffect> {
        readonly VideoEffectTemplateFactory factory;

        public VideoEffectTemplateSelectorItem(VideoEffectTemplateFactory factory) :
            base(factory.Name, factory.Categories, factory.Keywords, factory.Id, factory.IsAviUtlSupported, factory.IsUserEffect) {
            this.factory = factory;
            DeleteCommand = new ActionCommand(
                _ => true,
                _ => {
                    // Templates are matched by name, with a null name read as empty, and only the
                    // first match is removed. Deleted is raised even when nothing matched.
                    var it = Settings.EffectSettings.Default.EffectTemplate.Where(x => (x.Name ?? string.Empty) == factory.Name)
                .FirstOrDefault();
                    if (it is not null) {
                        Settings.EffectSettings.Default.EffectTemplate.Remove(it);
                    }
                    Deleted?.Invoke(this, null);
                }
            );
        }

        public ICommand DeleteCommand { get; }

        public event EventHandler Deleted;

        public override IEnumerable<IVideoEffect> CreateEffects() {
            return factory.Create();
        }
    }
}
