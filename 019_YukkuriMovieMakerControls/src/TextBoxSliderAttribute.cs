/*
 * Supplies a numeric slider with a text box as a property editor. The constructor derives a step
 * size from the numeric format string, and Create builds a TextBoxSlider. SetBindings configures
 * that slider from the first selected property and binds its Value to every selected property that
 * shares the first property's effective range. The range comes from a RangeAttribute on the
 * property when one is present, otherwise from DefaultMin and DefaultMax. ClearBindings removes
 * the Value binding again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class TextBoxSliderAttribute : PropertyEditorAttribute2
    {
        /// <summary>
        /// Only formats starting with F or D are accepted; any other format throws
        /// NotSupportedException.
        /// </summary>
        public TextBoxSliderAttribute(string stringFormat, string unitText, double defaultMin, double defaultMax)
        {
            this.StringFormat = stringFormat;
            this.UnitText = unitText;
            double delta;
            if (stringFormat.StartsWith('F'))
            {
                // The step is one unit of the last shown decimal place: F2 gives 10^-2 = 0.01, F0
                // gives 1, and a bare F, whose empty suffix does not parse, falls back to 1.
                delta = int.TryParse(stringFormat[1..], out var decimalPlaceValue) ? Math.Pow(10, -decimalPlaceValue) : 1;
            }
            else if (stringFormat.StartsWith('D'))
            {
                delta = 1;
            }
            else
            {
                throw new NotSupportedException("Not supported string format : " + stringFormat);
            }
            this.Delta = delta;
            this.DefaultMin = defaultMin;
            this.DefaultMax = defaultMax;
        }

        public string StringFormat { get; }
        public string UnitText { get; }
        public double Delta { get; }
        public double DefaultMin { get; }
        public double DefaultMax { get; }

        public int Delay { get; set; } = 0;

        /// <summary>
        /// When set, UnitText is used as the name of a static string property on this type rather
        /// than as literal text; see CreateUnitText.
        /// </summary>
        public Type ResourceType { get; set; }

        public override FrameworkElement Create()
        {
            return new TextBoxSlider();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ArgumentNullException.ThrowIfNull(control);
            ArgumentOutOfRangeException.ThrowIfZero(itemProperties.Length);

            // Range and default value are read from the first property only; the other properties
            // are filtered against its range below.
            var property = itemProperties[0].PropertyInfo;

            var rangeAttribute = Attribute.GetCustomAttribute(property, typeof(RangeAttribute)) as RangeAttribute;
            var defaultValueAttribute = Attribute.GetCustomAttribute(property, typeof(DefaultValueAttribute)) as DefaultValueAttribute;

            var textBox = (TextBoxSlider)control;
            var min = Convert.ToDouble(rangeAttribute?.Minimum ?? DefaultMin);
            var max = Convert.ToDouble(rangeAttribute?.Maximum ?? DefaultMax);
            textBox.DefaultValue = Convert.ToDouble(defaultValueAttribute.Value);
            textBox.StringFormat = StringFormat;
            textBox.Unit = CreateUnitText();
            textBox.Delta = Delta;
            textBox.DefaultMin = DefaultMin;
            textBox.DefaultMax = DefaultMax;
            textBox.Delay = Delay;
            textBox.Min = min;
            textBox.Max = max;
            textBox.Margin = new Thickness(0, 0, 24, 0);
            var valueBinding = ItemPropertiesBinding.Create2(
                GetTargetItemProperties(itemProperties, min, max).ToArray());
            textBox.SetBinding(TextBoxSlider.ValueProperty, valueBinding);
        }
        /// <summary>
        /// Keeps only the properties whose effective range equals min and max, so one slider never
        /// edits properties with different ranges. Example: if the first property has Range(0,
        /// 100), a second property with Range(0, 200) is left out of the binding. A property
        /// without a RangeAttribute is compared using its own TextBoxSliderAttribute defaults.
        /// </summary>
        private static IEnumerable<ItemProperty> GetTargetItemProperties(ItemProperty[] itemProperties, double min, double max)
        {
            foreach (var item in itemProperties)
            {
                var property = item.PropertyInfo;
                var rangeAttribute = Attribute.GetCustomAttribute(property, typeof(RangeAttribute)) as RangeAttribute;
                var attribute = Attribute.GetCustomAttribute(property, typeof(TextBoxSliderAttribute)) as TextBoxSliderAttribute;
                var otherMin = Convert.ToDouble(rangeAttribute?.Minimum ?? attribute!.DefaultMin);
                var otherMax = Convert.ToDouble(rangeAttribute?.Maximum ?? attribute!.DefaultMax);
                if (otherMin == min && otherMax == max) yield return item;
            }
        }

        public override void ClearBindings(FrameworkElement control)
        {
            System.Windows.Data.BindingOperations.ClearBinding(control, TextBoxSlider.ValueProperty);
        }

        /// <summary>
        /// Reads the static property named by UnitText through reflection, passing null as the
        /// instance, so the unit text can come from a resource type.
        /// </summary>
        private string CreateUnitText()
        {
            if (ResourceType is null) return UnitText;
            return (string)ResourceType.GetProperty(UnitText).GetValue(null);
        }
    }
}
