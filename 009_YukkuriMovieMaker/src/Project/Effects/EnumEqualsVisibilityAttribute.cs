/*
 * Lets an editor property be shown only while another property of the same object holds a given
 * enum value. The attribute builds a WPF binding to the named property. The converter maps that
 * property's value to Visible when it equals the target, and to Collapsed otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Project.Effects
{
    internal class EnumEqualsToVisibilityConverter<T> : IValueConverter where T : Enum
    {
        T target;

        public EnumEqualsToVisibilityConverter(T target)
        {
            this.target = target;
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any value that is not a T, including null, collapses the control.
            return value is T t && t.Equals(target) ? Visibility.Visible : Visibility.Collapsed; 
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Throws, so the binding works in one direction only.
            throw new NotSupportedException();
        }
    }

    [AttributeUsage(AttributeTargets.Property)]
    internal class EnumEqualsVisibilityAttribute<T> : Attribute, ICustomVisibilityAttribute where T : Enum
    {
        string TargetPropertyName { get; }
        T Target { get; }

        public EnumEqualsVisibilityAttribute(string targetPropertyName, T target)
        {
            this.TargetPropertyName = targetPropertyName;
            this.Target = target;
        }

        /// <summary>
        /// Each call creates a new binding and a new converter holding Target, with item as the
        /// source and TargetPropertyName as the path.
        /// </summary>
        public Binding GetBinding(object item)
        {
            return new Binding(TargetPropertyName)
            {
                Source = item,
                Converter = new EnumEqualsToVisibilityConverter<T>(Target)
            };
        }
    }
}
