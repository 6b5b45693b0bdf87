/*
 * Plays a timeline's audio through an XAudio2 renderer and keeps a playback position and a sound
 * level meter in step with it. Starting playback launches two background tasks under
 * audioStatusSemaphore. One resamples the timeline source and feeds the renderer block by block,
 * passing each block to the level meter. The other polls the renderer about 30 times a second to
 * update Position and stop at the timeline end. Stopping cancels and awaits both tasks, seeking is
 * accepted only while stopped, volumeAnalyzerSemaphore serializes all meter access, and every
 * announced Position change is written back to the timeline's current frame.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player
{
    class TimelineAudioPlayer : IDisposable, INotifyPropertyChanged
    {
        /// <summary>
        /// Where the current or last playback began; EndAudioTask returns here for repeat play, and
        /// the position task uses it to choose between clamping and plain following.
        /// </summary>
        TimeSpan startPosition;
        public TimeSpan StartPosition
        {
            get => startPosition;
            private set
            {
                if (startPosition == value) return;
                startPosition = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged, so the timeline frame is updated only where code
        /// raises nameof(Position) explicitly.
        /// </summary>
        public TimeSpan Position { get; private set; } = TimeSpan.Zero;

        /// <summary>
        /// Copied into the renderer at the start of each block, so a change takes effect on the
        /// next block written.
        /// </summary>
        public double PlaybackRate { get; set; } = 100d;

        bool isPlaying = false;
        public bool IsPlaying
        {
            get => isPlaying;
            set
            {
                if (Equals(isPlaying, value)) return;
                isPlaying = value;
                OnPropertyChanged();
            }
        }
        public SoundLevelMeter LevelMeter { get; }

        public event EventHandler<TimelinePlayerExceptionThrownEventArgs>? ExceptionThrown;



        readonly SemaphoreSlim volumeAnalyzerSemaphore = new(1);
        /// <summary>
        /// Serializes the cancel-and-replace of volumeAnalyzerCancellationTokenSource so two seeks
        /// cannot both swap it at once.
        /// </summary>
        readonly SemaphoreSlim volumeAnalyzerCancellationTokenSourceInitializeSemaphore = new(1);
        CancellationTokenSource? volumeAnalyzerCancellationTokenSource = null;

        protected Timeline timeline;
        protected Scenes scenes;

        TimelineSource timelineAudio;

        CancellationTokenSource? audioTaskCancelTokenSource = null;
        CancellationTokenSource? positionTaskCancelTokenSource = null;
        Task? audioTask = null;
        Task? positionTask = null;

        XAudio2AudioRenderer? audioRenderer = null;

        bool disposedValue;

        public TimelineAudioPlayer(Timeline timeline, Scenes scenes)
        {
            this.timeline = timeline;
            this.scenes = scenes;
            // The playback source, built on a Scene over this timeline and scenes with an empty
            // collection; it lives until Dispose and is reused by every playback run.
            timelineAudio = new(new Scene(timeline, scenes, []));


            Position = timeline.VideoInfo.GetTimeFrom(timeline.CurrentFrame);

            // Converts each announced Position to a frame and stores it as timeline.CurrentFrame,
            // on whichever thread raised the event.
            PropertyChanged += (s, a) =>
            {
                if (a.PropertyName == nameof(Position))
                {
                    timeline.CurrentFrame = timeline.VideoInfo.GetFrameFrom(Position);
                }
            };

            LevelMeter = new();
        }

        /// <summary>
        /// Makes start and stop mutually exclusive; the IsPlaying checks inside each turn a
        /// repeated start or stop into a no-op.
        /// </summary>
        readonly SemaphoreSlim audioStatusSemaphore = new(1);
        private async Task StartAudioTask()
        {
            await audioStatusSemaphore.WaitAsync();
            try
            {
                if (IsPlaying) return;
                IsPlaying = true;

                // Fresh token sources for every run; EndAudioTask cancels, disposes and nulls
                // them.
                audioTaskCancelTokenSource = new();
                positionTaskCancelTokenSource = new();

                StartPosition = Position;

                // The token is also passed to Task.Run, so a cancel before the task starts leaves
                // it cancelled, which EndAudioTask and Dispose expect.
                audioTask = Task.Run(async () =>
                {
                    try
                    {
                        // Checks between the setup steps let a stop issued right after start skip
                        // the remaining work.
                        if (audioTaskCancelTokenSource.Token.IsCancellationRequested) return;
                        var from = Position;
                        audioRenderer = new XAudio2AudioRenderer
                        {
                            BufferCounts = 3
                        };
                        audioRenderer.Play(from);
                        if (audioTaskCancelTokenSource.Token.IsCancellationRequested) return;
                        using Resampler resampler = new(audioRenderer.Hz);
                        resampler.Input = timelineAudio;
                        var source = resampler;
                        source.Seek(from);
                        if (audioTaskCancelTokenSource.Token.IsCancellationRequested) return;


                        await volumeAnalyzerSemaphore.WaitAsync().ConfigureAwait(false);
                        try
                        {
                            LevelMeter.Seek(from, audioRenderer.Hz);
                        }
                        finally
                        {
                            volumeAnalyzerSemaphore.Release();
                        }

                        // Sized Hz * 2; at 48000 Hz that is 96000 floats, the span the inline
                        // comment calls one second.
                        float[] buffer = new float[audioRenderer.Hz * 2];//1秒間

                        while (!audioTaskCancelTokenSource.Token.IsCancellationRequested)
                        {
                            // Cleared each pass because the count returned by Read is ignored, so
                            // any part it leaves unfilled is silence rather than the previous
                            // block.
                            Array.Clear(buffer, 0, buffer.Length);
                            audioRenderer.PlaybackRate = PlaybackRate;
                            // Volume is reread from settings per block; muting sends 0 without
                            // stopping the stream.
                            audioRenderer.Volume = YMMSettings.Default.IsMuted ? 0 : YMMSettings.Default.Volume;
                            // Polls every 33 ms (1000 / 30 in integer division) until the renderer
                            // can take another block, with BufferCounts = 3 bounding how far ahead
                            // writing runs.
                            while (!audioRenderer.CanWrite())
                            {
                                if (audioTaskCancelTokenSource.Token.IsCancellationRequested) break;
                                await Task.Delay(1000 / 30).ConfigureAwait(false);
                            }
                            if (audioTaskCancelTokenSource.Token.IsCancellationRequested) break;
                            source.Read(buffer, 0, buffer.Length);
                            audioRenderer.WriteBuffer(buffer);
                            if (audioTaskCancelTokenSource.Token.IsCancellationRequested) break;


                            await volumeAnalyzerSemaphore.WaitAsync().ConfigureAwait(false);
                            try
                            {
                                // Meter switches are refreshed per block so toggling them in
                                // settings applies during playback.
                                LevelMeter.IsSoundLevelMeterEnabled = YMMSettings.Default.PeakMeterSettings.IsEnabled;
                                LevelMeter.IsLoudnessMeterEnabled = YMMSettings.Default.LoudnessMeterSettings.IsEnabled;
                                LevelMeter.Process(buffer);
                            }
                            finally
                            {
                                volumeAnalyzerSemaphore.Release();
                            }
                        }

                        // Detaches the input before the using block disposes the resampler.
                        resampler.Input = null;
                    }
                    catch (TaskCanceledException)
                    {
                    }
                    catch (Exception e)
                    {
                        // Failures are reported through ExceptionThrown tagged as the audio thread
                        // and not rethrown, so the task itself completes normally.
                        OnExceptionThrown(TimelinePlayerExceptionThrownEventArgs.SourceThread.Audio, e);
                    }
                    finally
                    {
                        // Runs on cancel, error or normal exit: the renderer is stopped, disposed
                        // and nulled, which also makes the position task stop updating.
                        if (audioRenderer is not null)
                        {
                            await audioRenderer.StopAsync();
                        }
                        audioRenderer?.Dispose();
                        audioRenderer = null;
                    }
                }, audioTaskCancelTokenSource.Token);

                positionTask = Task.Run(async () =>
                {
                    while (!positionTaskCancelTokenSource.Token.IsCancellationRequested)
                    {
                        // Position moves only while a renderer exists and reports playing.
                        if (audioRenderer?.IsPlaying == true)
                        {
                            var maxPosition = timeline.VideoInfo.GetTimeFrom(timeline.Length);
                            // If playback began before the end, Position is clamped to the
                            // timeline length and reaching it stops playback; if it began at or
                            // past the end, Position follows the renderer unclamped.
                            if (StartPosition < maxPosition)
                            {
                                await volumeAnalyzerSemaphore.WaitAsync().ConfigureAwait(false);
                                try
                                {
                                    var rendererPosition = audioRenderer?.Position ?? Position;
                                    // Example: length 10 s and renderer at 10.2 s give Position 10
                                    // s, which equals maxPosition and queues a stop.
                                    var newTicks = Math.Min(rendererPosition.Ticks, maxPosition.Ticks);
                                    Position = TimeSpan.FromTicks(newTicks);
                                    LevelMeter.SetCurrentPosition(Position, true);
                                    // Raised on the UI dispatcher so the CurrentFrame update runs
                                    // there; awaiting keeps the meter lock until it has run.
                                    await Application.Current?.Dispatcher?.BeginInvoke(() => OnPropertyChanged(nameof(Position)));
                                }
                                finally
                                {
                                    volumeAnalyzerSemaphore.Release();
                                }

                                //最後まで行っていたら再生終了
                                if (Position == maxPosition)
                                {
                                    // Queued instead of awaited because EndAudioTask cancels and
                                    // awaits this very task.
                                    Application.Current?.Dispatcher?.BeginInvoke(() => { _ = EndAudioTask(); });
                                }
                            }
                            else
                            {
                                Position = audioRenderer?.Position ?? Position;
                                await Application.Current?.Dispatcher?.BeginInvoke(() => OnPropertyChanged(nameof(Position)));
                            }
                        }
                        await Task.Delay(1000 / 30).ConfigureAwait(false);
                    }
                }, positionTaskCancelTokenSource.Token);
            }
            finally
            {
                audioStatusSemaphore.Release();
            }
        }

        private async Task EndAudioTask()
        {
            await audioStatusSemaphore.WaitAsync();
            try
            {
                if (!IsPlaying) return;

                // Audio is cancelled and awaited first, so the renderer is already stopped and
                // nulled when the position task is cancelled.
                audioTaskCancelTokenSource!.Cancel();
                try
                {
                    // TaskCanceledException arises only when cancellation beat the task's start.
                    await audioTask!;
                }
                catch (TaskCanceledException)
                {
                }
                positionTaskCancelTokenSource!.Cancel();
                try
                {
                    await positionTask!;
                }
                catch (TaskCanceledException)
                {
                }

                audioTaskCancelTokenSource.Dispose();
                positionTaskCancelTokenSource.Dispose();
                audioTaskCancelTokenSource = null;
                positionTaskCancelTokenSource = null;

                IsPlaying = false;

                // With repeat play, Position jumps back to where this run began; otherwise it
                // stays where playback stopped. Either way the change is announced so the frame
                // syncs.
                if (YMMSettings.Default.IsRepeatPlayEnabled)
                {
                    Position = StartPosition;
                }
                OnPropertyChanged(nameof(Position));
            }
            finally
            {
                audioStatusSemaphore.Release();
            }
        }

        /// <summary>
        /// IsPlaying is read outside the lock; the re-checks inside StartAudioTask and EndAudioTask
        /// make a race between two toggles harmless.
        /// </summary>
        public virtual async Task TogglePlayAsync()
        {
            if (IsPlaying)
            {
                await EndAudioTask();
            }
            else
            {
                await StartAudioTask();
            }
        }

        protected void OnExceptionThrown(TimelinePlayerExceptionThrownEventArgs.SourceThread source, Exception exception)
        {
            ExceptionThrown?.Invoke(this, new(source, exception));
        }
        /// <summary>
        /// Playback must be ended first, because SeekAsync ignores calls while playing.
        /// </summary>
        public virtual async Task StopAsync()
        {
            if (IsPlaying)
            {
                await TogglePlayAsync();
            }
            await SeekAsync(TimeSpan.Zero);
        }

        /// <summary>
        /// Ignored while playing; negative times are clamped to zero.
        /// </summary>
        public virtual async Task SeekAsync(TimeSpan time)
        {
            if (IsPlaying) return;

            if (time < TimeSpan.Zero)
            {
                time = TimeSpan.Zero;
            }
            Position = time;

            OnPropertyChanged(nameof(Position));

            if (YMMSettings.Default.IsSoundLevelMeterUpdateOnSeekEnabled)
            {
                if (YMMSettings.Default.LoudnessMeterSettings.IsEnabled || YMMSettings.Default.PeakMeterSettings.IsEnabled)
                {
                    try
                    {
                        // Each seek cancels the previous seek's meter refresh, so during rapid
                        // seeking only the latest one completes; the resulting
                        // OperationCanceledException is swallowed below.
                        var token = await InitVolumeAnalyzerCancellationTokenAsync().ConfigureAwait(false);
                        await volumeAnalyzerSemaphore.WaitAsync(token).ConfigureAwait(false);
                        try
                        {
                            await Task.Run(() =>
                            {
                                TimeSpan moreTime = TimeSpan.Zero;

                                int moreSampleCount = 0;

                                if (YMMSettings.Default.LoudnessMeterSettings.IsEnabled)
                                {
                                    // For loudness, reading starts half a second earlier and the
                                    // buffer grows by Hz floats, giving the meter history before
                                    // the target time.
                                    moreTime = -TimeSpan.FromSeconds(0.5);
                                    moreSampleCount = timeline.VideoInfo.Hz;
                                }

                                using TimelineSource source = new(new Scene(timeline, scenes, []));
                                source.Seek(time + moreTime);
                                LevelMeter.Seek(time + moreTime, timeline.VideoInfo.Hz);

                                // 必要なバッファサイズを約60FPS相当で確保
                                int bufferSize = moreSampleCount + timeline.VideoInfo.Hz * 2 * SoundLevelMeter.StockFrameCount / 60;

                                var buffer = new float[bufferSize];
                                source.Read(buffer, 0, buffer.Length);
                                LevelMeter.Process(buffer);
                                // The meter's position is set to the requested time, not the
                                // earlier read start.
                                LevelMeter.SetCurrentPosition(time, false);
                            }, token).ConfigureAwait(false);
                        }
                        finally
                        {
                            volumeAnalyzerSemaphore.Release();
                        }
                    }
                    catch (OperationCanceledException)
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Cancels any running refresh and returns a token from a new source that the next seek
        /// will cancel in turn.
        /// </summary>
        private async Task<CancellationToken> InitVolumeAnalyzerCancellationTokenAsync()
        {
            await volumeAnalyzerCancellationTokenSourceInitializeSemaphore.WaitAsync().ConfigureAwait(false);
            try
            {
                volumeAnalyzerCancellationTokenSource?.Cancel();
                volumeAnalyzerCancellationTokenSource = new();
                return volumeAnalyzerCancellationTokenSource.Token;
            }
            finally
            {
                volumeAnalyzerCancellationTokenSourceInitializeSemaphore.Release();
            }
        }

        public event PropertyChangedEventHandler? PropertyChanged;
        protected void OnPropertyChanged([CallerMemberName] string propertyName = "") => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #region IDisposable Support
        /// <summary>
        /// Without awaiting, it cancels both tasks and waits at most one second for each,
        /// swallowing only cancellation; it then disposes the shared source and any renderer left.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (IsPlaying)
                    {
                        audioTaskCancelTokenSource?.Cancel();
                        positionTaskCancelTokenSource?.Cancel();
                        try
                        {
                            audioTask?.Wait(1000);
                        }
                        catch (AggregateException e) when (e.InnerException is TaskCanceledException)
                        {
                        }
                        try
                        {
                            positionTask?.Wait(1000);
                        }
                        catch (AggregateException e) when (e.InnerException is TaskCanceledException)
                        {
                        }
                    }

                    timelineAudio?.Dispose();
                    timelineAudio = null!;
                    audioRenderer?.Dispose();
                    audioRenderer = null!;
                }

                disposedValue = true;
            }
        }

        // このコードは、破棄可能なパターンを正しく実装できるように追加されました。
        public void Dispose()
        {
            // このコードを変更しないでください。クリーンアップ コードを上の Dispose(bool disposing) に記述します。
            Dispose(true);
        }
        #endregion
    }
}
