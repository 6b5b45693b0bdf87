/*
 * Registers the PSD tachie manager tool, pairing PsdFileSettingsViewModel with PsdFileSettingsView
 * under a localized title.
 */
using System;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdFileSettingsTool : IToolPlugin
    {
        public Type ViewModelType => typeof(PsdFileSettingsViewModel);

        public Type ViewType => typeof(PsdFileSettingsView);

        public string Name => Texts.PsdTachieManagerWindowTitle;
    }
}
