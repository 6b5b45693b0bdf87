/*
 * Formats, parses and steps the time text shown by TimeSpanEditor, and works out which field the
 * caret sits in; the editor calls these for its text binding and for its key and wheel steps.
 */
using System.Globalization;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal static class TimeSpanEditorText
    {
        /// <summary>
        /// hh shows only the hours component, so whole days are not shown; ff shows hundredths.
        /// </summary>
        public const string DisplayFormat = @"hh\:mm\:ss\.ff";

        public static string ToDisplayText(TimeSpan value)
        {
            // A custom TimeSpan format writes no sign, so a minus is prefixed: -1.5 s becomes
            // -00:00:01.50.
            return (value < TimeSpan.Zero ? "-" : string.Empty) +
                   value.ToString(DisplayFormat, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Text that still equals the current value's display text returns that value as is,
        /// keeping precision finer than hundredths. Other text is tried in the current culture,
        /// then in the invariant one.
        /// </summary>
        public static bool TryParseDisplayText(string? text, TimeSpan currentValue, out TimeSpan result)
        {
            if (text is not null && ToDisplayText(currentValue) == text)
            {
                result = currentValue;
                return true;
            }

            return TimeSpan.TryParse(text, CultureInfo.CurrentCulture, out result) ||
                   TimeSpan.TryParse(text, CultureInfo.InvariantCulture, out result);
        }

        /// <summary>
        /// Fields are numbered 0 for the fraction, 1 for seconds, 2 for minutes and 3 for hours.
        /// Exactly one '.' or ',' before the caret means the fraction; otherwise the colons after
        /// the caret decide. In 00:01:30.50, caret 4 sees one colon after it, giving 2. caretIndex
        /// must lie in 0..text.Length.
        /// </summary>
        public static int GetTimeIndex(string text, int caretIndex)
        {
            var countInString = text[caretIndex..]
                .Count(c => c == ':');

            var secondIndex = text[..caretIndex]
                .Count(c => c is ',' or '.');
            if (secondIndex != 1)
            {
                return countInString + 1;
            }
            return 0;
        }

        public static int RestoreCaretIndex(int caretIndex, string previousText, string newText)
        {
            var previousSignLength = previousText.StartsWith('-') ? 1 : 0;
            var newSignLength = newText.StartsWith('-') ? 1 : 0;
            return Math.Clamp(caretIndex + newSignLength - previousSignLength, 0, newText.Length);
        }

        /// <summary>
        /// A step shorter than one frame, such as a millisecond at usual rates, becomes one whole
        /// frame counted from the current frame, unless the frame number might not fit an int. A
        /// frame rate of zero or less adds delta times increment directly.
        /// </summary>
        public static TimeSpan Increment(TimeSpan time, TimeSpan delta, int increment, int fps)
        {
            if (fps <= 0)
            {
                return time + (delta * increment);
            }

            var frameDuration = FrameTime.FrameToTime(1, fps);
            if (delta < frameDuration && Math.Abs(time.TotalSeconds) * fps <= int.MaxValue - 1)
            {
                var currentFrame = FrameTime.TimeToFrame(time, fps);
                return time + (FrameTime.FrameToTime(currentFrame + increment, fps) - FrameTime.FrameToTime(currentFrame, fps));
            }

            return time + (delta * increment);
        }
    }
}
