/*
 * Converts between TimeSpan durations and frame indices at a given frame rate; time to frame
 * rounds, frame to time truncates.
 */
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Commons
{
    public class FrameTime
    {
        public static int TimeToFrame(TimeSpan time, int fps)
        {
            // Math.Round uses banker's rounding, so 1.5 s at 30 fps gives exactly 45, but a
            // midpoint such as 2.5 becomes 2.
            return (int)Math.Round(time.TotalSeconds * fps);
        }
        public static int TimeToFrame(TimeSpan time, int fps_numerator, int fps_denominator)
        {
            return (int)Math.Round(time.TotalSeconds * fps_numerator / fps_denominator);
        }
        public static TimeSpan FrameToTime(int frame, int fps)
        {
            // The long literal keeps frame * 10,000,000 from overflowing int; 45 frames at 30 fps
            // gives 15,000,000 ticks, which is 1.5 s.
            return TimeSpan.FromTicks(frame * 10_000_000L / fps);
        }
    }
}
