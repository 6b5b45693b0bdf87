/*
 * Produces a group item's audio as its own bus. An inner mixer opens a stream for each visible
 * child that overlaps the block being read, windows it to its segments, scales it by its layer
 * volume and sums the results. The sum then passes through the group's enabled audio effects and
 * an optional resampler, chained by Connect. Child streams are opened and disposed lazily as reads
 * move along the timeline, nested groups recurse into this class, and every created stream goes to
 * the disposer.
 */
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Player.Audio;

/// <summary>
/// グループ専用オーディオバスのサンプル源。
/// 子の音声は各オブジェクトの区間窓をかけてから加算し、このクラスでグループの音声エフェクトを適用する。
/// </summary>
internal class GroupAudioBusSource : AudioStreamBase
{
    /// <summary>
    /// This is the tail of the chain and all reads and seeks go through it; it is the mixer itself
    /// when no effect is enabled and hz is 0.
    /// </summary>
    private readonly IAudioStream effected;
    private readonly long duration;

    public override int Hz => effected.Hz;
    public override long Duration => duration;

    public GroupAudioBusSource(GroupItem group, Project.Scene scene, int hz, int fps, ResamplerMode resamplerMode, AudioGroupResolver resolver)
    {
        BusMixStream mixed = new(group, scene, hz, fps, resamplerMode, resolver);
        disposer.Collect(mixed);

        List<IAudioEffectProcessor> effects = [];
        // Effect processors get the group's length as time, e.g. 90 frames at 30 fps gives 3
        // seconds.
        TimeSpan length = FrameTime.FrameToTime(group.Length, fps);
        foreach (IAudioEffect entry in group.AudioEffects.Where(x => x.IsEnabled))
        {
            IAudioEffectProcessor item = entry.CreateAudioEffect(length);
            effects.Add(item);
            disposer.Collect(item);
        }

        if (hz != 0)
        {
            Resampler resampler = new(hz);
            effects.Add(resampler);
            disposer.Collect(resampler);
        }

        effected = Connect(mixed, effects);
        // The length in interleaved values is the rate times the seconds, truncated, then doubled
        // for two channels, e.g. 48000 Hz over 3 s gives 288000.
        duration = (long)(effected.Hz * length.TotalSeconds) * 2;
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        int silentPrefix = 0;
        if (Position < 0)
        {
            // Positions before zero are filled with silence without touching the chain, e.g.
            // Position -100 and count 300 clear 100 values and leave 200 to read.
            silentPrefix = (int)Math.Min(count, -Position);
            Array.Clear(destBuffer, offset, silentPrefix);
            count -= silentPrefix;
            offset += silentPrefix;
        }
        // Rounding down to even keeps reads ending on a whole stereo pair, and the clamp makes
        // count zero at or past the end.
        long remaining = duration - Position - silentPrefix;
        remaining -= remaining % 2;
        count = (int)Math.Max(0, Math.Min(remaining, count));
        int read = effected.Read(destBuffer, offset, count);
        // The silent prefix counts as read.
        return read + silentPrefix;
    }

    /// <summary>
    /// Negative targets become 0 on the chain because read itself supplies the silence before zero.
    /// </summary>
    protected override void seek(long position) => effected.Seek(Math.Max(0, position));

    private static IAudioStream Connect(IAudioStream source, IEnumerable<IAudioEffectProcessor> effects)
    {
        // Each stage takes the previous one as Input, so effects run in list order and the
        // resampler, added last, runs after them.
        IAudioStream current = source;
        foreach (IAudioEffectProcessor effect in effects)
        {
            effect.Input = current;
            current = effect;
        }

        return current;
    }

    private class BusMixStream : AudioStreamBase
    {
        private readonly GroupItem group;
        private readonly Project.Scene scene;
        private readonly Project.Timeline timeline;
        private readonly int hz;
        private readonly int fps;
        private readonly ResamplerMode resamplerMode;
        private readonly AudioGroupResolver resolver;
        private readonly List<IItem> children;
        private readonly TimeSpan groupStartTime;
        private readonly Dictionary<IItem, AudioStreamBase> resources = [];
        /// <summary>
        /// This is a scratch buffer that is reused across reads and only ever grown.
        /// </summary>
        private float[] mixBuffer = [];

        public override int Hz => hz;
        public override long Duration { get; }

