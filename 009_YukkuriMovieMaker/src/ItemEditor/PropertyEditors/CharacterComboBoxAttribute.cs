/*
 * Sets up a shared combo box for choosing a character. Its list comes from the global character
 * settings and is shown by name, and its value is bound to the edited item properties.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.ItemEditor.PropertyEditors
{
    /// <summary>
    /// Chooses an item's character among the characters of the settings; a choice is one edit.
    /// </summary>
    public class CharacterComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new CommonComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            var c = (CommonComboBox)control;
            c.DisplayMemberPath = nameof(Project.Character.Name);
            // The box binds to the Characters property of the settings object instead of taking
            // the list once, so a replaced Characters collection also reaches the box.
            c.SetBinding(CommonComboBox.ItemsSourceProperty, new Binding(nameof(CharacterSettings.Characters)) { Source = CharacterSettings.Default });
            c.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            // Both bindings made in SetBindings are cleared, so the control keeps no link to the
            // edited items or to the settings.
            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            BindingOperations.ClearBinding(control, CommonComboBox.ItemsSourceProperty);
        }
    }
}
