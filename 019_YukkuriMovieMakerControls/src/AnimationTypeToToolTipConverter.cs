/*
 * Turns an animation type into the localized text shown for it, and gives each type a short
 * access-key suffix. Convert is the WPF binding entry point: it accepts only an AnimationType and
 * passes it to the enum-based ConvertText with modes included. That overload returns a single
 * resource string for the plain types. For each easing family it hands a family name, an
 * interpolation flag and a mode name to the string-based ConvertText, which joins them into one
 * label. ConvertToAccessKey works from the enum alone and shares no state with the text path, and
 * the class holds no fields, so one instance can serve any number of bindings.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;

namespace YukkuriMovieMaker.Controls;

/// <summary>
/// Serves both as a markup extension and as a one-way value converter, so XAML can create it inline
/// where a converter is expected. The static members can also be called from code without an
/// instance.
/// </summary>
public class AnimationTypeToToolTipConverter : MarkupExtension, IValueConverter
{
    /// <summary>
    /// Binding entry point. targetType, parameter and culture are never read, and the result
    /// depends only on the enum value and the resource texts.
    /// </summary>
    public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
        // Declared without a value; the else branch always throws, so it is read only after the
        // pattern match has assigned it.
        Commons.AnimationType type;
        // A pattern match rather than a cast, so a null value or a boxed value of another type
        // goes to the else branch instead of failing in a cast.
        if (value is Commons.AnimationType animationType)
        {
            type = animationType;
        }
        else
        {
            // Anything that is not an AnimationType, including null, ends here. The exception
            // message carries the offending value, which prints as nothing for null.
            throw new System.NotImplementedException($"未実装：{value}");
        }
        // Passing false keeps the mode text, so an easing tooltip reads as family followed by
        // direction rather than the family alone.
        return ConvertText(type, false);
    }

    /// <summary>
    /// Maps each enum member to display text. The eight plain types and the two Bezier types return
    /// one resource string each and ignore ignoreModes. Each easing member is described by three
    /// things: its family resource (Ease1 to Ease6, Circ, Back, Elastic or Bounce), an
    /// interpolation flag that is true exactly for members whose names start with Interpolation,
    /// and its direction. The direction comes from the EaseOut, EaseIn or EaseInOut menu header or,
    /// for OutIn, from EasingModeOutInName. Any member not listed, such as an integer cast to the
    /// enum, throws.
    /// </summary>
    public static string ConvertText(Commons.AnimationType type, bool ignoreModes)
    {
        // Each easing family has eight arms in the same order: Out, In, InOut, OutIn, then the
        // Interpolation forms of those four. A new family needs all eight here and a matching
        // range in ConvertToAccessKey, which otherwise throws for it.
        return type switch
        {
            Commons.AnimationType.None => Resources.Localization.Texts.AnimationSliderNoneMenuHeader,
            Commons.AnimationType.Linear => Resources.Localization.Texts.AnimationSliderLinearMenuHeader,
            Commons.AnimationType.Acceleration => Resources.Localization.Texts.AnimationSliderAccelerationMenuHeader,
            Commons.AnimationType.Jump => Resources.Localization.Texts.AnimationSliderJumpMenuHeader,
            Commons.AnimationType.Delta => Resources.Localization.Texts.AnimationSliderDeltaMenuHeader,
            Commons.AnimationType.Random => Resources.Localization.Texts.AnimationSliderRandomMenuHeader,
            Commons.AnimationType.Repeat => Resources.Localization.Texts.AnimationSliderRepeatMenuHeader,
            Commons.AnimationType.Interpolation => Resources.Localization.Texts.AnimationSliderInterpolationMenuHeader,
            Commons.AnimationType.Ease1Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease1In => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease1InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease1OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase1Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase1In => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase1InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase1OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase1MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.Ease2Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease2In => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease2InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease2OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase2Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase2In => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase2InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase2OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase2MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.Ease3Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease3In => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease3InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease3OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase3Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase3In => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase3InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase3OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase3MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.Ease4Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease4In => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease4InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease4OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase4Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase4In => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase4InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase4OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase4MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.Ease5Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease5In => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease5InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease5OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase5Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase5In => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase5InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase5OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase5MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.Ease6Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease6In => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.Ease6InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.Ease6OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEase6Out => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase6In => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase6InOut => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEase6OutIn => ConvertText(Resources.Localization.Texts.AnimationSliderEase6MenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.EaseCircOut => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseCircIn => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.EaseCircInOut => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseCircOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEaseCircOut => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseCircIn => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseCircInOut => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseCircOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderCircMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.EaseBackOut => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBackIn => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBackInOut => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBackOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEaseBackOut => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBackIn => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBackInOut => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBackOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderBackMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.EaseElasticOut => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseElasticIn => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.EaseElasticInOut => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseElasticOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEaseElasticOut => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseElasticIn => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseElasticInOut => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseElasticOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderElasticMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.EaseBounceOut => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBounceIn => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBounceInOut => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.EaseBounceOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, false, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.InterpolationEaseBounceOut => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBounceIn => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBounceInOut => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.AnimationSliderEaseInOutMenuHeader, ignoreModes),
            Commons.AnimationType.InterpolationEaseBounceOutIn => ConvertText(Resources.Localization.Texts.AnimationSliderBounceMenuHeader, true, Resources.Localization.Texts.EasingModeOutInName, ignoreModes),
            Commons.AnimationType.BezierLinear => Resources.Localization.Texts.AnimationSliderLinearBezierName,
            Commons.AnimationType.BezierInterpolation => Resources.Localization.Texts.AnimationSliderInterpolationBezierName,
            _ => throw new System.NotImplementedException($"未実装：{type}"),
        };
    }

    /// <summary>
    /// Builds an easing label from a family text and a mode text, each of which may hold two halves
    /// separated by a slash. The half-by-half layout is used only when both texts split into
    /// exactly two parts; otherwise the raw strings are used as given. isInterpolation can add a
    /// trailing parenthesised note, but only when modes are kept.
    /// </summary>
    public static string ConvertText(string ease, bool isInterpolation, string mode, bool ignoreModes)
    {
        // Splitting on every slash means a text with two slashes yields three parts and so takes
        // the fallback branch. Trimming makes the halves independent of spacing, so "A/B" and "A /
        // B" both give A and B.
        var eases = ease.Split('/').Select(x => x.Trim()).ToArray();
        // A null ease or mode throws at these Split calls, before either branch is reached.
        var modes = mode.Split('/').Select(x => x.Trim()).ToArray();

        // With ignoreModes set, mode only decides which branch runs; neither its text nor
        // isInterpolation appears in the result.
        if (ignoreModes)
        {
            // Both texts must have two halves. An ease of "A / B" with a one-part mode "X" still
            // falls here and returns the ease alone.
            if (eases.Length != 2 || modes.Length != 2)
            {
                // Returns the ease text as it was passed in, not re-spaced, so "A/B" stays "A/B"
                // on this path.
                return ease ?? "";
            }
            else
            {
                // Re-joins the trimmed halves with single spaces around the slash. For example,
                // ease "A/B" with mode "X/Y" gives "A / B".
                return $"{eases[0]} / {eases[1]}";
            }
        }
        else
        {
            // Same two-part test as in the ignoreModes branch; failing it on either side drops the
            // half-by-half layout.
            if (eases.Length != 2 || modes.Length != 2)
            {
                // Joins the raw texts with " / ". For interpolation it appends a space and the
                // EasingKeyFrameModeInterpolation text in parentheses; otherwise the conditional
                // yields null, which interpolates as nothing. For example, ease "E" and mode "Out"
                // with isInterpolation false give "E / Out".
                return $"{ease} / {mode}{(isInterpolation ? $" ({Resources.Localization.Texts.EasingKeyFrameModeInterpolation})" : null)}";
            }
            else
            {
                // Both halves of the mode are kept, as are both halves of the ease. For
                // example, ease "A / B", mode "X / Y" and isInterpolation true give "A / B / X / Y
                // (note)", where note is the EasingKeyFrameModeInterpolation text.
                return $"{eases[0]} / {eases[1]} / {modes[0]} / {modes[1]}{(isInterpolation ? $" ({Resources.Localization.Texts.EasingKeyFrameModeInterpolation})" : null)}";
            }
        }
    }

    /// <summary>
    /// Returns a parenthesised access-key suffix such as "(_3)", where the underscore is the WPF
    /// marker that makes the following character the access key. Easing members are matched by
    /// range on their underlying enum values. This relies on every member of a family being
    /// numbered from its In member up to its InterpolationOutIn member, with no member of another
    /// family in between.
    /// </summary>
    public static string ConvertToAccessKey(Commons.AnimationType type)
    {
        // Arms are tried top to bottom, so a range that covered one of the single-value arms below
        // would take precedence over it. For example, InterpolationEaseBounceIn lies in the Bounce
        // range and gives "(_O)", while Repeat gives "(_P)" and BezierLinear "(_T)". Several
        // letters therefore differ from the first letter of the type's name, and any value matched
        // by no arm throws.
        return $"(_{type switch
        {
            >= Commons.AnimationType.Ease1In and <= Commons.AnimationType.InterpolationEase1OutIn => "1",
            >= Commons.AnimationType.Ease2In and <= Commons.AnimationType.InterpolationEase2OutIn => "2",
            >= Commons.AnimationType.Ease3In and <= Commons.AnimationType.InterpolationEase3OutIn => "3",
            >= Commons.AnimationType.Ease4In and <= Commons.AnimationType.InterpolationEase4OutIn => "4",
            >= Commons.AnimationType.Ease5In and <= Commons.AnimationType.InterpolationEase5OutIn => "5",
            >= Commons.AnimationType.Ease6In and <= Commons.AnimationType.InterpolationEase6OutIn => "6",
            >= Commons.AnimationType.EaseCircIn and <= Commons.AnimationType.InterpolationEaseCircOutIn => "C",
            >= Commons.AnimationType.EaseBackIn and <= Commons.AnimationType.InterpolationEaseBackOutIn => "B",
            >= Commons.AnimationType.EaseElasticIn and <= Commons.AnimationType.InterpolationEaseElasticOutIn => "E",
            >= Commons.AnimationType.EaseBounceIn and <= Commons.AnimationType.InterpolationEaseBounceOutIn => "O",
            Commons.AnimationType.BezierLinear => "T",
            Commons.AnimationType.BezierInterpolation => "Z",
            Commons.AnimationType.None => "N",
            Commons.AnimationType.Linear => "L",
            Commons.AnimationType.Acceleration => "A",
            Commons.AnimationType.Jump => "J",
            Commons.AnimationType.Delta => "D",
            Commons.AnimationType.Random => "R",
            Commons.AnimationType.Repeat => "P",
            Commons.AnimationType.Interpolation => "I",
            _ => throw new NotImplementedException($"未実装：{type}"),
        }})";
    }

    /// <summary>
    /// The conversion is one-way: a binding that pushes a tooltip string back to its source gets a
    /// NotImplementedException.
    /// </summary>
    public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Returning the instance itself lets XAML use the class inline in a Converter property without
    /// declaring it as a resource first; serviceProvider is never read.
    /// </summary>
    public override object ProvideValue(IServiceProvider serviceProvider)
    {
        return this;
    }
}
