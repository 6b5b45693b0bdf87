/*
 * Lists the Azure voices named in MicrosoftAzureTTSSettings. With no key it offers no voices at
 * all; otherwise it offers one speaker for each distinct, non-blank name. The voice list cannot be
 * refreshed.
 */
using Microsoft.CognitiveServices.Speech;
using NWaves.Audio;
using NWaves.Operations;
using NWaves.Signals;
using System.ComponentModel.DataAnnotations;
using System.Windows;
using System.Windows.Controls;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Voice
{
    internal class MicrosoftAzureTTSVoicePlugin : IVoicePlugin
    {
        /// <summary>
        /// The key is checked when the property is read. Distinct runs before the blank filter, so
        /// ["a", "a", " "] gives one speaker "a".
        /// </summary>
        public IEnumerable<IVoiceSpeaker> Voices => string.IsNullOrEmpty(MicrosoftAzureTTSSettings.Default.Key)
            ? Enumerable.Empty<IVoiceSpeaker>()
            : MicrosoftAzureTTSSettings.Default.Speakers.Distinct().Where(x => !string.IsNullOrWhiteSpace(x)).Select(x => new MicrosoftAzureTTSVoiceSpeaker(x));

        public string Name => "Microsoft Azure Text-to-Speech";

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }

    /// <summary>
    /// It declares no properties of its own.
    /// </summary>
    internal class MicrosoftAzureTTSVoiceParameter : UndoRedoable, IVoiceParameter
    {
    }
}
