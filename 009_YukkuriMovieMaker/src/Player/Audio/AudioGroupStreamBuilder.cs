/*
 * Wraps an item's audio stream according to its group segments, seen from one bus context. If any
 * segment belongs to another bus, a gate first passes only the ranges owned by ownerContext. Each
 * direct group, nearest first, then wraps the stream with its enabled effects, limited to the
 * ranges where that group applies. FrameDeltaToPosition converts frame offsets into stream
 * positions.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio;

internal static class AudioGroupStreamBuilder
{
    public static AudioStreamBase Wrap(
        AudioStreamBase source,
        IItem item,
        IReadOnlyList<AudioGroupSegment> segments,
        GroupItem? ownerContext,
        int hz,
        int fps)
    {
        var stream = source;

        //  他のバスに接続すると断線する
        if (segments.Any(s => s.Owner != ownerContext))
        {
            // Frames are made relative to the item's first frame, so these ranges index into the
            // item's own stream.
            var gateRanges = MergeRanges(
                segments
                    .Where(s => s.Owner == ownerContext)
                    .Select(s => (
                        FrameDeltaToPosition(s.StartFrame - item.Frame, fps, hz),
                        FrameDeltaToPosition(s.EndFrame - item.Frame, fps, hz))));

            stream = new SegmentGateEffect(stream, gateRanges);
        }

        // Nearer groups wrap first, so each farther group's effects receive the output of the
        // nearer ones.
        foreach (var group in segments
            .Where(s => s.Owner == ownerContext)
            .SelectMany(s => s.DirectGroups)
            .Distinct()
            .OrderByDescending(g => g.Layer))
        {
            var ranges = MergeRanges(
                segments
                    .Where(s => s.Owner == ownerContext && s.DirectGroups.Contains(group))
                    .Select(s => (
                        FrameDeltaToPosition(s.StartFrame - item.Frame, fps, hz),
                        FrameDeltaToPosition(s.EndFrame - item.Frame, fps, hz))));

            if (ranges.Count == 0)
            {
                continue;
            }

            // Effects are created with the whole group's duration, not the item's.
            var groupDuration = FrameTime.FrameToTime(group.Length, fps);
            var processors = group.AudioEffects
                .Where(x => x.IsEnabled)
                .Select(x => x.CreateAudioEffect(groupDuration))
                .ToList();

            if (processors.Count == 0)
            {
                continue;
            }

            if (hz != 0)
            {
                processors.Add(new Resampler(hz));
            }

            // Position of the item inside the group. An item at frame 130 in a group starting at
            // 100 gets the position of 30 frames; the value is negative when the item starts
            // earlier.
            var positionOffset = FrameDeltaToPosition(item.Frame - group.Frame, fps, hz);

            stream = new GroupEffectChainEffect(stream, processors, ranges, positionOffset);
        }

        return stream;
    }

    private static List<(long Start, long End)> MergeRanges(IEnumerable<(long Start, long End)> ranges)
    {
        var merged = new List<(long Start, long End)>();
        // Empty or inverted ranges are dropped, and touching or overlapping ranges are joined. For
        // example, (0,100),(100,200),(300,400) becomes (0,200),(300,400).
        foreach (var range in ranges.Where(x => x.Start < x.End).OrderBy(x => x.Start))
        {
            if (merged.Count > 0 && merged[^1].End >= range.Start)
            {
                merged[^1] = (merged[^1].Start, Math.Max(merged[^1].End, range.End));
            }
            else
            {
                merged.Add(range);
            }
        }

        return merged;
    }

    public static long FrameDeltaToPosition(int frames, int fps, int hz)
    {
        // Converts the magnitude at 2·hz positions per second, rounds down to an even count, then
        // applies the sign so negative offsets round the same way. At hz 48000, one second gives
        // 96000.
        var sign = frames < 0 ? -1 : 1;
        var ticks = FrameTime.FrameToTime(Math.Abs(frames), fps).Ticks;
        var samples = ticks * 2L * hz / TimeSpan.TicksPerSecond;
        samples -= samples % 2L;

        return sign * samples;
    }
}
