/*
 * Property-editor attribute that creates a FontComboBox and binds its Font property to all the
 * selected item properties through one combined binding; ClearBindings removes it.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class FontComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new FontComboBox();
        }

        /// <summary>
        /// Every item is bound, with no filtering like the file selector uses.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((FontComboBox)control).SetBinding(FontComboBox.FontProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FontComboBox.FontProperty);
        }
    }
}
