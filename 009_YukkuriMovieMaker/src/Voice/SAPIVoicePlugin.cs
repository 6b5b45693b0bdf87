using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Win32;

namespace YukkuriMovieMaker.Voice
{
    /// <summary>
    /// The SAPI5 voices installed on the machine, listed route by route in SAPI5Type's order: in this
    /// process through COM, by the 32-bit helper through its COM route and then its System.Speech
    /// route, and the OneCore voices in this process (a voice two routes list is kept once, from the
    /// first).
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
            if (!OperatingSystem.IsWindows())
            {
                return list;
            }
            foreach (var type in Enum.GetValues<SAPI5Type>())
            {
                try
                {
                    if (type is SAPI5Type.AnyCPUCom or SAPI5Type.OneCoreCom)
                    {
                        list.AddRange(SAPIComVoices.GetVoices(type).Where(v => !list.Any(x => x.ID == v.ID)));
                        continue;
                    }
                    if (!Win32Client.Exists())
                    {
                        continue;
                    }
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
