/*
 * Builds one AquesTalk2 speaker per listed phont name and hands that fixed list to the host.
 * Because the names are hard-coded, the plugin reports that voices cannot be updated, and its
 * update call returns a completed task.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalk2VoicePlugin : IVoicePlugin
    {
        /// <summary>
        /// This static initializer runs once per process. It turns the twenty names (sixteen with
        /// the aq_ prefix, four with ar_) into speakers in the order listed, and Voices returns
        /// that same list object each time.
        /// </summary>
        private static readonly List<AquesTalk2VoiceSpeaker> voices = new[]
        {
                    "aq_defo1",
                    "aq_f1b",
                    "aq_f1c",
                    "aq_f3a",
                    "aq_huskey",
                    "aq_m3",
                    "aq_m4",
                    "aq_m4b",
                    "aq_mf1",
                    "aq_momo1",
                    "aq_rb2",
                    "aq_rb3",
                    "aq_rm",
                    "aq_robo",
                    "aq_teto1",
                    "aq_yukkuri",
                    "ar_f4",
                    "ar_m5",
                    "ar_mf2",
                    "ar_rm3",
                }.Select(phont => new AquesTalk2VoiceSpeaker(phont)).ToList();

        public IEnumerable<IVoiceSpeaker> Voices => voices;

        public string Name => Texts.AquesTalk2VoicePluginName;

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync()
        {
            return Task.CompletedTask;
        }
    }
}
