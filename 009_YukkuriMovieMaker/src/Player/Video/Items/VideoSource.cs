/*
 * Presents a video file as the single drawable output of a timeline item. Update reopens the file
 * source whenever the path or the media reader mode setting changes, and wraps it in a
 * SourceOutput with a drawing effect; if no source can be created, a 1x1 empty bitmap is shown
 * instead. It then turns the item's time into a position in the file, using the playback rate, the
 * content offset and looping, and seeks the source there. The device context, the effect, the
 * source and the output are all registered in one DisposeCollector.
 */
using System.Numerics;
using Vortice.Mathematics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.FileSource;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Video.Items
{
    public class VideoSource : ISource, IDisposable
    {
        /// <summary>
        /// A context that the constructor creates and registers for disposal with the rest.
        /// </summary>
        private readonly IGraphicsDevicesAndContext devices;
        private readonly VideoItem item;
        private IVideoFileSource? source;
        private ISourceOutput output;
        private readonly DrawingEffect drawingEffect;
        private readonly DisposeCollector disposer = new();

        public IEnumerable<VideoController> Controllers => [];
        public IReadOnlyList<ISourceOutput> Outputs => [output];

        /// <summary>
        /// mode and filepath record what the current source was opened with, for the change check
        /// in Update.
        /// </summary>
        MFSourceReaderMode mode = MFSourceReaderMode.Default;
        string filepath = "";
        bool isFirstUpdate = true;
        public VideoSource(IGraphicsDevices devices, VideoItem item)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            this.item = item;

            drawingEffect = new(this.devices);
            disposer.Collect(drawingEffect);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            if (isFirstUpdate
                || filepath != item.FilePath
                || mode != SettingsBase<YMMSettings>.Default.MFSourceReaderMode2)
            {
                isFirstUpdate = false;
                if (source is not null)
                    disposer.RemoveAndDispose(ref source);

                if (output is not null)
                    disposer.RemoveAndDispose(ref output);

                // The cache is cleared only when the reader mode changes, and this check has to
                // run before mode is overwritten on the next line.
                if (mode != SettingsBase<YMMSettings>.Default.MFSourceReaderMode2)
                    devices.CacheProvider.Clear();

                mode = SettingsBase<YMMSettings>.Default.MFSourceReaderMode2;

                filepath = item.FilePath;
                source = VideoFileSourceFactory.Create(devices, filepath);
                if (source is not null)
                    disposer.Collect(source);

                if (source is not null)
                {
                    output = new SourceOutput(source.Output, drawingEffect, Vector2.Zero, Vector2.Zero, TimeSpan.Zero, TimeSpan.Zero, invalidateWhenSizeChanged: true);
                    disposer.Collect(output);
                }
                else
                {
                    // Fallback that keeps Outputs holding a valid image when the factory returns
                    // null.
                    output = new SourceOutput(
                        devices.DeviceContext.CreateEmptyBitmap(1, 1),
                        new DrawingEffect(devices),
                        Vector2.Zero,
                        Vector2.Zero,
                        TimeSpan.Zero,
                        TimeSpan.Zero,
                        invalidateWhenSizeChanged: false);
                    disposer.Collect(output);
                }
            }

            var position = desc.ItemPosition.Time;
            // The rate is a percent: 100 plays at normal speed from the content offset, and 0
            // freezes on the offset frame.
            if (item.PlaybackRate == 100)
            {
                position += item.ContentOffset;
            }
            else
            {
                if (item.PlaybackRate == 0)
                {
                    position = item.ContentOffset;
                }
                else if (item.PlaybackRate > 0)
                {
                    // For example, rate 200 at item time 3 s with offset 1 s gives move = 6 s and
                    // position = 7 s.
                    var move = TimeSpan.FromTicks((long)((position.Ticks) * item.PlaybackRate / 100));
                    position = item.ContentOffset + move;
                }
                else
                {
                    // Negative rates play backwards from the content end: length 10 s, rate -100,
                    // item time 3 s and offset 1 s give 10 - 3 - 1 = 6 s.
                    var move = TimeSpan.FromTicks((long)((position.Ticks) * item.PlaybackRate / 100));
                    position = item.ContentLength + move - item.ContentOffset;
                }
            }

            if (item.IsLooped && source is not null)
            {
                // Wraps the position into the file's duration; a zero duration maps to the start
                // instead of dividing by zero.
                position = TimeSpan.FromTicks((source.Duration == TimeSpan.Zero) ? 0 : position.Ticks % source.Duration.Ticks);
            }

            source?.Update(position);
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposer?.DisposeAndClear();
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
