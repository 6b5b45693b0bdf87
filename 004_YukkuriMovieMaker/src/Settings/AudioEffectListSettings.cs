/*
 * Builds the settings view that lists audio effects and audio effect templates with an editable
 * category for each row. Non-obsolete effect factories supply their categories by Id, while each
 * template row reads and writes the category text stored on the matching saved template. Rows are
 * sorted by the custom order key first, then effects before templates, then by default-category
 * key and name, which apply to effects only.
 */
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class AudioEffectListSettings : EffectTypeListSettingsBase<AudioEffectListSettings>
    {
        public override SettingsCategory Category => SettingsCategory.AudioEffect;
        public override string Name => Texts.AudioEffectTypeListSettingsName;
        public override bool HasSettingView => true;
        protected override System.Type CategoryDefinitionType =>
            typeof(YukkuriMovieMaker.Plugin.Effects.AudioEffectCategories);
        /// <summary>
        /// The tuple items are Name, Id, an is-template flag, the default categories and the row.
        /// Templates sort with empty keys in the last two stages, and LINQ ordering is stable, so
        /// templates that share an order key keep their factory order.
        /// </summary>
        public override object SettingView => new PluginTypeGroupSettingView(
                EffectFactories.AudioEffectFactories
                    .Where(x => !x.IsObsolete)
                    .Select(x => (x.Name, x.Id, false, GetCategories(x.Id, x.DefaultCategories), CreateRow(x.Name, x.Id, x.DefaultCategories)))
                    .Concat(EffectFactories.AudioEffectTemplateFactories.Select(x => (x.Name, x.Id, true, System.Array.Empty<string>(), CreateRow(x.Name, x.Id, () => FindTemplate(x.Name)?.CategoryText ?? string.Empty, text =>
                    {
                        // The template is looked up again on every edit, so a template deleted
                        // after the row was built makes the edit a no-op.
                        var template = FindTemplate(x.Name);
                        if (template == null) return;
                        template.SetCategoryText(text);
                        // Each category edit is persisted at once.
                        YukkuriMovieMaker.Settings.EffectSettings.Default.Save();
                    }))))
                    .OrderBy(x => GetOrderKey(x.Id))
                    .ThenBy(x => x.Item3 ? 1 : 0)
                    .ThenBy(x => x.Item3 ? string.Empty : GetDefaultOrderKey(x.Item4), new CompareText())
                    .ThenBy(x => x.Item3 ? string.Empty : x.Name, new CompareText())
                    .Select(x => x.Item5),
                getFavoriteDisplayMode: null,
                setFavoriteDisplayMode: null,
                setOrder: SetOrder,
                groupNameSplitter: EffectTypeGrouping.SplitCategories,
                groupNameColumnHeaderText: Texts.EffectTypeListCategoryColumnHeader);

        private static YukkuriMovieMaker.Plugin.AudioEffectTemplateFactory? FindTemplate(string name)
        {
            // A null template name compares as empty, and the first of any duplicate names wins.
            var template = EffectSettings.Default.AudioEffectTemplate.FirstOrDefault(x => (x.Name ?? string.Empty) == name);
            return template == null ? null : new YukkuriMovieMaker.Plugin.AudioEffectTemplateFactory(template);
        }
    }
}
