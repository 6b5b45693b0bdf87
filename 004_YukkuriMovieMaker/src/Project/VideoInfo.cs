/*
 * Holds the project's output format: frame rate, audio sample rate and picture size. Defaults are
 * 30 fps, 48000 Hz and 1920×1080. It also converts between frames and times at the current frame
 * rate through FrameTime.
 */
using System.ComponentModel.DataAnnotations;
using System.Text.Json.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.UndoRedo;

namespace YukkuriMovieMaker.Project
{
    public class VideoInfo : UndoRedoable
    {
        int fps = 30;
        /// <summary>
        /// The Range attributes give the bounds that data-annotation validation checks, such as 1
        /// to 240 for the frame rate.
        /// </summary>
        [Range(1, 240)]
        public int FPS { get => fps; set => Set(ref fps, value); }

        int hz = 48000;
        [Range(8000, 192000)]
        public int Hz { get => hz; set => Set(ref hz, value); }

        int width = 1920;
        [Range(1, 16384)]
        public int Width { get => width; set => Set(ref width, value); }

        int height = 1080;
        [Range(1, 16384)]
        public int Height { get => height; set => Set(ref height, value); }

        /// <summary>
        /// Both conversions read FPS at call time, so the same frame maps to a different time after
        /// the frame rate changes.
        /// </summary>
        public int GetFrameFrom(TimeSpan time)
        {
            return FrameTime.TimeToFrame(time, FPS);
        }

        public TimeSpan GetTimeFrom(int frame)
        {
            return FrameTime.FrameToTime(frame, FPS);
        }
    }
}
