/*
 * Builds the settings view from the non-obsolete video effect factories and the video effect
 * template factories. Each becomes a row, and the rows are sorted into a single list. Template
 * rows read and write their category text through the saved template of the same name, and each
 * edit is saved to EffectSettings at once.
 */
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Settings page listing video effects and video effect templates together, with sorting and
    /// editable categories (the video counterpart of AudioEffectListSettings).
    /// </summary>
    public class VideoEffectListSettings : EffectTypeListSettingsBase<VideoEffectListSettings>
    {
        public override SettingsCategory Category => SettingsCategory.VideoEffect;
        public override string Name => Texts.VideoEffectTypeListSettingsName;
        public override bool HasSettingView => true;
        protected override System.Type CategoryDefinitionType =>
            typeof(YukkuriMovieMaker.Plugin.Effects.VideoEffectCategories);

        /// <summary>
        /// Each entry is a tuple of name, id, whether it is a template (Item3), categories and row.
        /// Templates pass an empty category array because their category comes from the template's
        /// own text. After GetOrderKey, effects sort before templates, then effects by their
        /// default category key and by name. Templates tie on those keys, so the stable OrderBy
        /// keeps them in factory order.
        /// </summary>
        public override object SettingView => new PluginTypeGroupSettingView(
                EffectFactories.VideoEffectFactories
                    .Where(x => !x.IsObsolete)
                    .Select(x => (x.Name, x.Id, false, GetCategories(x.Id, x.DefaultCategories), CreateRow(x.Name, x.Id, x.DefaultCategories)))
                    .Concat(EffectFactories.VideoEffectTemplateFactories.Select(x => (x.Name, x.Id, true, System.Array.Empty<string>(), CreateRow(x.Name, x.Id, () => FindTemplate(x.Name)?.CategoryText ?? string.Empty, text =>
                    {
                        // The template is looked up again on every edit. If no saved template has
                        // that name any more, the edit is dropped.
                        var template = FindTemplate(x.Name);
                        if (template == null) return;
                        template.SetCategoryText(text);
                        // The category text is held by the template stored in EffectSettings, so
                        // those settings are saved right after it changes.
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

        private static VideoEffectTemplateFactory? FindTemplate(string name)
        {
            // A null template name counts as empty. With duplicate names the first match wins, and
            // each call wraps it in a new factory.
            var template = EffectSettings.Default.EffectTemplate.FirstOrDefault(x => (x.Name ?? string.Empty) == name);
            return template == null ? null : new VideoEffectTemplateFactory(template);
        }
    }
}
