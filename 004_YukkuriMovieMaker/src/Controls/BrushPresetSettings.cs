/*
 * Holds the saved brush presets as an immutable list. BrushPresetSelector reads this list through
 * Default, replaces it and saves it.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    internal class BrushPresetSettings : SettingsBase<BrushPresetSettings>
    {
        public override SettingsCategory Category => SettingsCategory.None;
        /// <summary>
        /// There is no settings page: Name and SettingView throw NotSupportedException, and
        /// HasSettingView is false.
        /// </summary>
        public override string Name => throw new NotSupportedException();
        public override bool HasSettingView => false;
        public override object SettingView => throw new NotSupportedException();

        public ImmutableList<BrushPreset> Presets
        {
            get => presets;
            set => Set(ref presets, value);
        }
        private ImmutableList<BrushPreset> presets = ImmutableList.Create<BrushPreset>();

        public override void Initialize()
        {
        }
    }
}
