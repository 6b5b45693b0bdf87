/*
 * Persisted layout setting for the PSD tool window, holding the parts list width (default 200).
 * There is no settings page: HasSettingView is false, and Name and SettingView throw if read.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdFileSettingsViewSettings : SettingsBase<PsdFileSettingsViewSettings>
    {
        private double partsListWidth = 200;

        public override SettingsCategory Category => SettingsCategory.Tool;

        public override string Name => throw new NotSupportedException();

        public override bool HasSettingView => false;

        public override object SettingView => throw new NotSupportedException();

        public double PartsListWidth { get => partsListWidth; set => Set(ref partsListWidth, value); }

        public override void Initialize()
        {

        }
    }
}
