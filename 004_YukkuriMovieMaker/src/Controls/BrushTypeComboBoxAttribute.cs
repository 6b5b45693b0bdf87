/*
 * Fills a CommonComboBox with one entry per loaded brush plugin and binds its Value to the edited
 * properties. The selected value path is the plugin's Type, so the edited property receives a
 * Type, not a plugin instance. ClearBindings undoes every setting that SetBindings made.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Brush;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Property-editor attribute that shows the installed brush plugins in a CommonComboBox and
    /// binds the chosen plugin type to the edited items.
    /// </summary>
    public class BrushTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Only controls made by Create are accepted; any other control raises
            // ArgumentException.
            if (control is not CommonComboBox comboBox) throw new ArgumentException(null, nameof(control));

            // The list is rebuilt on every call from PluginLoader.BrushPlugins as it stands at
            // that moment.
            comboBox.ItemsSource = PluginLoader.BrushPlugins.Select(x => new BrushTypeAndName(x)).ToList();
            comboBox.DisplayMemberPath = nameof(BrushTypeAndName.Name);
            comboBox.SelectedValuePath = nameof(BrushTypeAndName.Type);
            comboBox.GroupNameMemberPath = nameof(BrushTypeAndName.GroupName);
            comboBox.SortKeyMemberPath = nameof(BrushTypeAndName.SortKey);
            control.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox comboBox) throw new ArgumentException(null, nameof(control));

            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            comboBox.ItemsSource = null;
            comboBox.DisplayMemberPath = null;
            comboBox.SelectedValuePath = null;
            comboBox.GroupNameMemberPath = null;
            comboBox.SortKeyMemberPath = null;
        }

        /// <summary>
        /// A snapshot of one plugin taken when the list is built. Type is the plugin object's
        /// runtime type, and GroupName and SortKey supply the combo box's grouping and sorting
        /// paths.
        /// </summary>
        private class BrushTypeAndName(IBrushPlugin plugin)
        {
            public Type Type { get; } = plugin.GetType();
            public string Name { get; } = plugin.Name;
            public string? GroupName { get; } = plugin.DefaultGroupName;
            public double SortKey { get; } = plugin.DefaultOrder;
        }
    }
}
