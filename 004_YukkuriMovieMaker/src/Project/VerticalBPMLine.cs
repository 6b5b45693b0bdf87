/*
 * Places one guide line per beat at the given tempo, counting from startFrame. It enumerates
 * without end from the beat at or before enumerateFrom, so callers must stop taking items.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Project
{
    public class VerticalBPMLine : UndoRedo.UndoRedoable, IVerticalLine, INotifyPropertyChanged
    {
        double bpm = 100;
        public double BPM
        {
            get => bpm;
            set => Set(ref bpm, value);
        }
        public IEnumerable<(int index, int lineFrame)> GetLineFrames(VideoInfo videoInfo, int startFrame, int enumerateFrom)
        {
            if (bpm <= 0) yield break;
            // The beat index is floor(elapsed time × BPM / one minute). For example, 1.5 s after
            // startFrame at 120 BPM gives floor(3.0) = 3, and that line sits at 3 × 60 s / 120 =
            // 1.5 s. A BPM of zero or below yields nothing instead of dividing by zero.
            int i = (int)Math.Floor(videoInfo.GetTimeFrom(enumerateFrom - startFrame) * bpm / TimeSpan.FromMinutes(1));
            while (true)
            {
                yield return (i, videoInfo.GetFrameFrom(i * TimeSpan.FromMinutes(1) / bpm) + startFrame);
                i++;
            }
        }
    }
}
