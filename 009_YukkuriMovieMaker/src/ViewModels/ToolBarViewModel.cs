/*
 * Exposes toolbar layout settings to bindings. Each child keeps one ToolBarState's Band and
 * BandIndex in sync in both directions, and the parent groups five children with a read-only
 * visibility flag taken from the default settings. All subscriptions are registered for disposal,
 * so disposing the parent stops all syncing.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using IDisposableExtensions = Reactive.Bindings.Extensions.IDisposableExtensions;

namespace YukkuriMovieMaker.ViewModels
{

    public class ToolBarChildViewModel : INotifyPropertyChanged, IDisposable
    {
#pragma warning disable CS0067
        public event PropertyChangedEventHandler? PropertyChanged;
#pragma warning restore CS0067
        public IReactiveProperty<int> Band { get; }
        public IReactiveProperty<int> BandIndex { get; }

        private readonly CompositeDisposable disposer = new();

        public ToolBarChildViewModel(ToolBarState state)
        {
            // Two-way sync: a change on either the reactive property or the state's property is
            // copied to the other until disposed.
            Band = state.ToReactivePropertyAsSynchronized(x => x.Band).AddTo(disposer);
            BandIndex = state.ToReactivePropertyAsSynchronized(x => x.BandIndex).AddTo(disposer);
        }

        public void Dispose()
        {
            disposer?.Dispose();
        }
    }
    public class ToolBarViewModel : INotifyPropertyChanged, IDisposable
    {
#pragma warning disable CS0067
        public event PropertyChangedEventHandler? PropertyChanged;
#pragma warning restore CS0067
        public IReadOnlyReactiveProperty<bool> IsVisible { get; }
        public ToolBarChildViewModel ZoomToolBar { get; }
        public ToolBarChildViewModel ItemToolBar { get; }
        public ToolBarChildViewModel EditToolBar { get; }
        public ToolBarChildViewModel ProjectToolBar { get; }
        public ToolBarChildViewModel FeedbackToolBar { get; }

        private readonly CompositeDisposable disposer = new();
        public ToolBarViewModel()
        {
            // Passing true delivers the current setting at once, so IsVisible has a value before
            // any change occurs. The view cannot write back to the setting.
            IsVisible = SettingsBase<YMMSettings>.Default.ObserveProperty(x => x.ToolBarIsVisible, true).ToReadOnlyReactivePropertySlim().AddTo(disposer);
            // Adding each child to the parent's disposer means the child is disposed together with
            // the parent.
            ZoomToolBar = new ToolBarChildViewModel(SettingsBase<YMMSettings>.Default.ZoomToolBar).AddTo(disposer);
            ItemToolBar = new ToolBarChildViewModel(SettingsBase<YMMSettings>.Default.ItemToolBar).AddTo(disposer);
            EditToolBar = new ToolBarChildViewModel(SettingsBase<YMMSettings>.Default.EditToolBar).AddTo(disposer);
            ProjectToolBar = new ToolBarChildViewModel(SettingsBase<YMMSettings>.Default.ProjectToolBar).AddTo(disposer);
            FeedbackToolBar = new ToolBarChildViewModel(SettingsBase<YMMSettings>.Default.FeedbackToolBar).AddTo(disposer);
        }

        public void Dispose()
        {
            // Ends the visibility observation and disposes all five children, which stops their
            // state syncing.
            disposer.Dispose();
        }
    }
}