        public BusMixStream(GroupItem group, Project.Scene scene, int hz, int fps, ResamplerMode resamplerMode, AudioGroupResolver resolver)
        {
            this.group = group;
            this.scene = scene;
            this.hz = hz;
            this.fps = fps;
            this.resamplerMode = resamplerMode;
            this.resolver = resolver;
            timeline = scene.Timeline ?? throw new ArgumentNullException(nameof(scene));
            children = resolver.GetBusChildren(group, timeline.Items, layer => timeline.LayerSettings.IsVisibles[layer]);
            groupStartTime = timeline.VideoInfo.GetTimeFrom(group.Frame);
            Duration = AudioGroupStreamBuilder.FrameDeltaToPosition(group.Length, fps, hz);
        }

        protected override void seek(long position)
        {
            // Seeking drops every open child stream, and the next read reopens whatever is active
            // at the new position.
            foreach (AudioStreamBase stream in resources.Values)
            {
                stream.Dispose();
                disposer.Remove(stream);
            }

            resources.Clear();
        }

        protected override int read(float[] destBuffer, int offset, int count)
        {
            Array.Clear(destBuffer, offset, count);
            // The block is mapped to absolute timeline time so that it can be compared with item
            // frames.
            TimeSpan start = groupStartTime + PositionToTime(Position);
            TimeSpan end = groupStartTime + PositionToTime(Position + count);
            OpenCloseResources(start, end);

            if (mixBuffer.Length < count)
            {
                mixBuffer = new float[count];
            }

            float[] temp = mixBuffer;
            foreach ((IItem item, AudioStreamBase stream) in resources)
            {
                Array.Clear(temp, 0, count);
                int read = stream.Read(temp, 0, count);
                // Layer volume is a percentage, e.g. 50 gives a gain of 0.5, and it is applied
                // only to the values the child returned.
                float volume = (float)(timeline.LayerSettings.Volumes[item.Layer] / 100d);
                for (int i = 0; i < read; i++)
                {
                    destBuffer[offset + i] += temp[i] * volume;
                }
            }

            // This always reports the full count, and children that end early leave silence.
            return count;
        }

        private void OpenCloseResources(TimeSpan start, TimeSpan end)
        {
            // The keys are copied to a list first because entries are removed during the loop.
            foreach (IItem item in resources.Keys.Where(Obsolete).ToList())
            {
                AudioStreamBase stream = resources[item];
                stream.Dispose();
                resources.Remove(item);
                disposer.Remove(stream);
            }

            IEnumerable<IItem> activeItems = children
                .Where(x => !x.IsHidden && timeline.LayerSettings.IsVisibles[x.Layer])
                .Where(Active)
                .Where(x => !resources.ContainsKey(x));
            foreach (IItem item in activeItems.ToList())
            {
                AudioStreamBase source = item switch
                {
                    GroupItem nested => new GroupAudioBusSource(nested, scene, hz, fps, resamplerMode, resolver),
                    IAudioItem audioItem => new EffectedItemSource(
                        audioItem,
                        scene,
                        hz,
                        fps,
                        resamplerMode,
                        false,
                        false,
                        false),
                    _ => throw new InvalidOperationException($"unexpected bus child: {item.GetType()}"),
                };
                AudioStreamBase wrapped = AudioGroupStreamBuilder.Wrap(source, item, resolver.GetSegments(item), group, hz, fps);
                TimeSpan itemStartTime = timeline.VideoInfo.GetTimeFrom(item.Frame);
                // The child is seeked to the block start relative to its own start frame, and this
                // offset is negative when the item begins inside the block.
                wrapped.Seek(TimeToPosition(start - itemStartTime));
                resources.Add(item, wrapped);
                disposer.Collect(wrapped);
            }

            // This is a half-open overlap test: an item from 1 s to 3 s is active for a block from
            // 2.9 to 3.0 s but not for one from 3.0 to 3.1 s.
            bool Active(IItem item) => timeline.VideoInfo.GetTimeFrom(item.Frame) < end
                && start < timeline.VideoInfo.GetTimeFrom(item.Frame + item.Length);

            // An open stream is closed once its item leaves the timeline, stops overlapping the
            // block, becomes hidden or sits on a hidden layer.
            bool Obsolete(IItem item) => !timeline.Items.Contains(item)
                || !Active(item)
                || item.IsHidden
                || !timeline.LayerSettings.IsVisibles[item.Layer];
        }
    }
}
