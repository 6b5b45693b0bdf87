/*
 * Converts an int frame number to a double count of seconds and back, using the video info of the
 * assigned EditorInfo. If EditorInfo is missing, or the value has a different type, both
 * directions return DependencyProperty.UnsetValue, so the binding skips the update.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class FrameToSecondsConverter : IValueConverter
    {
        public IEditorInfo? EditorInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is int frame && EditorInfo is not null)
            {
                return EditorInfo.VideoInfo.GetTimeFrom(frame).TotalSeconds;
            }

            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is double time && EditorInfo is not null)
            {
                return EditorInfo.VideoInfo.GetFrameFrom(TimeSpan.FromSeconds(time));
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
