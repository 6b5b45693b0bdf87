using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.ViewModels.CommandParameter
{
    /// <summary>
    /// What the add-tachie and add-face commands need: where (a frame of -1 means the current
    /// frame) and which character (null falls back to the current one).
    /// </summary>
    public sealed record AddCharacterItemCommandParameter(int Frame, int Layer, Character? Character);
}
