/*
 * Holds the transcription choices as change-notifying properties: the selected plugin and whether
 * silent ranges are cut. It has no settings view, its category is None, and Initialize sets
 * nothing, so the plugin starts as null and the cut flag as false.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Transcription
{
    internal class TranscriptionSettings : SettingsBase<TranscriptionSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => throw new NotImplementedException();

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotImplementedException();

        /// <summary>
        /// Starts as null until a plugin is chosen.
        /// </summary>
        public string? SelectedPlugin
        {
            get => this.selectedPlugin;
            set => Set(ref this.selectedPlugin, value);
        }
        private string? selectedPlugin;

        /// <summary>
        /// Whether a run also cuts the silence between the transcribed segments out of the timeline.
        /// </summary>
        public bool IsSilentRangeCutEnabled
        {
            get => this.isSilentRangeCutEnabled;
            set => Set(ref this.isSilentRangeCutEnabled, value);
        }
        private bool isSilentRangeCutEnabled;

        public override void Initialize()
        {

        }
    }
}
