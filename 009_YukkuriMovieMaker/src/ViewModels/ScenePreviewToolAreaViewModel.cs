/*
 * Manages a preview tab for one scene's timeline, building its preview view model only while the
 * tab is selected. Setting IsSelected to true creates a ScenePreviewViewModel and registers it
 * with the dispose collector; setting it to false disposes and clears it. Title follows the
 * timeline's Name through a timeline change handler. Dispose detaches that handler and disposes
 * whatever the collector still holds.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.ViewModels
{
    class ScenePreviewToolAreaViewModel : Bindable, IToolAreaViewModel
    {
        private readonly Scenes scenes;
        private readonly Timeline timeline;
        private readonly UndoRedoManager manager;
        private readonly AsyncAwaitStatus asyncAwaitStatus;

        public ScenePreviewToolAreaViewModel(Scenes scenes,Timeline timeline, UndoRedoManager manager,AsyncAwaitStatus asyncAwaitStatus)
        {
            this.scenes = scenes;
            this.timeline = timeline;
            this.manager = manager;
            this.asyncAwaitStatus = asyncAwaitStatus;
            timeline.PropertyChanged += Timeline_PropertyChanged;
            // Listening to its own changes ties the inner view model's lifetime to IsSelected.
            PropertyChanged += ScenePreviewToolAreaViewModel_PropertyChanged;
        }

        private void ScenePreviewToolAreaViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IsSelected))
            {
                if (IsSelected)
                {
                    CreateViewModel();
                }
                else
                {
                    ReleaseViewModel();
                }
            }
        }

        private void CreateViewModel()
        {
            // Repeated selection keeps the existing preview instead of building a second one.
            if (ScenePreviewViewModel is not null)
                return;

            var viewModel = new ScenePreviewViewModel(timeline, scenes, manager, asyncAwaitStatus);
            // Registering here lets Dispose free the preview even if the tab is still selected.
            disposer.Collect(viewModel);
            ScenePreviewViewModel = viewModel;
        }
        private void ReleaseViewModel()
        {
            if (ScenePreviewViewModel is null)
                return;

            // A local copy is passed by ref, and the property is then cleared through its setter
            // so both names are reported.
            var viewModel = ScenePreviewViewModel;
            disposer.RemoveAndDispose(ref viewModel);
            ScenePreviewViewModel = null;
        }


        #region IToolAreaViewModel

        public bool CanHide => false;
        public bool CanClose => true;
        /// <summary>
        /// Always visible; assignments are ignored.
        /// </summary>
        public bool IsVisible { get => true; set { } }

        public string Title => Resources.Localization.Texts.PreviewWindowTitle + " / " + timeline.Name;

        /// <summary>
        /// The id is built from the timeline's Guid, so each scene gets its own id.
        /// </summary>
        public string Id => $"Preview/{timeline.ID}";

        public Guid SceneId => timeline.ID;

        private bool isActive = false;
        public bool IsActive { get => isActive; set => Set(ref isActive, value); }

        private bool isSelected = false;
        public bool IsSelected { get => isSelected; set => Set(ref isSelected, value); }

        /// <summary>
        /// Returns null while the tab is not selected, despite the null-forgiving operator.
        /// </summary>
        public object ViewModel => ScenePreviewViewModel!;

        private ScenePreviewViewModel? scenePreviewViewModel = null;
        public ScenePreviewViewModel? ScenePreviewViewModel
        {
            get => scenePreviewViewModel;
            // Both names are passed because ViewModel forwards this field.
            set => Set(ref scenePreviewViewModel, value, nameof(ScenePreviewViewModel), nameof(ViewModel));
        }

        #endregion

        protected readonly DisposeCollector disposer = new();

        private void Timeline_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only Name feeds Title, so other timeline changes are ignored.
            if (e.PropertyName == nameof(timeline.Name))
            {
                OnPropertyChanged(nameof(Title));
            }
        }

        public void Dispose()
        {
            // Detaching first stops the timeline from calling back into a disposed object.
            timeline.PropertyChanged -= Timeline_PropertyChanged;
            disposer.Dispose();
        }
    }
}
