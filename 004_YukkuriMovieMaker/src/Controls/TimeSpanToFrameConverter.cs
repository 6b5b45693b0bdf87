/*
 * Converts between a TimeSpan and a frame number through the editor info's video info, for the
 * frame slider. Without info, or with another value type, it returns UnsetValue, and the binding
 * gets no value.
 */
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    internal class TimeSpanToFrameConverter : MarkupExtension, IValueConverter
    {
        public IEditorInfo? EditorInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (EditorInfo is not null && value is TimeSpan time)
            {
                return EditorInfo.VideoInfo.GetFrameFrom(time);
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (EditorInfo is not null && value is double frame)
            {
                // The cast cuts a fractional frame toward zero: 12.7 becomes frame 12.
                return EditorInfo.VideoInfo.GetTimeFrom((int)frame);
            }
            else
            {
                return DependencyProperty.UnsetValue;
            }
        }
        /// <summary>
        /// Returns itself so it can be used directly as a XAML markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider) => this;
    }
}
