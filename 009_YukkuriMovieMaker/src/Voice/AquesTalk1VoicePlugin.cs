/*
 * Offers nine built-in AquesTalk1 speakers, each pairing a Japanese display label with a short
 * voice identifier. The list is static, so voice updates are declared unsupported and finish
 * immediately.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalk1VoicePlugin : IVoicePlugin
    {
        /// <summary>
        /// Each entry passes the label first and the identifier second to the speaker constructor.
        /// The host receives the speakers through Voices in this order.
        /// </summary>
        private static readonly AquesTalk1VoiceSpeaker[] voices = new AquesTalk1VoiceSpeaker[]
        {
            new("女性1", "f1"),
            new("女性2", "f2"),
            new("女性3", "f3"),
            new("男性1", "m2"),
            new("男性2", "m1"),
            new("中性", "imd1"),
            new("機械1", "jgr"),
            new("機械2", "dvd"),
            new("ロボット", "r1"),
        };

        public IEnumerable<IVoiceSpeaker> Voices => voices;

        public string Name => Texts.AquesTalkVoicePluginName;

        public bool CanUpdateVoices => false;

        public bool IsVoicesCached => false;

        public Task UpdateVoicesAsync() => Task.CompletedTask;
    }
}
