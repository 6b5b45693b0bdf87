/*
 * Presents the configured VOICEVOX engines as one voice plugin. Its speaker list pairs every
 * engine with each of its characters. It counts as cached once any engine holds both a speakers
 * cache and a manifest cache. An update reloads the characters of all engines concurrently and
 * finishes when every load has completed.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Voice.VOICEVOX;

namespace YukkuriMovieMaker.Voice
{
    class VOICEVOXVoicePlugin : IVoicePlugin
    {
        public string Name => Texts.VOICEVOXVoicePluginName;

        public IEnumerable<IVoiceSpeaker> Voices => VOICEVOXSettings.Default.Engines.SelectMany(x => x.Characters, (engine, character) => (engine, character)).Select(pair => new VOICEVOXVoiceSpeaker(pair.engine, pair.character));

        public bool CanUpdateVoices => true;

        public bool IsVoicesCached => VOICEVOXSettings.Default.Engines.Any(x => !string.IsNullOrEmpty(x.SpeakersJsonCache)
            && !string.IsNullOrEmpty(x.EngineManifestJsonCache));

        public async Task UpdateVoicesAsync()
        {
            await Task.WhenAll(VOICEVOXSettings.Default.Engines.Select(x => x.LoadCharactersAsync()));
        }
    }
}
