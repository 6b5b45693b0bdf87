/*
 * Places a guide line every Frame frames from startFrame and enumerates without end. An interval
 * of zero or below yields nothing, which avoids division by zero.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Project
{
    public class VerticalFrameLine : UndoRedo.UndoRedoable, IVerticalLine, INotifyPropertyChanged
    {
        int frame = 30;
        public int Frame
        {
            get => frame;
            set => Set(ref frame, value);
        }

        public IEnumerable<(int index, int lineFrame)> GetLineFrames(VideoInfo videoInfo, int startFrame, int enumerateFrom)
        {
            if (frame <= 0) yield break;
            // Integer division truncates toward zero. With interval 30 and start 100, enumerating
            // from 175 gives first index 2 (frame 160). Enumerating from 55 gives −45 / 30 = −1
            // (frame 70).
            for (int i = (enumerateFrom - startFrame) / frame;; i++)
            {
                yield return (i, i * frame + startFrame);
            }
        }
    }
}
