/*
 * Measures how loud a timeline's sound is at each video frame and turns the result into graph
 * geometry. SetTimelineToolInfo stores the timeline and scenes, cancels any running pass and
 * clears the result. The analyze command or a Mode change runs AnalyzeAsync, which renders the
 * audio on the thread pool through the static Analyze overloads and stores one value per frame in
 * peaks. UpdateGraph converts peaks into a stepped outline and over-range rectangles, and it runs
 * again on every Zoom change; each new pass cancels the one before it.
 */
using System.Collections.Immutable;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views;

namespace YukkuriMovieMaker.ViewModels
{
    /// <summary>
    /// One over-range stretch in canvas pixels: X is where it starts and Width how far it runs,
    /// both already multiplied by the zoom scale.
    /// </summary>
    class VolumeAnalyzerPeakOverRangeViewModel : Bindable
    {
        public VolumeAnalyzerPeakOverRangeViewModel(double x, double width, double height)
        {
            X = x;
            Width = width;
            Height = height;
        }

        public double X { get; }
        public double Width { get; }
        public double Height { get; }
    }

    /// <summary>
    /// The volume analyzer tool: renders the shown timeline's sound, takes the peak (Mode 0) or the
    /// momentary loudness (Mode 1, -60 to 0 LUFS) of each video frame and marks the stretches that
    /// reach full scale (over range). One frame is Zoom/100 pixels wide; the graph is GraphHeight
    /// pixels high, full scale at the top.
    /// </summary>
    internal class VolumeAnalyzerViewModel : Bindable, ITimelineToolViewModel, IDisposable
    {
        public const double GraphHeight = 100;

        Timeline? timeline;
        Scenes? scenes;
        /// <summary>
        /// Per-frame values from the last finished pass; empty means nothing has been analyzed,
        /// which the Mode setter checks.
        /// </summary>
        float[] peaks = [];
        /// <summary>
        /// Source of the most recent pass; AnalyzeAsync compares against it to tell whether its run
        /// is still the current one.
        /// </summary>
        CancellationTokenSource? cancellation;

        public double Zoom
        {
            get => SettingsBase<VolumeAnalyzerSettings>.Default.Zoom;
            set
            {
                // Clamped to at least 1, so a frame is never narrower than 0.01 pixel; Zoom 250
                // gives 2.5 pixels per frame.
                SettingsBase<VolumeAnalyzerSettings>.Default.Zoom = Math.Max(1, value);
                OnPropertyChanged();
                UpdateGraph();
            }
        }

        /// <summary>
        /// 0 peak, 1 loudness; a change analyzes again what was analyzed.
        /// </summary>
        public int Mode
        {
            get => SettingsBase<VolumeAnalyzerSettings>.Default.Mode;
            set
            {
                SettingsBase<VolumeAnalyzerSettings>.Default.Mode = value;
                OnPropertyChanged();
                if (peaks.Length > 0)
                    _ = AnalyzeAsync();
            }
        }

        PointCollection graph = [];
        public PointCollection Graph { get => graph; private set => Set(ref graph, value); }

        ImmutableList<VolumeAnalyzerPeakOverRangeViewModel> overRanges = [];
        public ImmutableList<VolumeAnalyzerPeakOverRangeViewModel> OverRanges { get => overRanges; private set => Set(ref overRanges, value); }

        double canvasWidth;
        public double CanvasWidth { get => canvasWidth; private set => Set(ref canvasWidth, value); }

        public double CanvasHeight => GraphHeight;

        bool isAnalyzing;
        public bool IsAnalyzing { get => isAnalyzing; private set => Set(ref isAnalyzing, value); }

        public ICommand AnalyzeCommand { get; }

        public VolumeAnalyzerViewModel()
        {
            AnalyzeCommand = new ActionCommand(_ => true, x => _ = AnalyzeAsync());
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            timeline = info.Timeline;
            scenes = info.Scenes;
            // The old pass is cancelled but its source is kept, so that pass's finally block still
            // matches and clears IsAnalyzing; clearing peaks empties the graph.
            cancellation?.Cancel();
            peaks = [];
            UpdateGraph();
        }

