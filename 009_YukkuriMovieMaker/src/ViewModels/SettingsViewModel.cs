/*
 * Builds the list of settings that have a view, ordered for display, and starts with the first one
 * selected.
 */
using Reactive.Bindings;
using System.ComponentModel;
using System.Collections.Generic;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.ViewModels
{
    class SettingsViewModel : INotifyPropertyChanged, IDisposable
    {
        private static readonly ISetting[] highPrioritySettings = [
            SettingsBase<VideoFileWriter.YMMSettingsViewProvider>.Default,
            SettingsBase<YukkuriMovieMaker.Settings.AqSettings>.Default,
            SettingsBase<KanjiToYomi.Core.KanjiToYomiCoreSettings>.Default,
            SettingsBase<KanjiToYomi.UserDictionary>.Default,
            ];

        private static readonly ISetting[] lowPrioritySettings = [
            SettingsBase<YukkuriMovieMaker.Settings.DeveloperModeSettingsProvider>.Default,
            ];

        public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }

        public IEnumerable<ISetting> Settings { get; }

        readonly System.Reactive.Disposables.CompositeDisposable disposer = [];
        public IReactiveProperty<ISetting> CurrentSetting { get; } = new ReactivePropertySlim<ISetting>();

        public SettingsViewModel()
        {
            // Sorted by group (high-priority list 0, unlisted 1, low-priority list 2), then by
            // list position: IndexOf in the other array is -1, so AqSettings gets 1 + -1 = 0 and
            // every unlisted setting gets -2, leaving those ties to Name. The query is deferred
            // and runs again on each enumeration.
            Settings = SettingManager.Settings.Where(x => x.HasSettingView).OrderBy(s => highPrioritySettings.Contains(s) ? 0 : lowPrioritySettings.Contains(s) ? 2 : 1).ThenBy(s => Array.IndexOf(highPrioritySettings, s) + Array.IndexOf(lowPrioritySettings, s)).ThenBy(x => x.Name);
            // Null when no setting has a view.
            CurrentSetting.Value = Settings.FirstOrDefault();
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
