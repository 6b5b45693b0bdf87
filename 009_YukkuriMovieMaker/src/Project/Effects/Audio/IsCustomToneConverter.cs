/*
 * Maps a bound value to a WPF Visibility. The result is Visible only when the value is
 * AcousticWaveTone.Custom, and Collapsed for any other tone, for null or for a value of another
 * type.
 */
using System.ComponentModel.DataAnnotations;
using System.Globalization;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Effects.Audio
{
	internal class IsCustomToneConverter : IValueConverter
	{
        public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
        {
			if (value is AcousticWaveTone tone && tone == AcousticWaveTone.Custom)
				return System.Windows.Visibility.Visible;
			else
				return System.Windows.Visibility.Collapsed;
        }

        /// <summary>
        /// Only the forward direction exists, so the binding must be one-way. Converting back
        /// throws NotImplementedException.
        /// </summary>
        public object? ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
