/*
 * Represents one scene as a document tab: its title and ID come from the scene's timeline, and the
 * tab may close only while the project holds more than one timeline. The heavy TimelineViewModel
 * exists only while the tab is selected. Its own IsSelected change builds that view model, and
 * deselecting the tab disposes it and clears the field. Change notices from the scenes collection
 * and the timeline are forwarded as CanClose and Title updates. Dispose detaches those two
 * handlers and disposes whatever the collector still holds.
 */
namespace YukkuriMovieMaker.ViewModels
{
    class DocumentAreaViewModel : Commons.Bindable, IDisposable, IAreaViewModel
    {
        public string Title => scene.Timeline.Name;

        public string Id => scene.Timeline.ID.ToString();

        private bool isActive;

        public bool IsActive
        {
            get => isActive;
            set => Set(ref isActive, value);
        }

        readonly Project.Scenes scenes;

        /// <summary>
        /// With one timeline this is false, so the last tab cannot be closed;
        /// Scenes_PropertyChanged re-raises it whenever the Timelines list changes.
        /// </summary>
        public bool CanClose => scenes.Timelines.Count > 1;

        private object viewModel;

        public object ViewModel
        {
            get => viewModel;
            // Also raises TimelineViewModel, because that property is only a cast of the same
            // field.
            set => Set(ref viewModel, value, nameof(ViewModel), nameof(TimelineViewModel));
        }

        /// <summary>
        /// Null while the tab is not selected; callers must check before use.
        /// </summary>
        public TimelineViewModel TimelineViewModel => (TimelineViewModel)viewModel;

        public Guid SceneId => scene.ID;

        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            set => Set(ref isSelected, value);
        }
        private readonly Commons.DisposeCollector disposer = new();
        private readonly Project.MainModel model;
        private readonly Project.Scene scene;

        public DocumentAreaViewModel(Project.MainModel model, Project.Scene scene)
        {
            this.model = model;
            this.scene = scene;
            scenes = model.Scenes;

            scenes.PropertyChanged += Scenes_PropertyChanged;
            scene.Timeline.PropertyChanged += Timeline_PropertyChanged;
            // Listening to its own events ties the view model's lifetime to IsSelected instead of
            // to the setter.
            PropertyChanged += DocumentAreaViewModel_PropertyChanged;
        }

        private void DocumentAreaViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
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

        private void Scenes_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(scenes.Timelines))
            {
                OnPropertyChanged(nameof(CanClose));
            }
        }
        private void Timeline_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(Project.Timeline.Name))
            {
                OnPropertyChanged(nameof(Title));
            }
        }

        private void CreateViewModel()
        {
            // Repeated selection keeps the existing instance instead of building a second one.
            if (ViewModel is not null)
            {
                return;
            }
            ViewModel = new TimelineViewModel(scene, model.UndoRedoManager, model.AsyncAwaitStatus);
            // Only disposable instances are handed to the collector, so ReleaseViewModel can later
            // remove and dispose exactly that one.
            if (ViewModel is IDisposable disposable)
            {
                disposer.Collect(disposable);
            }
        }
        private void ReleaseViewModel()
        {
            if (ViewModel is IDisposable disposable)
            {
                disposer.RemoveAndDispose(ref disposable);
            }
            // Cleared after disposal, so the next selection builds a fresh instance.
            ViewModel = null!;
        }

        public void Dispose()
        {
            scenes.PropertyChanged -= Scenes_PropertyChanged;
            scene.Timeline.PropertyChanged -= Timeline_PropertyChanged;
            // Also disposes a view model still held by a tab that is selected at shutdown.
            disposer.Dispose();
        }
    }
}
