/*
 * Lets the user track a rectangle across the frames of a timeline item with an OpenCV tracker.
 * Each frame is rendered from one shared timeline video source into a memory stream. That stream
 * becomes a GDI+ bitmap, which is converted into a three-channel Mat for the tracker and into a
 * frozen WPF image for display. TrackingRects holds one rectangle per frame, in coordinates whose
 * origin is the centre of the video; the tracker works in top-left pixel coordinates, so each read
 * adds half the video size and each write subtracts it. Analysis and preview refresh share one
 * single-slot semaphore, so only one of them renders from the source at a time. While IsAnalyzing
 * is set, changing the frame index or target starts no refresh.
 */
using System.Collections.Immutable;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using OpenCvSharp;
using Rect = OpenCvSharp.Rect;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.ViewModels;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Bound to a window. The path passed to the constructor has its Target and AlgorithmIndex read
    /// and written directly, while its Rects are only copied.
    /// </summary>
    [SuppressMessage("Performance", "CA1812:Avoid uninstantiated internal classes", Justification = "<ぁ~Windowのバインディングに使用>")]
    class MotionTrackingAnalyzerViewModel : Bindable, IDisposable
    {
        /// <summary>
        /// Collects the timeline source created in the constructor.
        /// </summary>
        private readonly DisposeCollector disposer = new();

        /// <summary>
        /// Stored on the path itself. A changed value re-renders the preview unless an analysis run
        /// owns the display; that call is not awaited.
        /// </summary>
        public MotionTrackingTarget Target
        {
            get => path.Target;
            set
            {
                if (Set(() => path.Target, value))
                {
                    if (!IsAnalyzing)
                    {
                        UpdateCurrentFrameBitmapAsync();
                    }
                }
            }
        }

        /// <summary>
        /// Holds one entry per frame of the item, indexed by frame number. The list is immutable,
        /// but analysis mutates its MotionTrackingRect entries in place, and that raises no change
        /// notification for this property.
        /// </summary>
        public ImmutableList<MotionTrackingRect> TrackingRects
        {
            get => trackingRects;
            set => Set(ref trackingRects, value);
        }

        /// <summary>
        /// Index into MotionTrackerAlgorithmBase.Algorithms. An index outside that sequence makes
        /// analysis fall back to the CSRT algorithm.
        /// </summary>
        public int SelectedAlgorithmIndex { get => path.AlgorithmIndex; set => Set(() => path.AlgorithmIndex, value); }

        /// <summary>
        /// Zero-based frame within the item. Outside analysis, a change re-renders the preview.
        /// During analysis the loop sets this itself after each frame, and the IsAnalyzing check
        /// stops that from starting a second render.
        /// </summary>
        public int CurrentFrameIndex
        {
            get => currentFrameIndex;
            set
            {
                if (Set(ref currentFrameIndex, value))
                {
                    if (!IsAnalyzing)
                    {
                        UpdateCurrentFrameBitmapAsync();
                    }
                }
            }
        }

        public ProgressMessage ProgressMessage { get; } = new();

        public MessageBoxViewModel MessageBoxViewModel { get; } = new();

        public WindowCloseControlViewModel WindowCloseControlViewModel { get; } = new();

        /// <summary>
        /// The last valid frame index, not a count: an item of 100 frames gives 99, which
        /// MoveNextFrameCommand uses as its upper clamp.
        /// </summary>
        public int TotalFrames => info.ItemDuration.Frame - 1;

        public BitmapSource CurrentFrame
        {
            get => currentFrame;
            set => Set(ref currentFrame, value);
        }

        /// <summary>
        /// Overlay for the rectangle of the frame on show. Every code path that replaces it
        /// disposes the previous instance first.
        /// </summary>
        public MotionTrackingRectViewModel CurrentFrameArea
        {
            get => currentFrameArea;
            set => Set(ref currentFrameArea, value);
        }

        public bool IsAnalyzing
        {
            get => isAnalyzing;
            // Also raises change notification for CanClose, which is derived from this flag.
            set => Set(ref isAnalyzing, value, nameof(IsAnalyzing), nameof(CanClose));
        }

        public bool CanClose => IsAnalyzing is false;

        /// <summary>
        /// Set only by the two single-step commands, alongside IsAnalyzing.
        /// </summary>
        public bool IsAnalyzingSingleFrame
        {
            get => isAnalyzingSingleFrame;
            set => Set(ref isAnalyzingSingleFrame, value);
        }

        public int CanvasWidth
        {
            get => canvasWidth;
            set => Set(ref canvasWidth, value);
        }

        public int CanvasHeight
        {
            get => canvasHeight;
            set => Set(ref canvasHeight, value);
        }

        /// <summary>
        /// On-screen size of the preview. It is pushed into the current overlay when it changes and
        /// passed to each new overlay.
        /// </summary>
        public double ActualWidth
        {
            get => actualWidth;
            set
            {
                if (Set(ref actualWidth, value))
                {
                    if (CurrentFrameArea != null)
                    {
                        CurrentFrameArea.ActualWidth = value;
                    }
                }
            }
        }

        public double ActualHeight
        {
            get => actualHeight;
            set
            {
                if (Set(ref actualHeight, value))
                {
                    if (CurrentFrameArea != null)
                    {
                        CurrentFrameArea.ActualHeight = value;
                    }
                }
            }
        }

        /// <summary>
        /// Track from the current frame to the last frame, or back to frame 0, seeded by the
        /// current frame's rectangle.
        /// </summary>
        public ICommand StartAnalyzeFromCurrentFrameCommand { get; }
        public ICommand StartAnalyzeFromCurrentFrameBackwardCommand { get; }

        /// <summary>
        /// Track one step only, to the neighbouring frame, seeded by the current frame's rectangle.
        /// </summary>
        public ICommand AnalyzeNextFrameCommand { get; }
        public ICommand AnalyzePrevFrameCommand { get; }

        /// <summary>
        /// Cancels only a running analysis; preview refreshes have their own token.
        /// </summary>
        public ICommand CancelAnalyzeCommand { get; }
        public ICommand CloseWindowCommand { get; }
        public ICommand MoveNextFrameCommand { get; }
        public ICommand MovePrevFrameCommand { get; }

        /// <summary>
        /// Replaced at the start of each analysis command. CancelAnalyzeCommand and Dispose cancel
        /// whichever source is current.
        /// </summary>
        private CancellationTokenSource? analyzerCancellationTokenSource;
        /// <summary>
        /// Belongs to the latest preview refresh. A newer refresh cancels it, so an older refresh
        /// still waiting for updateSemaphore gives up.
        /// </summary>
        private CancellationTokenSource? updateCancellationTokenSource;
        /// <summary>
        /// Smallest width and height handed to the tracker, so a rectangle of 0 or 1 pixel is
        /// widened to 2.
        /// </summary>
        private const int minRectSize = 2;
        /// <summary>
        /// Pixels of the seed rectangle that must remain inside the frame on each axis when its
        /// position is clamped.
        /// </summary>
        private const int requiredRoiPadding = 16;

        private readonly IEditorInfo info;
        private readonly ITimelineSourceAndDevices source;
        /// <summary>
        /// Shared by analysis and preview refresh, because both move the shared source to a time
        /// and then render it. Interleaving those two steps would render the wrong frame.
        /// </summary>
        private readonly SemaphoreSlim updateSemaphore = new(1, 1);
        /// <summary>
        /// Makes cancelling, disposing and replacing updateCancellationTokenSource one step, so
        /// concurrent refreshes cannot work on the same source at once.
        /// </summary>
        private readonly SemaphoreSlim updateCancellationTokenCreationSemaphore = new(1, 1);
        private readonly MotionTrackingPreprocessedPath path;
        private ImmutableList<MotionTrackingRect> trackingRects;
        private int currentFrameIndex;
        private BitmapSource? currentFrame;
        private MotionTrackingRectViewModel? currentFrameArea;
        private bool isAnalyzing;
        private bool isAnalyzingSingleFrame;
        private int canvasWidth;
        private int canvasHeight;
        private double actualWidth = 1;
        private double actualHeight = 1;
        private bool disposedValue;

        public MotionTrackingAnalyzerViewModel(IEditorInfo info, MotionTrackingPreprocessedPath path)
        {
            WindowCloseControlViewModel.Closing += WindowCloseControlViewModel_Closing;

            this.info = info;
            this.path = path;

            // A source owned by this view model; Dispose releases it.
            source = info.CreateTimelineVideoSource();
            disposer.Collect(source);

            // The canvas matches the video resolution, which is also the space the tracker
            // coordinates use.
            CanvasWidth = info.VideoInfo.Width;
            CanvasHeight = info.VideoInfo.Height;
            // Clones the saved rectangles, so edits here leave path.Rects untouched, then pads
            // with empty rectangles and cuts to exactly the item's frame count. With 3 saved
            // rectangles and a 5-frame item this gives 3 clones plus 2 empty ones; with 8 saved it
            // keeps the first 5.
            TrackingRects = ImmutableList.CreateRange(path.Rects.Select(x => x.Clone()).Concat(Enumerable.Range(0, info.ItemDuration.Frame).Select(_ => new MotionTrackingRect())).Take(info.ItemDuration.Frame));

            // A zero-size rectangle on the start frame cannot seed a tracker, so the user is told
            // and nothing runs.
            StartAnalyzeFromCurrentFrameCommand = new ActionCommand(_ => true, async _ =>
            {
                if (TrackingRects[CurrentFrameIndex].Width <= 0 || TrackingRects[CurrentFrameIndex].Height <= 0)
                {
                    MessageBoxViewModel.Show(Texts.MotionTrackingAreaNotInitializedMessage, Texts.ErrorDialogTitle, image: MessageBoxImage.Error);
                    return;
                }
                // Ignores a second start while a run is in progress.
                if (IsAnalyzing)
                {
                    return;
                }
                // Set before the semaphore wait, so frame changes during the wait or the run queue
                // no refresh, and the window refuses to close.
                IsAnalyzing = true;
                // Waits for any refresh already rendering to finish before using the shared
                // source.
                await updateSemaphore.WaitAsync();
                try
                {
                    analyzerCancellationTokenSource = new();
                    await AnalyzeAsync(CurrentFrameIndex, false, analyzerCancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    // Cancellation, whether before or during the run, ends quietly; frames already
                    // processed keep their new rectangles.
                    return;
                }
                finally
                {
                    // Runs on every exit, including cancellation and other exceptions, so the
                    // semaphore and the flag are both given back.
                    updateSemaphore.Release();
                    IsAnalyzing = false;
                }
            });
            // Same as the forward command, except that AnalyzeAsync walks from the current frame
            // towards frame 0.
            StartAnalyzeFromCurrentFrameBackwardCommand = new ActionCommand(_ => true, async _ =>
            {
                if (TrackingRects[CurrentFrameIndex].Width <= 0 || TrackingRects[CurrentFrameIndex].Height <= 0)
                {
                    MessageBoxViewModel.Show(Texts.MotionTrackingAreaNotInitializedMessage, Texts.ErrorDialogTitle, image: MessageBoxImage.Error);
                    return;
                }
                if (IsAnalyzing)
                {
                    return;
                }
                IsAnalyzing = true;
                await updateSemaphore.WaitAsync();
                try
                {
                    analyzerCancellationTokenSource = new();
                    await AnalyzeAsync(CurrentFrameIndex, true, analyzerCancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                finally
                {
                    updateSemaphore.Release();
                    IsAnalyzing = false;
                }
            });
            
            // Single-step variant. It also sets IsAnalyzingSingleFrame and calls
            // AnalyzeFrameAsync, which processes at most one neighbouring frame.
            AnalyzeNextFrameCommand = new ActionCommand(_ => true, async _ =>
            {
                if (TrackingRects[CurrentFrameIndex].Width <= 0 || TrackingRects[CurrentFrameIndex].Height <= 0)
                {
                    MessageBoxViewModel.Show(Texts.MotionTrackingAreaNotInitializedMessage, Texts.ErrorDialogTitle, image: MessageBoxImage.Error);
                    return;
                }

                if (IsAnalyzing)
                {
                    return;
                }
                IsAnalyzingSingleFrame = true;
                IsAnalyzing = true;
                await updateSemaphore.WaitAsync();
                try
                {
                    analyzerCancellationTokenSource = new();
                    await AnalyzeFrameAsync(CurrentFrameIndex, false, analyzerCancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                finally
                {
                    updateSemaphore.Release();
                    IsAnalyzingSingleFrame = false;
                    IsAnalyzing = false;
                }
            });
            // Steps one frame backward. At frame 0 the tracker is initialised but no frame is
            // processed.
            AnalyzePrevFrameCommand = new ActionCommand(_ => true, async _ =>
            {
                if (TrackingRects[CurrentFrameIndex].Width <= 0 || TrackingRects[CurrentFrameIndex].Height <= 0)
                {
                    MessageBoxViewModel.Show(Texts.MotionTrackingAreaNotInitializedMessage, Texts.ErrorDialogTitle, image: MessageBoxImage.Error);
                    return;
                }

                if (IsAnalyzing)
                {
                    return;
                }
                IsAnalyzingSingleFrame = true;
                IsAnalyzing = true;
                await updateSemaphore.WaitAsync();
                try
                {
                    analyzerCancellationTokenSource = new();
                    await AnalyzeFrameAsync(CurrentFrameIndex, true, analyzerCancellationTokenSource.Token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                finally
                {
                    updateSemaphore.Release();
                    IsAnalyzingSingleFrame = false;
                    IsAnalyzing = false;
                }
            });
            CancelAnalyzeCommand = new ActionCommand(_ => true, _ =>
            {
                analyzerCancellationTokenSource?.Cancel();
            });
            CloseWindowCommand = new ActionCommand(_ => true, _ =>
            {
                // Goes through the Closing handler below, which vetoes closing while IsAnalyzing
                // is true.
                WindowCloseControlViewModel.TryClose();
            });
            MoveNextFrameCommand = new ActionCommand(_ => true, _ =>
            {
                // Clamped to TotalFrames, so the index stays within TrackingRects.
                CurrentFrameIndex = Math.Min(CurrentFrameIndex + 1, TotalFrames);
            });
            MovePrevFrameCommand = new ActionCommand(_ => true, _ =>
            {
                // Clamped at 0.
                CurrentFrameIndex = Math.Max(CurrentFrameIndex - 1, 0);
            });

            // Renders the frame 0 preview and overlay. The call is not awaited, so the constructor
            // returns before it finishes.
            UpdateCurrentFrameBitmapAsync();
        }

        private void WindowCloseControlViewModel_Closing(object? sender, System.ComponentModel.CancelEventArgs e)
        {
            // Keeps the window open while a run is in progress; cancelling the run first lets it
            // close.
            e.Cancel = IsAnalyzing;
        }

        /// <summary>
        /// Renders one frame on a worker thread. The returned bitmap is read from the returned
        /// stream, and GDI+ needs that stream kept open for the bitmap's lifetime, so callers
        /// dispose both together after use.
        /// </summary>
        private async Task<(System.Drawing.Bitmap Bitmap, MemoryStream Memory)> CreateBitmapAsync(ITimelineSourceAndDevices source, int frameIndex, CancellationToken token)
        {
            return await Task.Run(() =>
            {
                // The source time is the difference between TimelinePosition and ItemPosition plus
                // the time of the frame within the item.
                var time = info.TimelinePosition.Time - info.ItemPosition.Time + info.VideoInfo.GetTimeFrom(frameIndex);
                source.Update(time, Player.Video.TimelineSourceUsage.Preview);
                // Checked after the possibly slow update and before rendering, so a cancelled run
                // skips the render.
                token.ThrowIfCancellationRequested();
                var mem = source.RenderBitmapMemoryStream();
                return (new System.Drawing.Bitmap(mem), mem);
            }, token);
        }

        /// <summary>
        /// Builds a WPF image from the same stream the GDI+ bitmap was read from.
        /// </summary>
        private static BitmapImage CreateBitmapSource(MemoryStream stream)
        {
            // Rewinds so decoding starts at the beginning, wherever earlier reads left the
            // position.
            stream.Seek(0, SeekOrigin.Begin);

            BitmapImage bitmapImage = new();
            bitmapImage.BeginInit();
            bitmapImage.StreamSource = stream;
            // OnLoad decodes everything during EndInit, so the stream may be disposed straight
            // afterwards, which each caller does.
            bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
            bitmapImage.EndInit();
            // Freezing lets an image created on a worker thread be used by bindings on the UI
            // thread.
            bitmapImage.Freeze();
            return bitmapImage;
        }

        /// <summary>
        /// Runs a whole tracking pass on a worker thread. It initialises a tracker from the
        /// rectangle on startFrame, then updates it frame by frame to the end of the item, or down
        /// to frame 0 when isBackward. Each result is written into trackingRects and the frame is
        /// shown as it goes. Cancellation reaches the caller as OperationCanceledException.
        /// </summary>
        private async Task AnalyzeAsync(int startFrame, bool isBackward, CancellationToken cancellationToken)
        {

            await Task.Run(async () =>
            {
                var frameCount = info.ItemDuration.Frame;

                cancellationToken.ThrowIfCancellationRequested();

                // Picks the entry at SelectedAlgorithmIndex. A negative or too-large index yields
                // null, which falls back to a new CSRT algorithm.
                var algorithm = MotionTrackerAlgorithmBase.Algorithms.Where((x, i) => i == SelectedAlgorithmIndex).FirstOrDefault() ?? new MotionTrackerCSRTAlgorithm();

                try
                {
                    // Fetches what the algorithm needs and reports through ProgressMessage. When a
                    // manual install is needed it throws the exception handled below.
                    await algorithm.DownloadAsync(ProgressMessage, cancellationToken);


                    using Tracker tracker = algorithm.CreateTracker();
                    {
                        var (bitmap, stream) = await CreateBitmapAsync(source, startFrame, cancellationToken);

                        try
                        {
                            using LockedBitmapMat mat = new(bitmap);

                            // The seed rectangle, in centre-origin coordinates.
                            var rect = TrackingRects[startFrame];

                            var width = Math.Max(minRectSize, rect.Width);
                            var height = Math.Max(minRectSize, rect.Height);

                            // Marks the seed frame as tracked.
                            rect.IsTracking = true;

                            // Converts to top-left pixel coordinates by adding half the video
                            // size, then clamps so at least requiredRoiPadding pixels of the
                            // rectangle lie inside the frame. With a 1920-wide video and width
                            // 100, Left -1000 gives -40, which is inside [-84, 1904] and stays.
                            // Left -1100 gives -140, which is clamped to -84 and leaves 16 pixels
                            // inside.
                            var searchRect = new Rect((int)Math.Clamp(rect.Left + info.VideoInfo.Width / 2, -width + requiredRoiPadding, info.VideoInfo.Width - requiredRoiPadding),
                                 (int)Math.Clamp(rect.Top + info.VideoInfo.Height / 2, -height + requiredRoiPadding, info.VideoInfo.Height - requiredRoiPadding),
                                 (int)width, (int)height);

                            // Init runs only on the start frame and later frames go through
                            // Update, so the tracker carries state between frames and one tracker
                            // serves the whole pass.
                            tracker.Init(mat.Mat, searchRect);
                        }
                        finally
                        {
                            // The bitmap and stream were needed only to seed the tracker.
                            stream?.Dispose();
                            bitmap?.Dispose();
                        }
                    }

                    // Starts at the neighbour of startFrame, so the seed frame itself is never
                    // overwritten.
                    var i = isBackward ? startFrame - 1 : startFrame + 1;
                    // Forward stops after frame frameCount - 1; backward stops after frame 0.
                    while (isBackward ? 0 <= i : i < frameCount)
                    {
                        // The fraction uses the frame index, so a backward run reports a falling
                        // fraction. The message is one-based, so index 9 of 100 shows as 10.
                        ProgressMessage.Report(i / (double)frameCount, string.Format(Texts.AnalyzingMessage, i + 1, frameCount));

                        cancellationToken.ThrowIfCancellationRequested();

                        var (bitmap, stream) = await CreateBitmapAsync(source, i, cancellationToken);
                        try
                        {
                            using LockedBitmapMat mat = new(bitmap);
                            Rect resultRect = new();

                            // Update returns false when the target is lost.
                            if (tracker.Update(mat.Mat, ref resultRect))
                            {
                                // Back to centre-origin coordinates: subtracts the half size that
                                // was added at initialisation.
                                int left = resultRect.Left - info.VideoInfo.Width / 2;
                                int top = resultRect.Top - info.VideoInfo.Height / 2;
                                int right = resultRect.Right - info.VideoInfo.Width / 2;
                                int bottom = resultRect.Bottom - info.VideoInfo.Height / 2;

                                trackingRects[i].Left = left;
                                trackingRects[i].Top = top;
                                trackingRects[i].Right = right;
                                trackingRects[i].Bottom = bottom;
                                trackingRects[i].IsTracking = true;
                            }
                            else if (isBackward)
                            {
                                // Lost while going backward: copies the rectangle of the frame
                                // just processed (i + 1), so the box stays where it was, and marks
                                // this frame untracked. Math.Min keeps the index in range.
                                var rect = trackingRects[Math.Min(TrackingRects.Count - 1, i + 1)];
                                trackingRects[i].Left = rect.Left;
                                trackingRects[i].Top = rect.Top;
                                trackingRects[i].Right = rect.Right;
                                trackingRects[i].Bottom = rect.Bottom;
                                trackingRects[i].IsTracking = false;
                            }
                            else
                            {
                                // Lost while going forward: copies the previous frame's rectangle;
                                // Math.Max keeps the index at or above 0.
                                var rect = trackingRects[Math.Max(0, i - 1)];
                                trackingRects[i].Left = rect.Left;
                                trackingRects[i].Top = rect.Top;
                                trackingRects[i].Right = rect.Right;
                                trackingRects[i].Bottom = rect.Bottom;
                                trackingRects[i].IsTracking = false;
                            }
                            // Updates the display from the worker thread. The IsAnalyzing check
                            // stops this index change from starting a refresh, and the frozen
                            // image can cross threads.
                            CurrentFrameIndex = i;
                            CurrentFrame = CreateBitmapSource(stream);
                            // Disposes the old overlay before building one around the updated
                            // rectangle.
                            CurrentFrameArea?.Dispose();
                            CurrentFrameArea = new MotionTrackingRectViewModel(trackingRects[i], CanvasWidth, CanvasHeight, ActualWidth, ActualHeight);
                        }
                        finally
                        {
                            stream?.Dispose();
                            bitmap?.Dispose();
                        }
                        i += isBackward ? -1 : 1;
                    }
                }
                catch (MotionTrackerManualInstallRequiredException ex)
                {
                    // Formats each missing file as a URL and Path pair, with a --- line between
                    // pairs. DefaultIfEmpty gives Aggregate one empty element when there are no
                    // files, because Aggregate without a seed throws on an empty sequence.
                    var fileListString = ex.FilePathAndDownloadUrls.Select(x => $"URL : {x.Value}\r\nPath: {x.Key}").DefaultIfEmpty(string.Empty).Aggregate((a, b) => $"{a}\r\n---\r\n{b}");
                    // The inner error message and the file list fill the localised template; CRLF
                    // line breaks become LF.
                    var msg = string.Format(Texts.MotionTrackingResourceFileDownloadFailedMessage, ex.InnerException?.Message, fileListString).Replace("\r\n", "\n");
                    MessageBoxViewModel.Show(msg);
                }
                finally
                {
                    // Clears the progress display on every exit, including cancellation and other
                    // exceptions.
                    ProgressMessage.Report(0, string.Empty);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Same initialisation as AnalyzeAsync, but the loop bounds allow at most one frame:
        /// startFrame + 1 going forward, startFrame - 1 going back.
        /// </summary>
        private async Task AnalyzeFrameAsync(int startFrame, bool isBackward, CancellationToken cancellationToken)
        {
            await Task.Run(async () =>
            {
                var frameCount = info.ItemDuration.Frame;

                cancellationToken.ThrowIfCancellationRequested();

                var algorithm = MotionTrackerAlgorithmBase.Algorithms.Where((x, i) => i == SelectedAlgorithmIndex).FirstOrDefault() ?? new MotionTrackerCSRTAlgorithm();

                try
                {
                    await algorithm.DownloadAsync(ProgressMessage, cancellationToken);


                    using Tracker tracker = algorithm.CreateTracker();
                    {
                        var (bitmap, stream) = await CreateBitmapAsync(source, startFrame, cancellationToken);

                        try
                        {
                            using LockedBitmapMat mat = new(bitmap);

                            var rect = TrackingRects[startFrame];

                            var width = Math.Max(minRectSize, rect.Width);
                            var height = Math.Max(minRectSize, rect.Height);

                            rect.IsTracking = true;

                            var searchRect = new Rect((int)Math.Clamp(rect.Left + info.VideoInfo.Width / 2, -width + requiredRoiPadding, info.VideoInfo.Width - requiredRoiPadding),
                                 (int)Math.Clamp(rect.Top + info.VideoInfo.Height / 2, -height + requiredRoiPadding, info.VideoInfo.Height - requiredRoiPadding),
                                 (int)width, (int)height);

                            tracker.Init(mat.Mat, searchRect);
                        }
                        finally
                        {
                            stream?.Dispose();
                            bitmap?.Dispose();
                        }
                    }

                    var i = isBackward ? startFrame - 1 : startFrame + 1;
                    // Forward from startFrame 5 in a 100-frame item: i = 6 and the bound is min(7,
                    // 100), so only frame 6 runs; from the last frame, 99, i = 100 fails the
                    // bound. Backward from 5: i = 4 and the bound is max(0, 4) = 4, so only frame
                    // 4 runs. From frame 0, i = -1 is below max(0, -1) = 0 and nothing runs.
                    while (isBackward ? Math.Max(0, startFrame - 1) <= i : i < Math.Min(startFrame + 2, frameCount))
                    {
                        ProgressMessage.Report(i / (double)frameCount, string.Format(Texts.AnalyzingMessage, i + 1, frameCount));

                        cancellationToken.ThrowIfCancellationRequested();

                        var (bitmap, stream) = await CreateBitmapAsync(source, i, cancellationToken);
                        try
                        {
                            using LockedBitmapMat mat = new(bitmap);
                            Rect resultRect = new();

                            if (tracker.Update(mat.Mat, ref resultRect))
                            {
                                int left = resultRect.Left - info.VideoInfo.Width / 2;
                                int top = resultRect.Top - info.VideoInfo.Height / 2;
                                int right = resultRect.Right - info.VideoInfo.Width / 2;
                                int bottom = resultRect.Bottom - info.VideoInfo.Height / 2;

                                trackingRects[i].Left = left;
                                trackingRects[i].Top = top;
                                trackingRects[i].Right = right;
                                trackingRects[i].Bottom = bottom;
                                trackingRects[i].IsTracking = true;
                            }
                            else
                            {
                                // Only one step is taken, so the neighbour here is startFrame,
                                // which is in range.
                                var rect = trackingRects[isBackward ? i + 1 : i - 1];
                                trackingRects[i].Left = rect.Left;
                                trackingRects[i].Top = rect.Top;
                                trackingRects[i].Right = rect.Right;
                                trackingRects[i].Bottom = rect.Bottom;
                                trackingRects[i].IsTracking = false;
                            }
                            CurrentFrameIndex = i;
                            CurrentFrame = CreateBitmapSource(stream);
                            CurrentFrameArea?.Dispose();
                            CurrentFrameArea = new MotionTrackingRectViewModel(trackingRects[i], CanvasWidth, CanvasHeight, ActualWidth, ActualHeight);
                        }
                        finally
                        {
                            stream?.Dispose();
                            bitmap?.Dispose();
                        }
                        i += isBackward ? -1 : 1;
                    }
                }
                catch (MotionTrackerManualInstallRequiredException ex)
                {
                    var fileListString = ex.FilePathAndDownloadUrls.Select(x => $"URL : {x.Value}\r\nPath: {x.Key}").DefaultIfEmpty(string.Empty).Aggregate((a, b) => $"{a}\r\n---\r\n{b}");
                    var msg = string.Format(Texts.MotionTrackingResourceFileDownloadFailedMessage, ex.InnerException?.Message, fileListString).Replace("\r\n", "\n");
                    MessageBoxViewModel.Show(msg);
                }
                finally
                {
                    ProgressMessage.Report(0, string.Empty);
                }
            }, cancellationToken);
        }

        /// <summary>
        /// Refreshes the preview image and overlay for CurrentFrameIndex outside analysis. Each
        /// call cancels the previous call's token, so when the index changes quickly, older calls
        /// still waiting on updateSemaphore give up and only the latest one renders.
        /// </summary>
        private async Task UpdateCurrentFrameBitmapAsync()
        {
            await updateCancellationTokenCreationSemaphore.WaitAsync();
            CancellationToken updateCancellationToken;
            try
            {
                updateCancellationTokenSource?.Cancel();
                updateCancellationTokenSource?.Dispose();
                updateCancellationTokenSource = new();
                updateCancellationToken = updateCancellationTokenSource.Token;
            }
            finally
            {
                updateCancellationTokenCreationSemaphore.Release();
            }

            // A cancelled wait throws before the try, so that call's task ends cancelled and it
            // never releases a semaphore it did not take. Once the semaphore is held, the render
            // runs to completion with CancellationToken.None.
            await updateSemaphore.WaitAsync(updateCancellationToken);
            try
            {
                // Read while holding the semaphore, so the rendered frame and the attached
                // rectangle match even if the index changes meanwhile.
                var frameIndex2 = CurrentFrameIndex;
                await Task.Run(async () =>
                {
                    source.Update(info.TimelinePosition.Time - info.ItemPosition.Time + info.VideoInfo.GetTimeFrom(frameIndex2), Player.Video.TimelineSourceUsage.Preview);

                    var (bitmap, memoryStream) = await CreateBitmapAsync(source, frameIndex2, CancellationToken.None);
                    try
                    {
                        // Assigned from the worker thread; the image is frozen, so bindings can
                        // use it.
                        CurrentFrame = CreateBitmapSource(memoryStream);
                    }
                    finally
                    {
                        memoryStream?.Dispose();
                        bitmap?.Dispose();
                    }
                });
                CurrentFrameArea?.Dispose();
                // Built after the render, around the rectangle of the captured frame rather than
                // the current index.
                CurrentFrameArea = new MotionTrackingRectViewModel(TrackingRects[frameIndex2], CanvasWidth, CanvasHeight, ActualWidth, ActualHeight);
            }
            catch (OperationCanceledException)
            {
            }
            finally
            {
                // Released on every exit once the semaphore was taken, so later refreshes and
                // analysis runs can proceed.
                updateSemaphore.Release();
            }
        }

        /// <summary>
        /// Exposes a GDI+ bitmap to OpenCV as a three-channel BGR Mat. The pixels are locked as
        /// 32-bit ARGB, which GDI+ stores as B, G, R, A bytes, so a four-channel Mat laid over the
        /// locked memory matches that order. It is then converted into a new BGR Mat that owns its
        /// own data.
        /// </summary>
        private class LockedBitmapMat : IDisposable
        {
            public System.Drawing.Bitmap Bitmap { get; }
            public Mat Mat { get; }
            private readonly System.Drawing.Imaging.BitmapData data;
            private readonly Mat colorMat;

            public LockedBitmapMat(System.Drawing.Bitmap bitmap)
            {
                Bitmap = bitmap;
                data = bitmap.LockBits(new System.Drawing.Rectangle(0, 0, bitmap.Width, bitmap.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
                // Laid over the locked memory without copying. Step 0 lets OpenCV derive the row
                // step, and for 32-bit pixels the GDI+ stride is width × 4, the same value.
                colorMat = Mat.FromPixelData(bitmap.Height, bitmap.Width, MatType.CV_8UC4, data.Scan0, 0);
                var mat = new Mat(bitmap.Height, bitmap.Width, MatType.CV_8UC3);
                Cv2.CvtColor(colorMat, mat, ColorConversionCodes.BGRA2BGR);
                Mat = mat;
            }
            /// <summary>
            /// Unlocks the bitmap and frees both Mats. The bitmap itself is left for the caller to
            /// dispose.
            /// </summary>
            public void Dispose()
            {
                Bitmap.UnlockBits(data);
                colorMat.Dispose();
                Mat.Dispose();
            }
        }
        /// <summary>
        /// Cancels a running analysis and disposes the overlay, the cancellation source and the
        /// timeline source. The disposedValue flag makes the body run once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    CurrentFrameArea?.Dispose();
                    CurrentFrameArea = null;

                    analyzerCancellationTokenSource?.Cancel();
                    analyzerCancellationTokenSource?.Dispose();

                    source?.Dispose();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
    }
}
