/*
 * Turns a timeline frame number and the project's VideoInfo into a TimeSpan for display.
 */
using System.Windows.Data;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Player
{
    internal class TimelineFrameAndVideoInfoToTimeConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var frame = values[0] as int?;
            var videoInfo = values[1] as VideoInfo;
            // A value that is not an int counts as frame 0, and a missing VideoInfo yields
            // TimeSpan.Zero.
            return videoInfo?.GetTimeFrom(frame ?? 0) ?? TimeSpan.Zero;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
