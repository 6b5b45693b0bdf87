/*
 * Finds frame gaps between transcription segments and shifts timestamps back by the frames cut
 * before them.
 */
namespace YukkuriMovieMaker.Transcription;

using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Project;

internal static class SilentRangeCutter
{
    public static List<(int From, int To)> GetSilentRanges(IEnumerable<TranscriptionSegment> segments, VideoInfo videoInfo)
    {
        List<(int From, int To)> ranges = [];
        int? previousEnd = null;

        // Sorting by start lets a running maximum end merge overlapping segments: frames [0,10],
        // [5,20] and [30,40] yield one gap, (20,30). Gaps before the first segment or after the
        // last are not reported.
        foreach (TranscriptionSegment segment in segments.OrderBy(x => x.Start))
        {
            int from = Math.Max(0, videoInfo.GetFrameFrom(segment.Start));
            int to = Math.Max(0, videoInfo.GetFrameFrom(segment.End));
            if (to <= from) continue;

            if (previousEnd is int end && end < from)
            {
                ranges.Add((end, from));
            }

            previousEnd = Math.Max(previousEnd ?? to, to);
        }

        return ranges;
    }

    public static List<TimeSpan> GetShiftedTimes(IEnumerable<TimeSpan> times, IReadOnlyList<(int From, int To)> ranges, VideoInfo videoInfo)
    {
        int[] cutLengths = Timeline.CreateCutLengths(ranges);
        return times.Select(time =>
        {
            int frame = videoInfo.GetFrameFrom(time);
            int cut = Timeline.GetCutLength(ranges, cutLengths, frame);
            // A zero cut returns the original TimeSpan untouched, which keeps the sub-frame
            // precision that a frame round trip would lose.
            return cut == 0
                ? time
                : videoInfo.GetTimeFrom(frame - cut);
        }).ToList();
    }
}
