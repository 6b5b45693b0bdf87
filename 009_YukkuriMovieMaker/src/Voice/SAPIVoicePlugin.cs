using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// The SAPI5 voices installed on the machine, listed by the 32-bit helper through its COM route
    /// and then its System.Speech route (a voice both list is kept once, from COM).
    /// </summary>
    internal class SAPIVoicePlugin : IVoicePlugin
    {
        private List<SAPIVoiceSpeaker>? voices;

        public string Name => "SAPI5";

        public IEnumerable<IVoiceSpeaker> Voices => voices ??= GetVoices();

        public bool CanUpdateVoices => true;

        public bool IsVoicesCached => voices is not null;

        public Task UpdateVoicesAsync()
        {
            return Task.Run(() => { voices = GetVoices(); });
        }

        private static List<SAPIVoiceSpeaker> GetVoices()
        {
            var list = new List<SAPIVoiceSpeaker>();
            if (!Win32Client.Exists())
            {
                return list;
            }
            foreach (var type in new[] { SAPI5Type.Win32Com, SAPI5Type.Win32Net })
            {
                try
                {
                    using var pipe = Win32Client.Client.CreateClientStream();
                    list.AddRange(SAPIVoiceSpeaker.ReadVoices(pipe, type).Where(v => !list.Any(x => x.ID == v.ID)));
                }
                catch (Exception ex)
                {
                    Commons.Log.Default.Write("Failed to list SAPI5 voices", ex);
                }
            }
            return list;
        }
    }
}
