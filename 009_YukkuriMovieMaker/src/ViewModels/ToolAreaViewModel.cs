/*
 * Hosts one tool pane and creates an instance of the given view model type only while the pane is
 * visible and selected, releasing it otherwise. The object listens to its own PropertyChanged
 * event, and changes to Visibility or IsSelected trigger creation or release. Timeline info is
 * stored so that every newly created inner view model also receives it. Disposable instances are
 * held in a collector and disposed on release or on Dispose.
 */
using System;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.ViewModels
{
    internal class ToolAreaViewModel : Bindable, IDisposable, IAreaViewModel, IToolAreaViewModel, ITimelineToolViewModel
    {
        public string Title{get;}

        public string Id{get;}

        bool isActive = false;
        public bool IsActive
        {
            get => isActive;
            set => Set(ref isActive, value);
        }

        public bool CanHide { get; }
        public bool CanClose { get; }
        
        /// <summary>
        /// Null whenever the pane is not both visible and selected.
        /// </summary>
        object? viewModel;
        public object? ViewModel
        {
            get => viewModel;
            set => Set(ref viewModel, value);
        }

        private readonly DisposeCollector disposer = new();

        public ToolAreaViewModel(string title, string id, Type viewModelType, Visibility visibility, bool canHide, bool canClose = false)
        {
            Title = title;
            Id = id;
            Visibility = visibility;
            CanHide = canHide;
            CanClose = canClose;
            this.viewModelType = viewModelType ?? throw new ArgumentNullException(nameof(viewModelType));

            // The constructor creates the initial instance from visibility alone, because
            // IsSelected is still false here.
            if (visibility == Visibility.Visible)
            {
                CreateViewModel();
            }
            // Subscribed last, so the property assignments above do not trigger creation or
            // release.
            PropertyChanged += ToolAreaViewModel_PropertyChanged;
        }

        private void ToolAreaViewModel_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if(e.PropertyName is nameof(Visibility) or nameof(IsSelected))
            {
                // Both conditions must hold. For example, a visible pane that loses selection
                // releases its view model, and selecting it again builds a fresh instance.
                if(Visibility == Visibility.Visible && IsSelected)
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
            // A repeated create request keeps the existing instance.
            if (ViewModel is not null)
            {
                return;
            }
            // The type needs a public parameterless constructor, and a null result is turned into
            // an exception.
            ViewModel = Activator.CreateInstance(viewModelType) ?? throw new InvalidOperationException(viewModelType.FullName + "のインスタンス生成に失敗");
            if(ViewModel is IDisposable disposable)
            {
                disposer.Collect(disposable);
            }
            // Info set earlier is passed on here, because SetTimelineToolInfo only reaches a view
            // model that exists at the time of the call.
            if(ViewModel is ITimelineToolViewModel toolViewModel && info is not null)
            {
                toolViewModel.SetTimelineToolInfo(info);
            }
        }
        private void ReleaseViewModel()
        {
            if (ViewModel is IDisposable disposable)
            {
                disposer.RemoveAndDispose(ref disposable);
            }
            ViewModel = null;
        }

        public bool IsVisible
        {
            get => visibility == Visibility.Visible;
            set
            {
                if (value == IsVisible)
                {
                    return;
                }
                // A pane that cannot hide ignores requests to hide but can still be shown.
                if (!CanHide && !value)
                {
                    return;
                }
                Visibility = value ? Visibility.Visible : Visibility.Hidden;
            }
        }

        Visibility visibility;
        readonly Type viewModelType;
        YukkuriMovieMaker.Plugin.TimelineToolInfo? info;

        public Visibility Visibility
        {
            get => visibility;
            // Both names are raised so that bindings on IsVisible update together with Visibility.
            set => Set(ref visibility, value, nameof(Visibility), nameof(IsVisible));
        }

        bool isSelected;
        public bool IsSelected
        {
            get => isSelected;
            set
            {
                Set(ref isSelected, value);
            }
        }

        public void SetTimelineToolInfo(YukkuriMovieMaker.Plugin.TimelineToolInfo info)
        {
            this.info = info;

            if(ViewModel is ITimelineToolViewModel viewModel)
            {
                viewModel.SetTimelineToolInfo(info);
            }
        }

        public void Dispose()
        {
            // Disposes any inner view model that is still held by the collector.
            disposer.Dispose();
        }
    }
}
