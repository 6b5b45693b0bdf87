using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Plugin
{
    /// <summary>
    /// What the main window hands its tool panes when the shown timeline changes.
    /// </summary>
    public record TimelineToolInfo(Timeline Timeline, Scenes Scenes, UndoRedoManager UndoRedoManager, AsyncAwaitStatus AsyncAwaitStatus);
}
