/*
 * Presents a fixed set of three AquesTalk10 speakers to the host. Because the list never changes,
 * the plugin reports that voices cannot be updated, and the update call completes at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalk10VoicePlugin : IVoicePlugin
    {
        /// <summary>
        /// Each speaker gets a name and a distinct index, 0 to 2, in list order. The static array
        /// is shared by every plugin instance.
        /// </summary>
        private static readonly AquesTalk10VoiceSpeaker[] voices = new AquesTalk10VoiceSpeaker[]
        {
            new AquesTalk10VoiceSpeaker("F1E", 0),
            new AquesTalk10VoiceSpeaker("F2E", 1),
            new AquesTalk10VoiceSpeaker("M1E", 2)
        };

        public IEnumerable<IVoiceSpeaker> Voices => voices;

        public string Name => Texts.AquesTalk10VoicePluginName;

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
