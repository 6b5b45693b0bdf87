/*
 * Turns an AnimationType into the short label shown for it in a WPF binding, using a localized
 * Texts string for most kinds and a plain integer for some numeric ranges. Only the forward
 * direction works.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public class AnimationTypeToCharConverter : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// The result depends on value alone; targetType, parameter and culture are ignored.
        /// </summary>
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not an AnimationType, including null, gives an empty string rather
            // than an error.
            if (value is AnimationType animationType) {
                // Arms are tested top to bottom: the eight named kinds first, then guards that
                // each cover a block of eight raw enum numbers. For example, 10403 falls in
                // 10401–10408 and returns 1. A value caught by a guard never reaches the two
                // Bezier arms, and any unmatched value throws NotImplementedException.
                return animationType switch
                {
                    AnimationType.なし => Texts.AnimationTypeShortNone,
                    AnimationType.直線移動 => Texts.AnimationTypeLinearShortName,
                    AnimationType.加減速移動 => Texts.AnimationTypeAccelerationShortName,
                    AnimationType.瞬間移動 => Texts.AnimationTypeJumpShortName,
                    AnimationType.移動量指定 => Texts.AnimationTypeDeltaShortName,
                    AnimationType.ランダム移動 => Texts.AnimationTypeRandomShortName,
                    AnimationType.反復移動 => Texts.AnimationTypeRepeatShortName,
                    AnimationType.補間移動 => Texts.AnimationTypeInterpolationShortName,
                    _ when (int)animationType is >= 10401 and <= 10408 => 1,
                    _ when (int)animationType is >= 10001 and <= 10008 => 2,
                    _ when (int)animationType is >= 10101 and <= 10108 => 3,
                    _ when (int)animationType is >= 10201 and <= 10208 => 4,
                    _ when (int)animationType is >= 10301 and <= 10308 => 5,
                    _ when (int)animationType is >= 10601 and <= 10608 => 6,
                    _ when (int)animationType is >= 10501 and <= 10508 => Texts.AnimationTypeCircShortName,
                    _ when (int)animationType is >= 10701 and <= 10708 => Texts.AnimationTypeBackShortName,
                    _ when (int)animationType is >= 10801 and <= 10808 => Texts.AnimationTypeElasticShortName,
                    _ when (int)animationType is >= 10901 and <= 10908 => Texts.AnimationTypeBounceShortName,
                    AnimationType.Linear_Bezier => Texts.AnimationTypeLinearShortName,
                    AnimationType.Interpolation_Bezier => Texts.AnimationTypeInterpolationShortName,
                    _ => throw new NotImplementedException($"未実装：{animationType}"),
                };
            }
            return "";

        }

        /// <summary>
        /// This throws on every call, so the converter fits only bindings that never write back to
        /// their source.
        /// </summary>
        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotImplementedException();
        }
    }

}
