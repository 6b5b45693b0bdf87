/*
 * Exposes the VOICEPEAK narrators held in shared settings as voice speakers, creating a new
 * speaker per narrator on each enumeration. Voices count as cached once the narrator list is
 * non-empty, and updating refreshes that list.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Voice;

internal class VOICEPEAKVoicePlugin : IVoicePlugin
{
    public IEnumerable<IVoiceSpeaker> Voices => VOICEPEAKSettings.Default.Narrators.Select(x => new VOICEPEAKVoiceSpeaker(x));

    public string Name => "VOICEPEAK";

    public bool CanUpdateVoices => true;

    public bool IsVoicesCached => !VOICEPEAKSettings.Default.Narrators.IsEmpty;

    public async Task UpdateVoicesAsync()
    {
        await VOICEPEAKSettings.Default.UpdateNarratorsAsync();
    }
}
