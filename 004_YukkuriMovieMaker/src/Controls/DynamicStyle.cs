/*
 * Lets an element combine two styles through attached properties: a base style and a derived style
 * whose setters and triggers are layered on top. A change to either property recomputes and
 * assigns the element's Style. When no base style is set, the implicit style found for the derived
 * style's TargetType is used as the base.
 */
using System.Windows;

namespace YukkuriMovieMaker.Controls
{
    public class DynamicStyle : Style
    {
        public DynamicStyle()
        {
        }

        /// <summary>
        /// Both attached properties share StylesChanged, so setting either one reassigns the
        /// element's Style from the current pair.
        /// </summary>
        public static readonly DependencyProperty BaseStyleProperty = DependencyProperty.RegisterAttached("BaseStyle", typeof(Style), typeof(DynamicStyle), new PropertyMetadata(null, new PropertyChangedCallback(StylesChanged)));

        public static Style GetBaseStyle(DependencyObject obj) => (Style)obj.GetValue(BaseStyleProperty);

        public static void SetBaseStyle(DependencyObject obj, Style value) => obj.SetValue(BaseStyleProperty, value);

        public static readonly DependencyProperty DerivedStyleProperty = DependencyProperty.RegisterAttached("DerivedStyle", typeof(Style), typeof(DynamicStyle), new PropertyMetadata(null, new PropertyChangedCallback(StylesChanged)));

        public static Style GetDerivedStyle(DependencyObject obj) => (Style)obj.GetValue(DerivedStyleProperty);

        public static void SetDerivedStyle(DependencyObject obj, Style value) => obj.SetValue(DerivedStyleProperty, value);

        private static void StylesChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var baseStyle = GetBaseStyle(d);
            var derivedStyle = GetDerivedStyle(d);
            // The values are read first, but only FrameworkElement targets can receive a Style, so
            // other objects are left unchanged.
            if (d is not FrameworkElement frameworkElement)
            {
                return;
            }
            if (baseStyle is null && derivedStyle != null)
            {
                var targetType = derivedStyle.TargetType;
                // Looks up the style resource keyed by the target type, such as an implicit Button
                // style. If none is found, the derived style is used alone.
                if (frameworkElement.TryFindResource(targetType) is Style valueStyle)
                {
                    baseStyle = valueStyle;
                }
            }
            frameworkElement.Style = MargeStyle(baseStyle, derivedStyle);
        }

        /// <summary>
        /// With one side null, the other is returned as is, and with both null the element's Style
        /// becomes null. Otherwise a new style is built with BasedOn set to the base style, and the
        /// derived style's setters and triggers are copied in. The derived TargetType wins, and the
        /// base TargetType is used only when the derived style has none.
        /// </summary>
        private static Style? MargeStyle(Style? baseStyle, Style? derivedStyle)
        {
            if (baseStyle is null)
            {
                return derivedStyle;
            }
            if (derivedStyle is null)
            {
                return baseStyle;
            }
            Style fusion = new(derivedStyle.TargetType ?? baseStyle.TargetType, baseStyle);
            foreach (var item in derivedStyle.Setters)
            {
                fusion.Setters.Add(item);
            }
            foreach (var item in derivedStyle.Triggers)
            {
                fusion.Triggers.Add(item);
            }
            return fusion;
        }
    }
}
