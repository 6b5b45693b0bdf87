/*
 * Property editor attribute that creates an EnumComboBox, passes it the enum type and order rule,
 * and binds its Value to the edited properties. Without an argument, items are ordered by display
 * order.
 */
using System.Linq;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// コンボボックス(Enum版)
    /// </summary>
    public class EnumComboBoxAttribute : PropertyEditorAttribute2
    {
        public EnumComboBoxItemOrderRule OrderRule
        {
            get;
        }

        public EnumComboBoxAttribute() : this(EnumComboBoxItemOrderRule.DisplayOrder)
        {
        }

        public EnumComboBoxAttribute(EnumComboBoxItemOrderRule orderRule)
        {
            OrderRule = orderRule;
        }

        public override FrameworkElement Create() => new EnumComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (EnumComboBox)control;
            // The enum type comes from the first property, and only properties of that same type
            // are included in the binding.
            var enumType = itemProperties[0].PropertyInfo.PropertyType;
            c.EnumType = enumType;
            c.SetBinding(EnumComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties.Where(x => x.PropertyInfo.PropertyType == enumType).ToArray()));
            c.OrderRule = OrderRule;
        }

        public override void ClearBindings(FrameworkElement control)
        {
            var c = (EnumComboBox)control;
            BindingOperations.ClearBinding(c, EnumComboBox.ValueProperty);
            // Setting EnumType to null triggers the control's rebuild, which returns early because
            // no type is set.
            c.EnumType = null!;
        }
    }
}
