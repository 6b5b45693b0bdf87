/*
 * Connects a project timeline to a video player for the preview pane and exposes playback state,
 * volume and preview size to bindings. SetTimelineToolInfo builds a new player and native host for
 * each timeline, subscribes to the player, timeline, video info and global settings, and registers
 * each unsubscription with a shared collector. Those change events are turned into notifications
 * for the view model's computed properties. Exceptions from the player's audio and video threads
 * are handled on the UI dispatcher, either as dialogs or as short-lived feedback values. Dispose
 * runs everything the collector gathered.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Player;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.ViewModels
{
    internal class PreviewViewModel : Bindable, IDisposable, ITimelineToolViewModel
    {
        private readonly bool isEditable;
        private System.Windows.Forms.Integration.WindowsFormsHost host;
        public System.Windows.Forms.Integration.WindowsFormsHost Host { get => host; set => Set(ref host, value); }
        public bool IsPlaying => player?.IsPlaying ?? false;
        public bool IsCrashed => player?.IsCrashed ?? false;
        /// <summary>
        /// Reads 0 while muted. The setter skips a 0 written while muted, so a binding that pushes
        /// the displayed 0 back does not erase the stored volume. Any other value, or 0 while
        /// unmuted, is saved.
        /// </summary>
        public double Volume { get => YMMSettings.Default.IsMuted ? 0 : YMMSettings.Default.Volume; set { if (value != 0 || YMMSettings.Default.IsMuted == false) YMMSettings.Default.Volume = value; } }
        /// <summary>
        /// A zero volume counts as muted even when the mute flag is off.
        /// </summary>
        public bool IsMuted => YMMSettings.Default.IsMuted || YMMSettings.Default.Volume == 0;
        public SoundLevelMeter LevelMeter => player?.LevelMeter;
        /// <summary>
        /// Math.Max keeps an empty timeline from dividing by zero. For example, frame 30 of 120
        /// gives 0.25.
        /// </summary>
        public double CurrentPositionRate => timeline is not null ? (double)timeline.CurrentFrame / Math.Max(1, timeline.Length) : 0;
        private double actualWidth;
        public double ActualWidth { get => actualWidth; set => Set(ref actualWidth, value); }
        private double actualHeight;
        public double ActualHeight { get => actualHeight; set => Set(ref actualHeight, value); }
        public double PreviewWidth => timeline is not null ? timeline.VideoInfo.Width * PreviewAreaZoom : 0;
        public double PreviewHeight => timeline is not null ? timeline.VideoInfo.Height * PreviewAreaZoom : 0;
        /// <summary>
        /// Fits the video inside the available area by taking the smaller axis ratio. For example,
        /// a 960x720 area and a 1920x1080 video give min(0.5, 0.667) = 0.5, so the preview is
        /// 960x540.
        /// </summary>
        public double PreviewAreaZoom => timeline is not null ? Math.Min(ActualWidth / timeline.VideoInfo.Width, ActualHeight / timeline.VideoInfo.Height) : 0;
        private FeedbackViewModel audioThreadException;
        public FeedbackViewModel AudioThreadException { get => audioThreadException; set => Set(ref audioThreadException, value); }
        private FeedbackViewModel videoThreadException;
        public FeedbackViewModel VideoThreadException { get => videoThreadException; set => Set(ref videoThreadException, value); }
        private TimelineVideoPlayer player;
        private YukkuriMovieMaker.Project.Timeline timeline;
        public TimeSpan StartPosition => player?.StartPosition ?? TimeSpan.Zero;
        public ICommand ToggleMuteCommand { get; }
        public ICommand UnmuteCommand { get; }
        public MessageBoxViewModel MessageBoxViewModel { get; } = new();
        public PreviewViewModel() : this(true)
        {
        }

        /// <summary>
        /// Holds the event unsubscriptions and the player, keyed by the object they belong to, so
        /// they can be released again when the timeline changes or on Dispose.
        /// </summary>
        readonly DisposeCollector disposer = new();
        public PreviewViewModel(bool isEditable = true)
        {
            // The view model listens to its own notifications so that size changes cascade into
            // the zoom, and the zoom into the preview size.
            PropertyChanged += This_PropertyChanged;
            disposer.CollectAction(this, () =>
            {
                PropertyChanged -= This_PropertyChanged;
            });

            this.isEditable = isEditable;
            ToggleMuteCommand = new ActionCommand(
                _ => true,
                _ => YMMSettings.Default.IsMuted = !YMMSettings.Default.IsMuted);
            UnmuteCommand = new ActionCommand(
                _ => true,
                _ => YMMSettings.Default.IsMuted = false);
        }

        public void SetTimelineToolInfo(TimelineToolInfo info)
        {
            // Cleanup registered for the previous timeline, its video info, the settings and the
            // player is released before new handlers are attached. YMMSettings.Default is the same
            // object on every call, so its handler is attached again below rather than left
            // duplicated.
            disposer.RemoveAndDisposeAction(timeline?.VideoInfo);
            disposer.RemoveAndDisposeAction(timeline);
            disposer.RemoveAndDisposeAction(YMMSettings.Default);
            disposer.RemoveAndDisposeAction(player);
            disposer.RemoveAndDispose(ref player);

            timeline = info.Timeline;

            Host = new System.Windows.Forms.Integration.WindowsFormsHost();

            // The new player renders into the freshly created host. Assigning Host first notifies
            // the view so it can place that host.
            player = new(Host, timeline, info.Scenes, info.UndoRedoManager, isEditable);
            disposer.Collect(player);
            player.ExceptionThrown += Player_ExceptionThrown;
            player.PropertyChanged += Player_PropertyChanged;
            disposer.CollectAction(player, () =>
            {
                player.ExceptionThrown -= Player_ExceptionThrown;
                player.PropertyChanged -= Player_PropertyChanged;
            });
            // The video task starts before the settings and timeline handlers are attached. The
            // playback rate is pushed once at the end of this method instead.
            player.BeginVideoTask();
            YMMSettings.Default.PropertyChanged += YMMSettings_PropertyChanged;
            disposer.CollectAction(YMMSettings.Default, () =>
            {
                YMMSettings.Default.PropertyChanged -= YMMSettings_PropertyChanged;
            });

            timeline.PropertyChanged += Timeline_PropertyChanged;
            disposer.CollectAction(timeline, () =>
            {
                timeline.PropertyChanged -= Timeline_PropertyChanged;
            });

            timeline.VideoInfo.PropertyChanged += VideoInfo_PropertyChanged;
            disposer.CollectAction(timeline.VideoInfo, () =>
            {
                timeline.VideoInfo.PropertyChanged -= VideoInfo_PropertyChanged;
            });

            // These computed properties read from the new timeline and player, so bindings must be
            // told to re-read them.
            OnPropertyChanged(nameof(LevelMeter));
            OnPropertyChanged(nameof(StartPosition));
            OnPropertyChanged(nameof(PreviewAreaZoom));
            OnPropertyChanged(nameof(PreviewWidth));
            OnPropertyChanged(nameof(PreviewHeight));
            UpdatePlayerPlaybackRate();
        }

        /// <summary>
        /// ActualWidth or ActualHeight raises PreviewAreaZoom, which re-enters this handler and
        /// raises PreviewWidth and PreviewHeight.
        /// </summary>
        private void This_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(ActualWidth) or nameof(ActualHeight))
            {
                OnPropertyChanged(nameof(PreviewAreaZoom));
            }
            else if (e.PropertyName is nameof(PreviewAreaZoom))
            {
                OnPropertyChanged(nameof(PreviewWidth));
                OnPropertyChanged(nameof(PreviewHeight));
            }
        }

        private void VideoInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The zoom depends on the video dimensions, so a change in resolution refreshes all
            // three size values directly.
            if (e.PropertyName is nameof(timeline.VideoInfo.Width) or nameof(timeline.VideoInfo.Height))
            {
                OnPropertyChanged(nameof(PreviewAreaZoom));
                OnPropertyChanged(nameof(PreviewWidth));
                OnPropertyChanged(nameof(PreviewHeight));
            }
        }

        private void Timeline_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(timeline.CurrentFrame))
            {
                OnPropertyChanged(nameof(CurrentPositionRate));
            }
            else if (e.PropertyName is nameof(timeline.Length))
            {
                OnPropertyChanged(nameof(CurrentPositionRate));
            }
        }

        private void Player_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(TimelineVideoPlayer.IsPlaying))
            {
                OnPropertyChanged(nameof(IsPlaying));
            }
            else if (e.PropertyName is nameof(TimelineVideoPlayer.IsCrashed))
            {
                OnPropertyChanged(nameof(IsCrashed));
            }
            else if (e.PropertyName is nameof(TimelineVideoPlayer.StartPosition))
            {
                OnPropertyChanged(nameof(StartPosition));
            }
        }

        private void YMMSettings_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Volume and IsMuted each read both settings, so a change to either one refreshes
            // both.
            if (e.PropertyName is nameof(YMMSettings.Volume))
            {
                OnPropertyChanged(nameof(Volume));
                OnPropertyChanged(nameof(IsMuted));
            }
            else if (e.PropertyName is nameof(YMMSettings.IsMuted))
            {
                OnPropertyChanged(nameof(Volume));
                OnPropertyChanged(nameof(IsMuted));
            }
            else if (e.PropertyName is nameof(YMMSettings.PlaybackRate))
            {
                UpdatePlayerPlaybackRate();
            }
        }

        private void UpdatePlayerPlaybackRate()
        {
            if (player != null)
            {
                // Maps the settings value linearly. For example, a setting of 3 gives (3 + 1) * 25
                // = 100.
                player.PlaybackRate = (YMMSettings.Default.PlaybackRate + 1) * 25;
            }
        }

        private void Player_ExceptionThrown(object? sender, TimelinePlayerExceptionThrownEventArgs e)
        {
            // Invoke runs the handler on the UI thread and makes the raising thread wait until it
            // returns.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // This single HResult on the video thread ends the application. It logs the error,
                // chooses a message by whether the OS major version is 10 or higher, shows it, and
                // then calls Shutdown.
                if (e.Source == TimelinePlayerExceptionThrownEventArgs.SourceThread.Video && e.Exception is SharpGen.Runtime.SharpGenException ex && ex.HResult == -2147467262)
                {
                    Log.Default.Write(string.Format(Texts.PreviewExceptionMessage, e.Source), e.Exception);

                    var message = System.Environment.OSVersion.Version.Major >= 10
                    ? string.Format(Texts.PreviewNeedUpdateMessage, e.Exception.Message)
                    : string.Format(Texts.PreviewNotSupportedOSMessage, e.Exception.Message);

                    MessageBoxViewModel.Show(message, Texts.ErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.Cancel, MessageBoxOptions.None);

                    Application.Current?.Shutdown();
                    return;
                }

                // The HResults listed here, when raised on the audio thread, are reported through
                // a dialog that shows the code in hexadecimal. They never reach
                // AudioThreadException.
                bool noAudioDevice = e.Source == TimelinePlayerExceptionThrownEventArgs.SourceThread.Audio && e.Exception.HResult is
                     unchecked((int)0x80070490) // Element not found.
                    or unchecked((int)0x88890008)
                    or unchecked((int)0x8889000A)
                    or unchecked((int)0x80070005) // アクセスが拒否されました。
                    or unchecked((int)0x88890004)
                    or unchecked((int)0x8889000F)
                    or unchecked((int)0x88890010)
                    or unchecked((int)0x80010106)
                    ;

                if (noAudioDevice)
                {
                    Log.Default.Write(string.Format(Texts.PreviewExceptionMessage, e.Source), e.Exception);

                    MessageBoxViewModel.Show(string.Format(Texts.AudioPlayFailedMessage, $"0x{e.Exception.HResult:X}"), Texts.ErrorDialogTitle, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.Cancel, MessageBoxOptions.None);
                    return;
                }

                if (e.Source == TimelinePlayerExceptionThrownEventArgs.SourceThread.Audio)
                {
                    // Setting the value and then clearing it raises two notifications. Each
                    // exception therefore arrives at listeners as a new value, and the property
                    // does not keep holding it.
                    AudioThreadException = new FeedbackViewModel(e.Exception, Texts.PreviewAudioExceptionMessage);
                    AudioThreadException = null;
                }
                else if (e.Source == TimelinePlayerExceptionThrownEventArgs.SourceThread.Video)
                {
                    VideoThreadException = new FeedbackViewModel(e.Exception, Texts.PreviewVideoExceptionMessage);
                    VideoThreadException = null;
                }
            });
        }

        public async Task TogglePlayAsync() => await player.TogglePlayAsync();
        public async Task StopAsync() => await player.StopAsync();
        public async Task SeekAsync(TimeSpan time) => await player.SeekAsync(time);
        /// <summary>
        /// Counts seeks still in progress, so that only the last one to finish decides whether
        /// playback resumes.
        /// </summary>
        int seekingThreads = 0;
        bool isPlayOnSeekRequested;
        /// <summary>
        /// Pauses playback if it is running, seeks, and then waits 100 ms so that rapid seeks
        /// overlap. For example, two seeks during playback: the first pauses, and the second sees
        /// playback already stopped. When the first finishes under PreservePlaybackState, it sets
        /// the flag but is not the last. The second then finishes as the last one and resumes
        /// playback.
        /// </summary>
        public async Task SeekAsync(int frame)
        {
            Interlocked.Increment(ref seekingThreads);
            var isPlaying = player.IsPlaying;
            if (isPlaying)
                await player.TogglePlayAsync();
            await player.SeekAsync(timeline.VideoInfo.GetTimeFrom(frame));
            await Task.Delay(100);
            var last = Interlocked.Decrement(ref seekingThreads) == 0;
            if (isPlaying && YMMSettings.Default.GetSeekBehavior() == SeekBehavior.PreservePlaybackState)
                isPlayOnSeekRequested = true;
            if (isPlayOnSeekRequested && last)
            {
                await player.TogglePlayAsync();
                isPlayOnSeekRequested = false;
            }
        }
        public async Task SeekToStartAsync() => await SeekAsync(0);
        public async Task SeekToEndAsync() => await SeekAsync(timeline.Length);
        /// <summary>
        /// Steps one frame each way from the current frame. The previous-frame step stops at frame
        /// 0.
        /// </summary>
        public async Task SeekToNextFrameAsync() => await SeekAsync(Math.Max(timeline.CurrentFrame + 1, 0));
        public async Task SeekToPrevFrameAsync() => await SeekAsync(Math.Max(timeline.CurrentFrame - 1, 0));

        public void SaveImage(string file, bool alpha)
        {
            player.SaveImage(file, alpha);
        }

        public System.Drawing.Bitmap GetBitmap(bool alpha)
        {
            return player.GetBitmap(alpha);
        }

        public void SaveImageToClipboard()
        {
            player.SaveImageToClipboard();
        }

        /// <summary>
        /// Ends the player's video task. RestartPlayerThreadAsync starts it again on the same
        /// player.
        /// </summary>
        public async Task StopPlayerThreadAsync()
        {
            await player.EndVideoTaskAsync();
        }

        public async Task RestartPlayerThreadAsync()
        {
            await player.BeginVideoTaskAsync();
        }

        /// <summary>
        /// Releases every subscription and the player that the collector gathered.
        /// </summary>
        public void Dispose()
        {
            disposer.Dispose();
        }
    }
}
