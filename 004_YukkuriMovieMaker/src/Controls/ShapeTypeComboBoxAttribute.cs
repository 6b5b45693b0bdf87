/*
 * Builds the property-editor combo box for choosing a shape plugin. Create makes a CommonComboBox,
 * and SetBindings fills it with one ShapeTypeAndName per loaded shape plugin. SetBindings also
 * points the box's member paths at the wrapper's properties, hands it the favorite and
 * group-expansion settings from ShapeSettings.Default, and binds its Value to the item properties.
 * ClearBindings undoes each of those assignments. The wrapper reads favorites, group names and
 * sort keys from the settings on every access, keyed by the plugin type's full name.
 */
using System;
using System.Collections.Generic;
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
        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Only the CommonComboBox returned by Create is accepted; any other control throws
            // ArgumentException.
            if (control is not CommonComboBox comboBox) throw new ArgumentException(null, nameof(control));

            // ToList takes a snapshot of the plugin list at the time of this call.
            comboBox.ItemsSource = PluginLoader.ShapePlugins.Select(x => new ShapeTypeAndName(x)).ToList();
            comboBox.DisplayMemberPath = nameof(ShapeTypeAndName.Name);
            // The selected value is the plugin's runtime Type, so the bound property receives a
            // Type rather than a display name.
            comboBox.SelectedValuePath = nameof(ShapeTypeAndName.Type);
            comboBox.IsYMM4OnlyMemberPath = nameof(ShapeTypeAndName.IsYMM4Only);
            comboBox.IsFavoriteMemberPath = nameof(ShapeTypeAndName.IsFavorite);
            comboBox.GroupNameMemberPath = nameof(ShapeTypeAndName.GroupName);
            comboBox.SortKeyMemberPath = nameof(ShapeTypeAndName.SortKey);
            comboBox.FavoriteDisplayModeGetter = () => ShapeSettings.Default.FavoriteDisplayMode;
            comboBox.IsGroupExpandedGetter = ShapeSettings.Default.IsGroupExpanded;
            comboBox.IsGroupExpandedSetter = ShapeSettings.Default.SetGroupExpanded;
            control.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox comboBox) throw new ArgumentException(null, nameof(control));

            // Every assignment made in SetBindings is reset here, and then the control keeps no
            // references to the settings or the plugins.
            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            comboBox.ItemsSource = null;
            comboBox.DisplayMemberPath = null;
            comboBox.SelectedValuePath = null;
            comboBox.IsYMM4OnlyMemberPath = null;
            comboBox.IsFavoriteMemberPath = null;
            comboBox.GroupNameMemberPath = null;
            comboBox.SortKeyMemberPath = null;
            comboBox.FavoriteDisplayModeGetter = null;
            comboBox.IsGroupExpandedGetter = null;
            comboBox.IsGroupExpandedSetter = null;
        }

        /// <summary>
        /// Wraps one shape plugin and exposes the properties that the combo box's member paths
        /// name.
        /// </summary>
        private class ShapeTypeAndName
        {
            private readonly IShapePlugin plugin;
            public ShapeTypeAndName(IShapePlugin plugin)
            {
                this.plugin = plugin;
                Type = plugin.GetType();
                Name = plugin.Name;
                // A shape counts as YMM4-only exactly when the plugin reports no exo shape
                // support.
                IsYMM4Only = !plugin.IsExoShapeSupported;
            }

            public Type Type { get; }
            public string Name { get; }
            public bool IsYMM4Only { get; }

            public bool IsFavorite
            {
                get
                {
                    // The full type name can be null for some types, and the null-forgiving
                    // operator assumes it is not.
                    return ShapeSettings.Default.Favorites.Contains(Type.FullName!);
                }
                set
                {
                    // Add and Remove return the resulting collection, which is assigned back to
                    // the setting.
                    ShapeSettings.Default.Favorites = value
                        ? ShapeSettings.Default.Favorites.Add(Type.FullName!)
                        : ShapeSettings.Default.Favorites.Remove(Type.FullName!);
                }
            }

            /// <summary>
            /// This is read from the settings on each access, and the plugin's default group name
            /// is passed in as well.
            /// </summary>
            public string GroupName => ShapeSettings.Default.GetGroupName(Type.FullName!, plugin.DefaultGroupName);

            /// <summary>
            /// Like GroupName, this is computed on each read, and the plugin's DefaultOrder is
            /// passed along with the type name.
            /// </summary>
            public double SortKey => ShapeSettings.Default.GetOrderKey(Type.FullName!, plugin.DefaultOrder);
        }
    }
}
