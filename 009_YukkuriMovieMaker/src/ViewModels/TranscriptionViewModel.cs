using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Transcription;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// The transcription tool pane: lists the transcription plug-ins that are loaded (none ship with
    /// the editor) and keeps the chosen one, by type full name, in TranscriptionSettings. A run hands
    /// the shown timeline's sound to the plug-in and puts its segments on the timeline as text items,
    /// first cutting the silence between them when that is chosen.
    /// </summary>
    internal class TranscriptionViewModel : Bindable, ITimelineToolViewModel
    {
        public IReadOnlyList<ITranscriptionPlugin> Plugins { get; } = PluginLoader.TranscriptionPlugins.ToList();

        public bool HasPlugins => Plugins.Count > 0;

        public ITranscriptionPlugin? SelectedPlugin
        {
            get => Plugins.FirstOrDefault(x => x.GetType().FullName == TranscriptionSettings.Default.SelectedPlugin) ?? Plugins.FirstOrDefault();
            set
            {
                TranscriptionSettings.Default.SelectedPlugin = value?.GetType().FullName;
                OnPropertyChanged(nameof(SelectedPlugin));
                OnPropertyChanged(nameof(SettingsView));
            }
        }

        public UIElement? SettingsView => SelectedPlugin?.CreateSettingsView();

        public TranscriptionSettings Settings => TranscriptionSettings.Default;

        public ProgressMessage ProgressMessage { get; private set; } = new();

        bool isRunning;
        public bool IsRunning { get => isRunning; private set => Set(ref isRunning, value); }

        string? errorMessage;
        public string? ErrorMessage { get => errorMessage; private set => Set(ref errorMessage, value); }

        public ActionCommand RunCommand { get; }
        public ActionCommand CancelCommand { get; }

        TimelineToolInfo? info;
        CancellationTokenSource? cancellation;

        public TranscriptionViewModel()
        {
            RunCommand = new ActionCommand(_ => !IsRunning && HasPlugins, async _ => await RunAsync());
            CancelCommand = new ActionCommand(_ => IsRunning, _ => cancellation?.Cancel());
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            this.info = info;
        }

        async Task RunAsync()
        {
            if (info is not { Timeline: { } timeline } || SelectedPlugin is not { } plugin)
                return;
            var cts = cancellation = new CancellationTokenSource();
            ProgressMessage = new();
            OnPropertyChanged(nameof(ProgressMessage));
            IsRunning = true;
            ErrorMessage = null;
            try
            {
                var args = new TranscriptionProcessArgs(ProgressMessage, timeline, info.Scenes, plugin.GetSupportedAudioFormat(), TimeSpan.Zero);
                var segments = new List<TranscriptionSegment>();
                await foreach (var segment in plugin.ProcessAsync(args, cts.Token))
                    segments.Add(segment);
                var items = segments.Select(_ => (ItemSettings.Default.DefaultItems.TextItem.GetClone() as TextItem)!).ToList();
                AddSegments(timeline, segments, items, Settings.IsSilentRangeCutEnabled);
                info.UndoRedoManager.Record();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception e)
            {
                Log.Default.Write("failed to transcribe", e);
                ErrorMessage = $"{Texts.TranscriptionExceptionMessage}\r\n{e.Message}";
            }
            finally
            {
                IsRunning = false;
            }
        }

        /// <summary>
        /// Puts each segment's text into its item, from the segment's start to its end frame (at
        /// least one frame), on the first free layers above the timeline's items; with the cut, the
        /// silent ranges between the segments are cut out first and the times move with them.
        /// </summary>
        internal static void AddSegments(Timeline timeline, IReadOnlyList<TranscriptionSegment> segments, IReadOnlyList<TextItem> items, bool cutsSilentRanges)
        {
            if (segments.Count == 0)
                return;
            var videoInfo = timeline.VideoInfo;
            IReadOnlyList<TimeSpan> starts = segments.Select(x => x.Start).ToList(), ends = segments.Select(x => x.End).ToList();
            if (cutsSilentRanges)
            {
                var ranges = SilentRangeCutter.GetSilentRanges(segments, videoInfo);
                timeline.CutRanges(ranges);
                starts = SilentRangeCutter.GetShiftedTimes(starts, ranges, videoInfo);
                ends = SilentRangeCutter.GetShiftedTimes(ends, ranges, videoInfo);
            }
            for (var i = 0; i < segments.Count; i++)
            {
                items[i].Frame = Math.Max(0, videoInfo.GetFrameFrom(starts[i]));
                items[i].Length = Math.Max(1, videoInfo.GetFrameFrom(ends[i]) - items[i].Frame);
                items[i].Layer = 0;
                items[i].Text = segments[i].Text;
            }
            timeline.TryAddItems([.. items], items.Min(x => x.Frame), timeline.Items.IsEmpty ? 0 : timeline.MaxLayer + 1, false);
        }
    }
}
