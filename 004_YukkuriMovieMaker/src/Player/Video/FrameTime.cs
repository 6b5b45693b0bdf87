/*
 * Pairs a frame index with its time at a given frame rate; each constructor stores the value it
 * receives and derives the other with the shared conversion helpers.
 */
using System;

namespace YukkuriMovieMaker.Player.Video
{
    public class FrameTime
    {
        public int Frame { get; }
        public TimeSpan Time { get; }
        public FrameTime(int frame, int fps)
        {
            Frame = frame;
            Time = YukkuriMovieMaker.Commons.FrameTime.FrameToTime(frame, fps);
        }
        public FrameTime(TimeSpan time, int fps)
        {
            // Time keeps the value passed in rather than one recomputed from Frame.
            Frame = YukkuriMovieMaker.Commons.FrameTime.TimeToFrame(time, fps);
            Time = time;
        }
    }
}
