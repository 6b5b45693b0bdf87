/*
 * Turns an AnimationType value into display text for WPF bindings, and into a short access-key
 * marker. A binding calls Convert, which only accepts an AnimationType and hands it to the
 * enum-based ConvertText with the mode kept in the text. That method picks localized strings for
 * each value: plain movement kinds and the two bezier kinds map straight to one string. The easing
 * kinds pass a family string, a mode string and an interpolation flag to the string-based
 * ConvertText overload, which joins them. ConvertToAccessKey is a separate static helper that
 * gives one letter or digit per family. No state is kept between calls.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Deriving from MarkupExtension lets XAML use the converter inline as a markup extension, with
    /// no declared resource. ProvideValue hands back the instance itself.
    /// </summary>
    public class AnimationTypeToToolTipConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Binding entry point. targetType, parameter and culture are not read. The text always
        /// includes the mode because ignoreModes is passed as false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            AnimationType type;
            // A pattern match is used instead of a cast. Null, a boxed int, a string or any other
            // non-AnimationType value goes to the else branch.
            if (value is AnimationType animationType)
            {
                type = animationType;
            }
            else 
            {
                // The message embeds the rejected value. For null the interpolation gives an empty
                // string, so the message ends right after the colon.
                throw new NotImplementedException($"未実装：{value}");
            }

            // Delegates with ignoreModes false. For Sine_In this returns the first-family ease
            // text joined with the ease-in mode text, and it has no interpolation suffix.
            return ConvertText(type, false);

        }

        /// <summary>
        /// Maps every handled AnimationType to its label. Eight named movement kinds return a
        /// single localized string as is. Ten easing families (Sine, Quad, Cubic, Quart, Quint,
        /// Expo, Circ, Back, Elastic, Bounce) each have eight variants: In, Out, InOut and OutIn,
        /// each with and without the _Int suffix. Those 80 cases go through the string overload,
        /// and only _Int members pass isInterpolation true. When ignoreModes is true, all eight
        /// variants of one family produce identical text.
        /// </summary>
        public static string ConvertText(AnimationType type, bool ignoreModes)
        {
            string easing;
            switch (type)
            {
                // The non-easing kinds skip the joining overload. Their text never gets a mode or
                // an interpolation suffix, whatever ignoreModes is.
                case AnimationType.なし: easing = Resources.Localization.Texts.AnimationSliderNoneMenuHeader; break;
                case AnimationType.直線移動: easing = Resources.Localization.Texts.AnimationSliderLinearMenuHeader; break;
                case AnimationType.加減速移動: easing = Resources.Localization.Texts.AnimationSliderAccelerationMenuHeader; break;
                case AnimationType.瞬間移動: easing = Resources.Localization.Texts.AnimationSliderJumpMenuHeader; break;
                case AnimationType.移動量指定: easing = Resources.Localization.Texts.AnimationSliderDeltaMenuHeader; break;
                case AnimationType.ランダム移動: easing = Resources.Localization.Texts.AnimationSliderRandomMenuHeader; break;
                case AnimationType.反復移動: easing = Resources.Localization.Texts.AnimationSliderRepeatMenuHeader; break;
                case AnimationType.補間移動: easing = Resources.Localization.Texts.AnimationSliderInterpolationMenuHeader; break;

                // Each easing row varies only three things: the family string (Ease1 to Ease6, or
                // Circ, Back, Elastic, Bounce), true for _Int members, and one of four mode
                // strings. Adding a family means adding all eight rows in the same pattern.
                case AnimationType.Sine_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Sine_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Sine_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                // The OutIn variants take their mode text from EasingModeOutInName rather than an
                // AnimationSlider menu header, unlike In, Out and InOut.
                case AnimationType.Sine_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                // _Int variants differ from their plain twins only by the true flag. That flag
                // appends the interpolation label in parentheses when modes are not ignored.
                case AnimationType.Sine_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Sine_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Sine_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Sine_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quad_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quad_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quad_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quad_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quad_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quad_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quad_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quad_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Cubic_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Cubic_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Cubic_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quart_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quart_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quart_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quart_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quart_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quart_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quart_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quart_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quint_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quint_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quint_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quint_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Quint_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Quint_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Quint_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Quint_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Expo_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Expo_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Expo_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Expo_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Expo_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Expo_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Expo_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Expo_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Circ_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Circ_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Circ_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Circ_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Circ_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Circ_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Circ_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Circ_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Back_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Back_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Back_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Back_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Back_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Back_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Back_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Back_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Elastic_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Elastic_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Elastic_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Bounce_In: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_Out: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_InOut: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_OutIn: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;
                case AnimationType.Bounce_In_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_Out_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_InOut_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes); break;
                case AnimationType.Bounce_OutIn_Int: easing = ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes); break;

                // The two bezier kinds return fixed names. Even with ignoreModes false they get no
                // mode or interpolation suffix.
                case AnimationType.Linear_Bezier: easing = Resources.Localization.Texts.AnimationSliderLinearBezierName; break;
                case AnimationType.Interpolation_Bezier: easing = Resources.Localization.Texts.AnimationSliderInterpolationBezierName; break;
                
                // Any value not listed, including an integer cast to AnimationType that matches no
                // member, throws instead of returning a fallback label.
                default: throw new NotImplementedException($"未実装：{type}");
            }
            // easing is assigned on every path that reaches here, because the default case throws
            // rather than breaking.
            return easing;
        }

        /// <summary>
        /// Joins an ease-family string and a mode string, each of which may contain a '/'
        /// separating two parts. The two-part form is re-spaced only when both inputs split into
        /// exactly two parts. isInterpolation only matters when ignoreModes is false. mode is never
        /// printed when ignoreModes is true, but its split count still decides how ease is
        /// formatted.
        /// </summary>
        public static string ConvertText(string ease, bool isInterpolation, string mode, bool ignoreModes)
        {
            // Splitting on '/' and trimming normalizes spacing. "X/ Y" and "X / Y" both become
            // ["X","Y"]. A string with no '/' yields one element, and one with two '/' yields
            // three.
            var easeList = ease.Split('/').Select(x => x.Trim()).ToArray();
            // The mode is split the same way. Its part count is compared with the ease's count in
            // both branches below.
            var modeList = mode.Split('/').Select(x => x.Trim()).ToArray();
            // In ignore mode the result carries only the family text. The mode and the
            // interpolation suffix are both dropped.
            if (ignoreModes)
            {
                // Example: ease "X/Y" with mode "In/Out" gives "X / Y". With mode "In" (one part),
                // the two-and-two check fails, so the untrimmed ease is returned unchanged, still
                // "X/Y". The spacing of the result therefore depends on the mode text, even though
                // the mode is not shown.
                if (easeList.Length == 2 && modeList.Length == 2)
                    return $"{easeList[0]} / {easeList[1]}";
                else
                    return ease;
            }
            else
            {
                // When both strings split into exactly two parts, both parts of the mode are kept,
                // as are both parts of the ease. For example, ease "A / B" with mode "C / D" yields
                // "A / B / C / D". Any other split count, including one or three parts on either
                // side, falls through to plain concatenation of the untrimmed strings.
                if (easeList.Length == 2 && modeList.Length == 2)
                    return $"{easeList[0]} / {easeList[1]} / {modeList[0]} / {modeList[1]}{(isInterpolation ? $" ({Resources.Localization.Texts.EasingKeyFrameModeInterpolation})" : null)}";
                else
                    return $"{ease} / {mode}{(isInterpolation ? $" ({Resources.Localization.Texts.EasingKeyFrameModeInterpolation})" : null)}";
            }
        }

        /// <summary>
        /// Returns a parenthesized access-key marker for an AnimationType. Each named movement kind
        /// and each bezier kind gets its own letter. Every member of an easing family shares one
        /// key, so all eight Sine variants give "(_1)".
        /// </summary>
        public static string ConvertToAccessKey(AnimationType type)
        {
            string key;
            // Exact constant cases are listed before the relational ranges. Each input that
            // reaches a range is matched by comparing underlying enum values.
            switch (type)
            {
                // Named movement kinds take letters, mostly the first letter of a movement term:
                // N, L, A, J, D, R, P and I.
                case AnimationType.なし:
                    key = "N"; break;
                case AnimationType.直線移動:
                    key = "L"; break;
                case AnimationType.加減速移動:
                    key = "A"; break;
                case AnimationType.瞬間移動:
                    key = "J"; break;
                case AnimationType.移動量指定:
                    key = "D"; break;
                case AnimationType.ランダム移動:
                    key = "R"; break;
                case AnimationType.反復移動:
                    key = "P"; break;
                case AnimationType.補間移動:
                    key = "I"; break;

                // The range patterns compare underlying numeric values. They cover every member
                // declared with a value between the two bounds, so new members inserted inside a
                // family's span silently take that family's key.
                case >= AnimationType.Sine_In and <= AnimationType.Sine_OutIn_Int:
                    // Families one to six take the digits 1 to 6, matching the Ease1 to Ease6
                    // strings used for the same families in ConvertText.
                    key = "1"; break;
                case >= AnimationType.Quad_In and <= AnimationType.Quad_OutIn_Int:
                    key = "2"; break;
                case >= AnimationType.Cubic_In and <= AnimationType.Cubic_OutIn_Int:
                    key = "3"; break;
                case >= AnimationType.Quart_In and <= AnimationType.Quart_OutIn_Int:
                    key = "4"; break;
                case >= AnimationType.Quint_In and <= AnimationType.Quint_OutIn_Int:
                    key = "5"; break;
                case >= AnimationType.Expo_In and <= AnimationType.Expo_OutIn_Int:
                    key = "6"; break;
                case >= AnimationType.Circ_In and <= AnimationType.Circ_OutIn_Int:
                    // The remaining families use letters: C for Circ, B for Back, E for Elastic
                    // and O for Bounce. O is used because B is already taken by Back.
                    key = "C"; break;
                case >= AnimationType.Back_In and <= AnimationType.Back_OutIn_Int:
                    key = "B"; break;
                case >= AnimationType.Elastic_In and <= AnimationType.Elastic_OutIn_Int:
                    key = "E"; break;
                case >= AnimationType.Bounce_In and <= AnimationType.Bounce_OutIn_Int:
                    key = "O"; break;

                // The bezier kinds use T and Z, letters not used by any other case here.
                case AnimationType.Linear_Bezier:
                    key = "T"; break;
                case AnimationType.Interpolation_Bezier:
                    key = "Z"; break;

                // Any value outside every listed case and range throws, as ConvertText does, so
                // both methods must be extended together when AnimationType gains a member.
                default: throw new NotImplementedException($"未実装：{type}");
            }

            // The key is wrapped as "(_K)", so Linear_Bezier gives "(_T)". In WPF text, an
            // underscore before a character marks that character as the access key.
            return $"(_{key})";
        }

        /// <summary>
        /// Reverse conversion from text back to AnimationType is not supported.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any binding that tries to push a value back from the target through this converter
            // throws here. It must therefore be used one-way.
            throw new NotImplementedException();
        }

        /// <summary>
        /// XAML calls this when it meets the converter as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself means the object created for that use serves as the
            // IValueConverter.
            return this;
        }
    }
}
