using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// A preview pane fixed to one scene's timeline (ScenePreviewToolAreaViewModel creates it while its pane is selected).
    /// </summary>
    internal class ScenePreviewViewModel : PreviewViewModel
    {
        public ScenePreviewViewModel(Timeline timeline, Scenes scenes, UndoRedoManager manager, AsyncAwaitStatus asyncAwaitStatus)
        {
            SetTimelineToolInfo(new(timeline, scenes, manager, asyncAwaitStatus));
        }
    }
}
