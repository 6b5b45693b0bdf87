/*
 * Turns a frame number into time text and parses that text back into a frame, in both cases
 * through the assigned EditorInfo's video info. A missing EditorInfo, a wrong value type or
 * unparsable text yields DependencyProperty.UnsetValue, so the binding leaves its target or source
 * unchanged.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class FrameToTimeStringConverter : IValueConverter
    {
        public IEditorInfo? EditorInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int frame && EditorInfo is not null)
            {
                var time = EditorInfo.VideoInfo.GetTimeFrom(frame);
                // The format is hours, minutes, seconds and hundredths; for example, 62.5 seconds
                // gives "00:01:02.50".
                return time.ToString(@"hh\:mm\:ss\.ff");
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is not string s || EditorInfo is null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (!TimeSpan.TryParse(s, out var v))
            {
                return DependencyProperty.UnsetValue;
            }

            return EditorInfo.VideoInfo.GetFrameFrom(v);
        }
    }
}
