using System.Numerics;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Video.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Video.Items
{
    /// <summary>
    /// Shows another scene inside this one: maps the timeline position to a time in that scene,
    /// as a video clip does, and draws the scene's timeline at that time.
    /// </summary>
    public class SceneSource : ISource, IDisposable
    {
        private readonly IGraphicsDevicesAndContext devices;
        private readonly SceneItem item;
        private ITimelineSource? source;
        private ISourceOutput? output;
        private readonly DrawingEffect drawingEffect;
        private readonly DisposeCollector disposer = new();
        private Guid sceneId;
        private TimeSpan sceneLength;

        public IEnumerable<VideoController> Controllers => [];
        public IReadOnlyList<ISourceOutput> Outputs => output is null ? [] : [output];

        public SceneSource(IGraphicsDevices devices, SceneItem item)
        {
            this.devices = devices.CreateContext();
            disposer.Collect(this.devices);

            this.item = item;

            drawingEffect = new(this.devices);
            disposer.Collect(drawingEffect);
        }

        public void Update(TimelineItemSourceDescription desc)
        {
            // The scene's timeline source is built again when the item points at another scene.
            if (output is null || sceneId != item.SceneId)
            {
                sceneId = item.SceneId;
                if (source is not null)
                    disposer.RemoveAndDispose(ref source);
                if (output is not null)
                    disposer.RemoveAndDispose(ref output);

                var scene = desc.Scenes.FirstOrDefault(x => x.ID == sceneId);
                sceneLength = scene?.Duration.Time ?? TimeSpan.Zero;
                if (scene is not null && scene.TryCreateVideoSource(devices, out source))
                {
                    // The output is taken after each update below: the timeline records a new
                    // command list every frame.
                    disposer.Collect(source);
                }
                else
                {
                    // A missing scene, or one that would nest itself, draws nothing.
                    output = new SourceOutput(devices.DeviceContext.CreateEmptyBitmap(1, 1), new DrawingEffect(devices), Vector2.Zero, Vector2.Zero, TimeSpan.Zero, TimeSpan.Zero);
                    disposer.Collect(output);
                }
            }

            var position = desc.ItemPosition.Time;
            if (item.PlaybackRate == 100)
                position += item.ContentOffset;
            else if (item.PlaybackRate == 0)
                position = item.ContentOffset;
            else if (item.PlaybackRate > 0)
                position = item.ContentOffset + TimeSpan.FromTicks((long)(position.Ticks * item.PlaybackRate / 100));
            else
                position = sceneLength + TimeSpan.FromTicks((long)(position.Ticks * item.PlaybackRate / 100)) - item.ContentOffset;

            if (item.IsLooped)
                position = TimeSpan.FromTicks(sceneLength == TimeSpan.Zero ? 0 : position.Ticks % sceneLength.Ticks);

            if (source is null)
                return;
            source.Update(position, desc.Usage);

            // The timeline's command list is replaced every frame, so the output carries the list
            // of this frame; the timeline owns that list, so the output does not dispose it.
            if (output?.Output != source.Output)
            {
                if (output is not null)
                    disposer.RemoveAndDispose(ref output);
                output = new SourceOutput(source.Output, drawingEffect, Vector2.Zero, Vector2.Zero, TimeSpan.Zero, TimeSpan.Zero, true);
                disposer.Collect(output);
            }
        }

        public void Dispose()
        {
            disposer.DisposeAndClear();
            GC.SuppressFinalize(this);
        }
    }
}
