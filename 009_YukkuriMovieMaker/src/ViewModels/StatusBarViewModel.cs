/*
 * Feeds the status bar: each displayed value is a read-only reactive property derived from the
 * timeline, the global settings or the observables passed in, and every subscription goes into one
 * composite disposer that Dispose tears down. Two commands parse text typed into the bar and run
 * the configured seek command with a time or a frame number.
 */
using System.IO;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Windows.Input;
using Reactive.Bindings;
using Reactive.Bindings.Extensions;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    class StatusBarViewModel : Bindable, IDisposable
    {
        private bool isPlaying = false;

        public IReadOnlyReactiveProperty<bool> IsVisible { get; }

        public bool IsPlaying
        {
            get => isPlaying;
            set => Set(ref isPlaying, value);
        }

        public IReadOnlyReactiveProperty<TimeSpan> CurrentTime { get; }
        public IReadOnlyReactiveProperty<TimeSpan> TotalTime { get; }
        public IReadOnlyReactiveProperty<int> CurrentFrame { get; }
        public IReadOnlyReactiveProperty<int> TotalFrame { get; }
        public IReadOnlyReactiveProperty<string> ProjectName { get; }

        public ICommand SeekFromCurrentPositionStatusBarCommand { get; }
        public ICommand SeekFromCurrentFrameStatusBarCommand { get; }

        public IReadOnlyReactiveProperty<string> VideoInfo { get; }

        readonly CompositeDisposable disposer = new CompositeDisposable();

        /// <summary>
        /// The ProjectName parameter shadows the property of the same name, hence this.ProjectName
        /// below.
        /// </summary>
        public StatusBarViewModel(Timeline timeline, IObservable<string> ProjectName, IObservable<bool> IsSaved)
        {
            IsVisible = YMMSettings.Default.ObserveProperty(x => x.StatusBarIsVisible)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);

            // The frame is converted with the timeline's VideoInfo as it is at that moment, so a
            // frame-rate change alone does not emit a new time.
            CurrentTime = timeline.ObserveProperty(x => x.CurrentFrame)
                .Select(x => timeline.VideoInfo.GetTimeFrom(x))
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
            TotalTime = timeline.ObserveProperty(x => x.Length)
                .Select(x => timeline.VideoInfo.GetTimeFrom(x))
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
            CurrentFrame = timeline.ObserveProperty(x => x.CurrentFrame)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
            TotalFrame = timeline.ObserveProperty(x => x.Length)
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
            // CombineLatest waits for both the name and the saved flag; e.g. name "foo.ymmp" with
            // IsSaved false yields "foo*", while a null or empty name uses the localized default
            // file name.
            this.ProjectName = ProjectName.CombineLatest(IsSaved, (name, save) =>
            {
                string text = "";
                if (string.IsNullOrEmpty(name))
                {
                    text += Texts.DefaultProjectFileName;
                }
                else
                {
                    text += Path.GetFileNameWithoutExtension(name);
                }
                if (!save)
                {
                    text += "*";
                }
                return text;
            }).ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
            // The argument is cast to string; text TimeSpan.TryParse rejects, such as "abc", is
            // ignored without seeking.
            SeekFromCurrentPositionStatusBarCommand = new ActionCommand(_ => true, arg =>
            {
                if (TimeSpan.TryParse((string)arg, out TimeSpan time))
                {
                    CommandSettings.Default[CommandType.Seek].Execute(time, null);
                }
            });
            // Same pattern, but the text must parse as an int and the seek receives a frame number
            // instead of a TimeSpan.
            SeekFromCurrentFrameStatusBarCommand = new ActionCommand(_ => true, arg =>
            {
                if (int.TryParse((string)arg, out int frame))
                {
                    CommandSettings.Default[CommandType.Seek].Execute(frame, null);
                }
            });

            // Re-emits whenever any of the four properties changes, e.g. 1920, 1080, 60 and 48000
            // give "1920x1080 60fps 48000Hz".
            VideoInfo = Observable.CombineLatest(
                timeline.VideoInfo.ObserveProperty(x => x.Width),
                timeline.VideoInfo.ObserveProperty(x => x.Height),
                timeline.VideoInfo.ObserveProperty(x => x.FPS),
                timeline.VideoInfo.ObserveProperty(x => x.Hz),
                (int w, int h, int fps, int hz) =>
                    $"{w}x{h} {fps}fps {hz}Hz"
                )
                .ToReadOnlyReactivePropertySlim()
                .AddTo(disposer);
        }

        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
