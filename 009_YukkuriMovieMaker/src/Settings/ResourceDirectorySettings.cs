using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// What a drop onto the timeline does with plain text: add it as a text item or as a voice
    /// item. It has no settings page of its own, so SettingView throws.
    /// </summary>
    internal class ResourceDirectorySettings : SettingsBase<ResourceDirectorySettings>
    {
        public override SettingsCategory Category => SettingsCategory.General;

        public override string Name => Texts.ResourceDirectorySettingsName;

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotSupportedException();

        TextDropBehavior textDropBehavior = TextDropBehavior.AsTextItem;
        public TextDropBehavior TextDropBehavior { get => textDropBehavior; set => Set(ref textDropBehavior, value); }

        public override void Initialize()
        {
        }
    }
}
