/*
 * Fills a CommonComboBox with one entry per loaded shape plugin and binds the combo's Value to the
 * edited items, so the chosen entry's plugin Type becomes the property value. Each entry exposes a
 * name, a flag taken from the plugin's exo mask support, and a favorite flag stored by type name
 * in the shape settings. ClearBindings undoes every setting that SetBindings made.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class MaskShapeTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not CommonComboBox commonComboBox)
            {
                // A control that was not made by Create throws here and in ClearBindings instead
                // of being skipped.
                throw new ArgumentException(null, nameof(control));
            }

            // The list is a snapshot taken when the binding is set up; plugins added later appear
            // only after SetBindings runs again.
            commonComboBox.ItemsSource = PluginLoader.ShapePlugins.Select(x => new ShapeTypeAndName(x)).ToList();
            commonComboBox.DisplayMemberPath = nameof(ShapeTypeAndName.Name);
            commonComboBox.SelectedValuePath = nameof(ShapeTypeAndName.Type);
            commonComboBox.IsYMM4OnlyMemberPath = nameof(ShapeTypeAndName.IsYMM4Only);
            commonComboBox.IsFavoriteMemberPath = nameof(ShapeTypeAndName.IsFavorite);
            _ = commonComboBox.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox commonComboBox)
            {
                throw new ArgumentException(null, nameof(control));
            }

            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            commonComboBox.ItemsSource = null;
            commonComboBox.DisplayMemberPath = null;
            commonComboBox.SelectedValuePath = null;
            commonComboBox.IsYMM4OnlyMemberPath = null;
            commonComboBox.IsFavoriteMemberPath = null;
        }

        // コンボボックスに表示するために利用する実験的なクラス
        class ShapeTypeAndName(IShapePlugin plugin)
        {
            public Type Type { get; } = plugin.GetType();

            public string Name { get; } = plugin.Name;

            /// <summary>
            /// True only when IsExoMaskSupported is exactly false.
            /// </summary>
            public bool IsYMM4Only { get; } = plugin.IsExoMaskSupported == false;

            public bool IsFavorite
            {
                // Read from the settings on every access rather than cached, and keyed by the
                // type's full name.
                get => SettingsBase<ShapeSettings>.Default.Favorites.Contains(Type.FullName!);
                // The result of Add or Remove is assigned back to Favorites instead of changing
                // the collection in place, so the settings receive a new value.
                set => SettingsBase<ShapeSettings>.Default.Favorites = value ? SettingsBase<ShapeSettings>.Default.Favorites.Add(Type.FullName!) : SettingsBase<ShapeSettings>.Default.Favorites.Remove(Type.FullName!);
            }
        }
    }
}
