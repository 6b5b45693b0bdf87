using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// The layer settings (names, lock, hide...) a new project starts with; a timeline copies its
    /// own here when it saves them as the default.
    /// </summary>
    public class TimelineSettings : SettingsBase<TimelineSettings>
    {
        public LayerSettings LayerSettings { get; } = new LayerSettings();

        public override SettingsCategory Category => SettingsCategory.Workspace;

        public override string Name => nameof(TimelineSettings);

        public override bool HasSettingView => false;

        public override object? SettingView => null;

        public override void Initialize()
        {
        }
    }
}
