using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Views.Converters
{
    /// <summary>
    /// Binds one editor value to the same property of several items: the editor shows the first
    /// item's value, and a value the editor writes goes to every item.
    /// </summary>
    public static class ItemPropertiesBinding
    {
        public static MultiBinding Create2(ItemProperty[] itemProperties)
        {
            var binding = new MultiBinding
            {
                Mode = BindingMode.TwoWay,
                Converter = new FirstValueConverter(),
            };
            foreach (var itemProperty in itemProperties)
            {
                binding.Bindings.Add(new Binding(itemProperty.PropertyInfo.Name)
                {
                    Source = itemProperty.PropertyOwner,
                    Mode = BindingMode.TwoWay,
                });
            }
            return binding;
        }

        class FirstValueConverter : IMultiValueConverter
        {
            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
            {
                return values.Length > 0 ? values[0] : DependencyProperty.UnsetValue;
            }

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
            {
                return targetTypes.Select(_ => value).ToArray();
            }
        }
    }
}
