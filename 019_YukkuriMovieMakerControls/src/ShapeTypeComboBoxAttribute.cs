/*
 * Supplies a property-editor combo box that lists every loaded shape plugin and binds the chosen
 * plugin Type to the edited item properties. SetBindings wraps each plugin in a small row object
 * that exposes its display name, its Type as the selected value, a flag for shapes without exo
 * support, and a favorite flag kept in the shared shape settings. ClearBindings undoes each of
 * these settings. Both methods need the CommonComboBox that Create returns and throw
 * ArgumentException for any other control.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class ShapeTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        private class ShapeTypeAndName(IShapePlugin plugin)
        {
            public Type Type { get; } = plugin.GetType();
            public string Name { get; } = plugin.Name;
            /// <summary>
            /// True when the plugin reports no exo shape support.
            /// </summary>
            public bool IsYMM4Only { get; } = !plugin.IsExoShapeSupported;
            /// <summary>
            /// Not cached: each read checks the shared settings by the type's full name, so every
            /// row for the same type shows the same state.
            /// </summary>
            public bool IsFavorite
            {
                get => ShapeSettings.Default.Favorites.Contains(Type.FullName);
                // The result of Add or Remove is assigned back to Favorites, so the change lands
                // in the shared settings rather than in this row.
                set => ShapeSettings.Default.Favorites = value ? ShapeSettings.Default.Favorites.Add(Type.FullName!) : ShapeSettings.Default.Favorites.Remove(Type.FullName!);
            }
        }

        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not CommonComboBox comboBox)
            {
                throw new ArgumentException(null, nameof(control));
            }
            // ToList builds the rows once, so Type, Name and IsYMM4Only are fixed when binding
            // happens; IsFavorite still reads the settings on each access.
            comboBox.ItemsSource = PluginLoader.ShapePlugins.Select(x => new ShapeTypeAndName(x)).ToList();
            comboBox.DisplayMemberPath = nameof(ShapeTypeAndName.Name);
            comboBox.SelectedValuePath = nameof(ShapeTypeAndName.Type);
            comboBox.IsYMM4OnlyMemberPath = nameof(ShapeTypeAndName.IsYMM4Only);
            comboBox.IsFavoriteMemberPath = nameof(ShapeTypeAndName.IsFavorite);
            control.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox comboBox)
            {
                throw new ArgumentException(null, nameof(control));
            }
            // The value binding is removed before the items and member paths are reset.
            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            comboBox.ItemsSource = null;
            comboBox.DisplayMemberPath = null;
            comboBox.SelectedValuePath = null;
            comboBox.IsYMM4OnlyMemberPath = null;
            comboBox.IsFavoriteMemberPath = null;
        }
    }
}
