/*
 * Passes a VoiceItem's pronunciation text and its changed flag straight through. The voice file is
 * regenerated only when forced or when the item reports that its voice changed, and the voice
 * cache is cleared first.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.ItemEditor;

class VoiceItemEditService(VoiceItem item) : IVoiceItemEditService
{
    public string Hatsuon
    {
        get => item.Hatsuon;
        set => item.Hatsuon = value;
    }

    public bool IsHatsuonChanged
    {
        get => item.IsHatsuonChanged;
        set => item.IsHatsuonChanged = value;
    }

    public async Task CreateVoiceFileAsync(bool force = false)
    {
        if (force || item.IsVoiceChanged)
        {
            item.ClearVoiceCache();
            await item.CreateVoiceFileAsync();
        }
    }
}