        async Task AnalyzeAsync()
        {
            if (timeline is null || scenes is null)
                return;
            cancellation?.Cancel();
            var cts = cancellation = new CancellationTokenSource();
            // Snapshot taken on the calling thread, so the background pass is unaffected by later
            // changes to these fields or to Mode.
            var (t, s, mode) = (timeline, scenes, Mode);
            IsAnalyzing = true;
            try
            {
                var result = await Task.Run(() => Analyze(t, s, mode, cts.Token), cts.Token);
                peaks = result;
                UpdateGraph();
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // A superseded pass leaves IsAnalyzing alone, since the newer pass that replaced
                // cancellation still owns it.
                if (cancellation == cts)
                    IsAnalyzing = false;
            }
        }

        /// <summary>
        /// Each video frame's value on a 0 to 1 scale: the largest absolute sample of either
        /// channel, or in loudness mode the momentary loudness after it, -60 LUFS giving 0 and
        /// 0 LUFS 1.
        /// </summary>
        internal static float[] Analyze(Timeline timeline, Scenes scenes, int mode, CancellationToken token)
        {
            using var source = new TimelineSource(new Scene(timeline, scenes));
            source.Seek(TimeSpan.Zero);
            return Analyze(source, timeline.VideoInfo, timeline.Length, mode, token);
        }

        internal static float[] Analyze(IAudioStream source, VideoInfo videoInfo, int frames, int mode, CancellationToken token)
        {
            // A negative frame count yields an empty result.
            var result = new float[Math.Max(0, frames)];
            // For example, 44100 Hz at 60 fps gives 735 samples per channel, multiplied by
            // AudioStreamBase.Channel; the count is never below one per channel.
            var samplesPerFrame = Math.Max(1, (int)Math.Round((double)videoInfo.Hz / videoInfo.FPS)) * AudioStreamBase.Channel;
            var buffer = new float[samplesPerFrame];
            var loudness = mode == 1 ? new ItuRBs1770v3LoudnessAnalyzer(videoInfo.Hz) : null;
            for (var frame = 0; frame < result.Length; frame++)
            {
                token.ThrowIfCancellationRequested();
                // read can fall short of the buffer at the stream's end; only the first read
                // values are used, so leftovers from the previous frame are not counted.
                var read = source.Read(buffer, 0, buffer.Length);
                if (loudness is not null)
                {
                    loudness.Process(read == buffer.Length ? buffer : buffer[..read]);
                    // Maps -60 LUFS to 0 and 0 LUFS to 1; -30 LUFS gives 0.5.
                    result[frame] = (loudness.Momentary + 60) / 60;
                    continue;
                }
                var peak = 0f;
                for (var i = 0; i < read; i++)
                    peak = Math.Max(peak, Math.Abs(buffer[i]));
                result[frame] = peak;
            }
            return result;
        }

        void UpdateGraph()
        {
            var scale = Zoom / 100;
            var points = new PointCollection(peaks.Length * 2 + 2) { new Point(0, GraphHeight) };
            var ranges = ImmutableList.CreateBuilder<VolumeAnalyzerPeakOverRangeViewModel>();
            var overStart = -1;
            // Runs one step past the last frame, where isOver is false, so a stretch that reaches
            // the end is still closed and added.
            for (var frame = 0; frame <= peaks.Length; frame++)
            {
                var isOver = frame < peaks.Length && peaks[frame] >= 1f;
                if (isOver && overStart < 0)
                    overStart = frame;
                if (!isOver && overStart >= 0)
                {
                    ranges.Add(new VolumeAnalyzerPeakOverRangeViewModel(overStart * scale, (frame - overStart) * scale, GraphHeight));
                    overStart = -1;
                }
                if (frame < peaks.Length)
                {
                    // Canvas y grows downward, so full scale sits at 0, and values above 1 are
                    // held at the top; a value of 0.25 gives y 75.
                    var y = GraphHeight * (1 - Math.Min(1, peaks[frame]));
                    points.Add(new Point(frame * scale, y));
                    // Two points per frame draw a flat step across its width: at scale 2, frame 3
                    // spans x 6 to 8.
                    points.Add(new Point((frame + 1) * scale, y));
                }
            }
            // Returns to the baseline, matching the opening point, so the outline closes along the
            // bottom.
            points.Add(new Point(peaks.Length * scale, GraphHeight));
            points.Freeze();
            Graph = points;
            OverRanges = ranges.ToImmutable();
            CanvasWidth = peaks.Length * scale;
        }

        public void Dispose()
        {
            // Cancels any running pass, which stops at its next per-frame token check.
            cancellation?.Cancel();
        }
    }
}
