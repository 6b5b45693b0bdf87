/*
 * Animation-slider editor attribute whose unit label follows another property of the same owner.
 * After the base bindings are set, AnimationSlider.Unit gets a one-way binding to
 * ConditionProperty on the first item's owner. A converter turns that value into either the normal
 * or the alternative unit text. ClearBindings removes that binding before the base clears its own.
 */
using System;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// <see cref="AnimationSliderAttribute"/> の <see cref="AnimationSlider.Unit"/> を、
    /// 指定して座標モード等を表すプロパティの値に応じて切り替える
    /// </summary>
    public sealed class ConditionalUnitAnimationSliderAttribute : AnimationSliderAttribute
    {
        public ConditionalUnitAnimationSliderAttribute(string stringFormat, string unitText, string alternativeUnitText, string conditionProperty, object conditionValue, double defaultMin, double defaultMax)
            : base(stringFormat, unitText, defaultMin, defaultMax)
        {
            AlternativeUnitText = alternativeUnitText;
            ConditionProperty = conditionProperty;
            ConditionValue = conditionValue;
        }

        /// <summary>
        /// Short form for coordinate properties: the unit shows "%" when the condition property
        /// equals CoordinateMode.Relative and "px" for any other value.
        /// </summary>
        public ConditionalUnitAnimationSliderAttribute(string stringFormat, string conditionProperty, double defaultMin, double defaultMax)
            : this(stringFormat, "px", "%", conditionProperty, CoordinateMode.Relative, defaultMin, defaultMax)
        {
        }

        public string AlternativeUnitText { get; }
        public string ConditionProperty { get; }
        public object ConditionValue { get; }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            base.SetBindings(control, itemProperties);
            // The cast check comes after the base call, so the base bindings are already set by
            // the time a control of the wrong type throws.
            var animationSlider = control as AnimationSlider ?? throw new ArgumentException($"{nameof(control)} must be {nameof(AnimationSlider)}");

            // Only the first entry of itemProperties supplies the source. If several items are
            // edited together, the unit follows the first one.
            BindingOperations.SetBinding(animationSlider, AnimationSlider.UnitProperty, new Binding(ConditionProperty)
            {
                Source = itemProperties[0].PropertyOwner,
                Mode = BindingMode.OneWay,
                Converter = new ConditionalUnitConverter(UnitText, AlternativeUnitText, ConditionValue),
            });
        }

        public override void ClearBindings(FrameworkElement control)
        {
            // Skips the unit binding when the control is not an AnimationSlider, but still lets
            // the base clear its bindings.
            if (control is AnimationSlider animationSlider)
            {
                BindingOperations.ClearBinding(animationSlider, AnimationSlider.UnitProperty);
            }

            base.ClearBindings(control);
        }

        /// <summary>
        /// <c>ConverterParameter</c> は<see cref="IValueConverter.Convert"/>の<c>parameter</c>に文字列しか渡せないので、確実に値を得るため条件値を一致させるConverter
        /// </summary>
        private sealed class ConditionalUnitConverter : IValueConverter
        {
            public ConditionalUnitConverter(string unitText, string alternativeUnitText, object conditionValue)
            {
                _unitText = unitText;
                _alternativeUnitText = alternativeUnitText;
                _conditionValue = conditionValue;
            }

            private readonly string _unitText;
            private readonly string _alternativeUnitText;
            private readonly object _conditionValue;

            public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                // object.Equals compares the boxed values, so an enum condition matches the same
                // enum member. With the short-form constructor, Relative gives "%" and Absolute
                // gives "px".
                return !object.Equals(value, _conditionValue) ? _unitText : _alternativeUnitText;
            }

            public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
            {
                throw new NotSupportedException();
            }
        }
    }
}
