using YukkuriMovieMaker.Project;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.ViewModels.CommandParameter
{
    /// <summary>
    /// What the add-voice command needs: where (a frame of -1 means the current frame), which
    /// character, and the serif with its decorations.
    /// </summary>
    public sealed record AddVoiceItemCommandParameter(int Frame, int Layer, Character Character, string Serif, IEnumerable<TextDecoration> Decorations);
}
