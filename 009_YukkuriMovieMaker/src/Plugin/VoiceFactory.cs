/*
 * Keeps one VoiceDescription per API/ID pair across all loaded voice plug-ins and refreshes the
 * list on every read of Voices. Existing entries are updated in place, so the same objects persist
 * from one read to the next. Lookups match a speaker and fall back to the first voice in sorted
 * order.
 */
using System.Collections.Generic;
using System.Linq;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Plugin
{
    static class VoiceFactory
    {
        private static readonly List<VoiceDescription> voices = [];
        public static IEnumerable<VoiceDescription> Voices => GetVoices();

        /// <summary>
        /// Falls back to the first sorted voice; with no voices at all, First throws
        /// InvalidOperationException.
        /// </summary>
        public static VoiceDescription FindVoiceDescription(string API, string arg) => Voices.FirstOrDefault(v => v.Speaker.IsMatch(API, arg)) ?? Voices.First();
        public static IVoicePlugin? GetVoicePlugin(VoiceDescription voice) => PluginLoader.VoicePlugins.FirstOrDefault(p => p.Voices.Any(v => v.API == voice.API && v.ID == voice.Arg));

        private static IEnumerable<VoiceDescription> GetVoices()
        {
            // Entries are only ever added or updated, so a speaker no longer offered by any
            // plug-in stays in the list.
            foreach (var speaker in PluginLoader.VoicePlugins.SelectMany(x => x.Voices))
            {
                var voice = voices.FirstOrDefault(x => x.Speaker.API == speaker.API && x.Speaker.ID == speaker.ID);
                if (voice is null)
                {
                    voices.Add(new VoiceDescription(speaker));
                }
                else
                {
                    voice.SetSpeaker(speaker);
                }
            }
            // "None" sorts first, then AquesTalk, AquesTalk2 and AquesTalk10 at 0–2; other APIs
            // sit at 100, and "commandline" comes last.
            int Order(VoiceDescription x)
            {
                return x.API switch
                {
                    "None" => -1,
                    "AquesTalk" => 0,
                    "AquesTalk2" => 1,
                    "AquesTalk10" => 2,
                    "commandline" => int.MaxValue,
                    _ => 100,
                };
            }
            // Voices with equal rank are ordered by engine name. The sort is lazy and runs only
            // when the caller enumerates the result.
            return voices.OrderBy(Order).ThenBy(x => x.Speaker.EngineName);
        }
    }
}
