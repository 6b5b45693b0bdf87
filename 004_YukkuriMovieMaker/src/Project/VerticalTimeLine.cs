/*
 * Places a guide line every Span of time after startFrame, converts each line's time to a frame
 * through VideoInfo, and enumerates without end.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Project
{
    public class VerticalTimeLine : UndoRedo.UndoRedoable, IVerticalLine, INotifyPropertyChanged
    {
        TimeSpan span = TimeSpan.FromMilliseconds(500);
        public TimeSpan Span
        {
            get => span;
            set => Set(ref span, value);
        }

        public IEnumerable<(int index, int lineFrame)> GetLineFrames(VideoInfo videoInfo, int startFrame, int enumerateFrom)
        {
            if (span.Ticks <= 0) yield break;
            // TimeSpan division gives a double, which is floored to the interval at or before
            // enumerateFrom. For example, 1.2 s after the start with a 500 ms span gives index 2,
            // with its line at 1 s. A span of zero ticks or less yields nothing, which avoids
            // division by zero.
            int i = (int)Math.Floor(videoInfo.GetTimeFrom(enumerateFrom - startFrame) / span);
            while (true)
            {
                yield return (i, videoInfo.GetFrameFrom(span * i) + startFrame);
                i++;
            }
        }
    }
}
