/*
 * Supplies the Style-Bert-VITS2 voices from the speakers stored in settings, and reloads that list
 * from settings on request.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    class StyleBertVits2VoicePlugin : IVoicePlugin
    {
        /// <summary>
        /// Builds one speaker for each pairing of a model file with a speaker name, so a model with
        /// 2 files and 3 speakers yields 6. A model with no speaker list still gets one entry per
        /// file, with an empty speaker name. A null list yields an empty array.
        /// </summary>
        public IEnumerable<IVoiceSpeaker> Voices => SettingsBase<StyleBertVits2Settings>.Default.Speakers?
            .SelectMany(model => model.Files, (model, file) => new { model, file })
            .SelectMany(a => a.model.Speakers ?? [""], (a, speaker) => new StyleBertVits2Speaker(a.model.Name, a.file, speaker))
            .ToArray() ?? [];

        public bool CanUpdateVoices => true;

        public bool IsVoicesCached => SettingsBase<StyleBertVits2Settings>.Default.IsUpdateModelListOnce;

        public string Name => "Styled-Bert-VITS2";

        public async Task UpdateVoicesAsync()
        {
            await SettingsBase<StyleBertVits2Settings>.Default.LoadSpeakersAsync();
        }
    }
}
