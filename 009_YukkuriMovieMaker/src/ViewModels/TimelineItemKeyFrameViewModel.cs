using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// One key frame of a timeline item, by its index in the item's key frames.
    /// </summary>
    public class TimelineItemKeyFrameViewModel(Timeline timeline, IItem item, int index, UndoRedoManager undoRedoManager) : IDisposable
    {
        public Timeline Timeline { get; } = timeline;
        public IItem Item { get; } = item;
        public int Index { get; } = index;
        public UndoRedoManager UndoRedoManager { get; } = undoRedoManager;

        public void Dispose()
        {
        }
    }
}
