/*
 * Holds the settings of one set of vertical guide lines on the timeline: whether it is shown, the
 * frame it starts at, a group value, and a line kind. The kind's IVerticalLine object computes
 * where each line falls. Every setter goes through the UndoRedoable base's Set, and changing the
 * kind swaps in a new line object.
 */
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    public class TimelineVerticalLine : UndoRedoable
    {
        bool isEnabled = false;
        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value);
        }

        private int group = 4;

        int startFrame = 0;
        public int StartFrame
        {
            get => startFrame;
            set => Set(ref startFrame, value);
        }

        VerticalLineType gridType = VerticalLineType.BPM;
        public VerticalLineType LineType
        {
            get => gridType;
            set
            {
                // Set returns false when the kind is unchanged, so the current Line and its
                // settings are kept. A real change replaces Line with a new default object of the
                // matching class, which drops settings such as the old BPM.
                if (!Set(ref gridType, value)) return;
                Line = gridType switch
                {
                    VerticalLineType.Time => new VerticalTimeLine(),
                    VerticalLineType.Frame => new VerticalFrameLine(),
                    VerticalLineType.BPM => new VerticalBPMLine(),
                    _ => throw new NotImplementedException(),
                };
            }
        }

        IVerticalLine grid = new VerticalBPMLine();
        public IVerticalLine Line
        {
            get => grid;
            private set => Set(ref grid, value);
        }

        public int Group
        {
            get => group;
            set => Set(ref group, value);
        }

        public TimelineVerticalLine GetClone()
        {
            // Copies the object through a JSON round trip and throws if that yields null.
            return YukkuriMovieMaker.Json.Json.GetClone(this) ?? throw new Exception("複製できませんでした");
        }

        public void CopyFrom(TimelineVerticalLine? src)
        {
            if (src is null) return;
            IsEnabled = src.IsEnabled;
            StartFrame = src.StartFrame;
            // LineType must be set before Line. Setting the kind may install a fresh default line,
            // and the clone of src.Line then replaces it. In the other order, the copied line
            // settings would be overwritten by defaults.
            LineType = src.LineType;
            Line = YukkuriMovieMaker.Json.Json.GetClone(src.Line) ?? throw new Exception("複製できませんでした");
            Group = src.Group;
        }
    }
}
