/*
 * Describes one enum member for EnumComboBox: its parsed value, plus the display name,
 * description, order and visibility read from its DisplayAttribute. When the attribute or a
 * setting is absent, the member name, the member name, zero and true are used instead.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using YukkuriMovieMaker.ItemEditor;

namespace YukkuriMovieMaker.Controls
{
    class EnumComboBoxItemViewModel
    {
        public object Value { get; }
        public string Display { get; }
        public string Description { get; }
        public bool IsYMM4Only { get; }
        public bool IsVisible { get; }
        public int Order { get; }

        public EnumComboBoxItemViewModel(Type enumType, string name)
        {
            // name must be one of the enum's member names, such as those from GetEnumNames; the
            // null-forgiving operator assumes the field exists.
            var field = enumType.GetField(name)!;
            var displayAttribute = field.GetCustomAttributes(typeof(DisplayAttribute), false).FirstOrDefault() as DisplayAttribute;
            var ymm4OnlyAttribute = field.GetCustomAttributes(typeof(YMM4OnlyAttribute), false).FirstOrDefault() as YMM4OnlyAttribute;

            var value = Enum.Parse(enumType, name);
            Value = value;
            Display = displayAttribute?.GetName() ?? value.ToString() ?? string.Empty;
            Description = displayAttribute?.GetDescription() ?? value.ToString() ?? string.Empty;
            IsVisible = displayAttribute?.GetAutoGenerateField() ?? true;
            Order = displayAttribute?.GetOrder() ?? 0;
            IsYMM4Only = ymm4OnlyAttribute?.IsYMM4Only ?? false;
        }
    }
}
