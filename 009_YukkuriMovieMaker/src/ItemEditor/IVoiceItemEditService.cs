namespace YukkuriMovieMaker.ItemEditor;

/// <summary>
/// Edits the pronunciation (hatsuon) of a voice item and regenerates its voice file.
/// </summary>
interface IVoiceItemEditService
{
    string Hatsuon { get; set; }
    bool IsHatsuonChanged { get; set; }
    Task CreateVoiceFileAsync(bool force = false);
}
