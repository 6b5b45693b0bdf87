/*
 * Shows the engine-version control only when the bound value is an AquesTalk1VoiceSpeaker whose
 * IsMultiVersionInstalled flag is set. Null, or any other type, yields Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace YukkuriMovieMaker.Voice
{
    internal class AquesTalk1VoiceSpeakerToEngineVersionVisibilityConverter : IValueConverter
    {
        public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is AquesTalk1VoiceSpeaker speaker && speaker.IsMultiVersionInstalled)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        /// <summary>
        /// The converter is one-way only, so any attempt to convert back throws.
        /// </summary>
        public object ConvertBack(object? value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
