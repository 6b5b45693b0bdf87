/*
 * Mixes the audio items of one scene's timeline into a single float sample stream. Each read
 * converts the requested sample window to a time span and frame range. It then closes item streams
 * that have left the timeline, no longer overlap the window or have become hidden, and opens a
 * seeked EffectedItemSource for each newly overlapping visible audio item. All open streams are
 * read in parallel into scratch buffers, scaled by layer volume and summed into the caller's
 * buffer. Seeking just records the new position and drops every open stream, so the next read
 * reopens them at the right offset.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio
{
    class TimelineSource : AudioStreamBase
    {
        Scene? scene;
        private readonly Dictionary<IAudioItem, AudioStreamBase> resources;
        private readonly Timeline timeline;

        long currentPosition;
        public TimelineSource(Scene scene)
        {
            this.scene = scene;
            resources = [];
            // A scene with no timeline is rejected here, so every later member can use timeline
            // without a null check.
            timeline = this.scene.Timeline ?? throw new ArgumentNullException(nameof(timeline));
            buffers = [];
        }
        /// <summary>
        /// Converts the timeline length in frames to a time, then to a sample position at Hz.
        /// </summary>
        public override long Duration => TimeToPosition(timeline.VideoInfo.GetTimeFrom(timeline.Length));
        public override int Hz => timeline.VideoInfo.Hz;

        protected override void seek(long position)
        {
            currentPosition = position;

            // Streams are removed from the inherited disposer as well, so it no longer holds
            // streams that were already disposed here.
            foreach (var stream in resources.Values)
            {
                stream.Dispose();
                disposer.Remove(stream);
            }
            resources.Clear();
        }

        readonly List<float[]> buffers;
        protected override int read(float[] destBuffer, int offset, int count)
        {
            // The window runs from the current position to count samples later; OpenCloseResources
            // works in frames, so it is converted to time first.
            TimeSpan start = PositionToTime(Position);
            TimeSpan end = PositionToTime(Position + count);

            OpenCloseResources(start, end);

            var readCount = ReadResources(destBuffer, offset, count);
            currentPosition += readCount;

            return readCount;
        }

        private void OpenCloseResources(TimeSpan start, TimeSpan end)
        {
            int startFrame = timeline.VideoInfo.GetFrameFrom(start);
            int endFrame = timeline.VideoInfo.GetFrameFrom(end);

            // The three close conditions are unioned so an item failing several is closed once;
            // ToList is needed because the loop below removes from the dictionary being queried.
            var needClose = resources.Keys.Where(item => !timeline.Items.Contains(item)) // TimelineにないItemは削除
                .Union(resources.Keys.Where(item => !item.IntersectsWith(startFrame, endFrame - startFrame))) // 現在再生中のFrameと交差しないItemは削除
                .Union(resources.Keys.Where(item => item.IsHidden || !timeline.LayerSettings.IsVisibles[item.Layer])) // 非表示になったItemは削除
                .ToList();

            foreach (var item in needClose)
            {
                var stream = resources[item];
                stream.Dispose();
                resources.Remove(item);
                disposer.Remove(stream);
            }

            // ToList before Select finishes filtering against resources before any source is
            // created or added.
            var needOpen = timeline.Items.OfType<IAudioItem>().Where(item => !item.IsHidden && timeline.LayerSettings.IsVisibles[item.Layer]) // 表示中のレイヤーのItemのみ
                .Where(item => item.IntersectsWith(startFrame, endFrame - startFrame)) // 現在再生中のFrameと交差するItemのみ
                .Where(item => !resources.ContainsKey(item)) // 再生中のItemは除外
                .ToList()
                .Select(item =>
                {
                    var source = new EffectedItemSource(item, scene, timeline.VideoInfo.Hz, timeline.VideoInfo.FPS, YukkuriMovieMaker.Plugin.SettingsBase<global::YukkuriMovieMaker.Settings.YMMSettings>.Default.GetVoiceUpsamplingMode(), false, false, false);

                    var itemStart = timeline.VideoInfo.GetTimeFrom(item.Frame);
                    // Offset into the item: if the window starts at 10 s and the item starts at 8
                    // s, the new stream seeks 2 s worth of samples in.
                    var seekStart = start - itemStart;
                    var position = TimeToPosition(seekStart);
                    source.Seek(position);

                    return (Item: item, Source: source);
                }).ToList();

            needOpen.ForEach(pair =>
            {
                resources.Add(pair.Item, pair.Source);
                disposer.Collect(pair.Source);
            });
        }

        private int ReadResources(float[] destBuffer, int offset, int count)
        {
            // Clamps to the samples left before Duration, never below zero: with Duration 1000,
            // position 900 and count 200 only 100 are read. This clamped value is returned,
            // whatever the streams delivered.
            count = (int)Math.Max(0, Math.Min(Duration - currentPosition, count));
            // Keeps exactly one scratch buffer per open stream. With 3 buffers and 5 streams, c is
            // -2 and two are added; with 5 buffers and 3 streams, the last two are removed.
            if (buffers.Count != resources.Values.Count)
            {
                var c = buffers.Count - resources.Values.Count;
                if (c < 0)
                {
                    for (int i = 0; i < -c; i++)
                    {
                        buffers.Add(new float[count]);
                    }
                }
                else
                {
                    buffers.RemoveRange(buffers.Count - c, c);
                }
            }
            // Reallocates any buffer whose length differs from this call's count, so each stream
            // reads exactly count samples.
            for (int i = 0; i < buffers.Count; i++)
            {
                if (buffers[i].Length != count)
                {
                    buffers[i] = new float[count];
                }
            }
            // The loop index selects each stream's own buffer. Iterations run concurrently and
            // write the same destination samples, which is why mixing goes through Add.
            Parallel.ForEach(resources, (pair, _, index) =>
            {
                IAudioItem item = pair.Key;
                AudioStreamBase stream = pair.Value;

                var buffer = buffers[(int)index];
                Array.Clear(buffer, 0, buffer.Length);
                int len = stream.Read(buffer, 0, count);

                // Layer volume is a percentage: 50 scales the samples by 0.5. At 100 the multiply
                // is skipped.
                float vol = (float)(timeline.LayerSettings.Volumes[item.Layer] / 100d);
                if (vol != 1)
                {
                    for (int j = 0; j < len; j++)
                    {
                        buffer[j] *= vol;
                    }
                }

                // Only the len samples the stream produced are mixed; the rest of the destination
                // keeps whatever other streams added.
                for (int j = 0; j < len; j++)
                {
                    Add(ref destBuffer[offset + j], buffer[j]);
                }
            });
            return count;
        }
        /// <summary>
        /// Atomic float add: the sum is recomputed until CompareExchange finds storage unchanged
        /// since it was read. If the sum is NaN, the stored sample is left as is.
        /// </summary>
        private static void Add(ref float storage, float value)
        {
            float original, newCurrent;
            do
            {
                original = storage;
                newCurrent = original + value;// バッファーの値を変更
                if (float.IsNaN(newCurrent)) return;
            }
            while (original != Interlocked.CompareExchange(ref storage, newCurrent, original)); //  original == storage の時 storage に newCurrent を代入
        }
    }
}
