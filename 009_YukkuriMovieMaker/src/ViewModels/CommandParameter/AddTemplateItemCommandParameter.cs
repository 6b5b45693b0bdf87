using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels.CommandParameter
{
    /// <summary>
    /// What the add-template command needs: where (a frame of -1 means the current frame) and
    /// which template.
    /// </summary>
    public sealed record AddTemplateItemCommandParameter(int Frame, int Layer, ItemTemplate Template);
}
