/*
 * Time helpers for sources: one wraps a time into a source duration, the other adds a fixed
 * 100-tick bias unless the bias would carry the time past the source end.
 */
namespace YukkuriMovieMaker.Player.Video
{
    /// <summary>
    /// IVideoSourceInitializeParameter のループ補正とフレーム境界バイアス。
    /// ホストのコンポジション描画と Grouped の Child 列挙手順を共有する。
    /// </summary>
    internal static class VideoSourceTime
    {
        /// <summary>
        /// IVideoSourceInitializeParameter.FrameBoundaryBias 相当。
        /// </summary>
        public static readonly TimeSpan FrameBoundaryBias = TimeSpan.FromTicks(100);

        /// <summary>
        /// IVideoSourceInitializeParameter.GetLoopedTime 相当。
        /// </summary>
        public static TimeSpan GetLoopedTime(TimeSpan time, TimeSpan duration)
        {
            if (duration <= TimeSpan.Zero)
            {
                return TimeSpan.Zero;
            }
            // A non-positive duration yields zero; otherwise a negative remainder is lifted, e.g.
            // -3 s in a 10 s source gives -3 then 7 s.
            var ticks = time.Ticks % duration.Ticks;
            if (ticks < 0)
            {
                ticks += duration.Ticks;
            }
            return TimeSpan.FromTicks(ticks);
        }

        /// <summary>
        /// IVideoSourceInitializeParameter.AddBias 相当。
        /// </summary>
        public static TimeSpan AddBias(TimeSpan time, TimeSpan? sourceDuration)
        {
            var biased = time + FrameBoundaryBias;
            // With a 5 s source and a time 50 ticks before 5 s, the biased time reaches the end,
            // so the unbiased time is returned; a time already past 5 s still gets the bias.
            if (sourceDuration is { } t && time <= t && biased >= t)
            {
                // フレーム境界で各ソースの長さに1フレーム分足してしまうと、非常に短いアイテムの場合はソースの終了フレームよりも後になるため、
                // バイアス加算の前でも後でもアイテムの長さを超えていないかを確認してバイアス加算前も足す
                return time;
            }
            return biased;
        }
    }
}
