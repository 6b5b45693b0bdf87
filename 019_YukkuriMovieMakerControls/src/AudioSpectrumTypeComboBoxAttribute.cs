/*
 * Lists the loaded audio spectrum plugins in a CommonComboBox and binds the chosen plugin type to
 * the edited properties. SetBindings fills the list from PluginLoader and sets which members to
 * show, to store as the value and to flag as YMM4-only. It then binds ValueProperty through
 * ItemPropertiesBinding.Create2. ClearBindings removes that binding first, then resets those
 * settings. Both methods throw ArgumentException for any other control type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class AudioSpectrumTypeComboBoxAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new CommonComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not CommonComboBox cb)
            {
                throw new ArgumentException(null, nameof(control));
            }
            // A fresh list is built on every SetBindings call, so plugins loaded later show up
            // only after rebinding.
            cb.ItemsSource =
                PluginLoader.AudioSpectrumPlugins
                    .Select(x => new TypeAndName(x))
                    .ToList();
            cb.DisplayMemberPath = nameof(TypeAndName.Name);
            cb.SelectedValuePath = nameof(TypeAndName.Type);
            cb.IsYMM4OnlyMemberPath = nameof(TypeAndName.IsYMM4Only);

            var binding = ItemPropertiesBinding.Create2(itemProperties);

            cb.SetBinding(CommonComboBox.ValueProperty, binding);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox cb)
            {
                throw new ArgumentException(null, nameof(control));
            }
            BindingOperations.ClearBinding(control, CommonComboBox.ValueProperty);
            cb.ItemsSource = null;
            cb.DisplayMemberPath = null;
            cb.SelectedValuePath = null;
            cb.IsYMM4OnlyMemberPath = null;
        }

        /// <summary>
        /// One entry per plugin holds its name and its runtime type, which becomes the bound value.
        /// It is marked YMM4-only when IsExoShapeSupported is false.
        /// </summary>
        public class TypeAndName
        {
            public TypeAndName(IAudioSpectrumPlugin plugin)
            {
                Name = plugin.Name;
                Type = plugin.GetType();
                IsYMM4Only = !plugin.IsExoShapeSupported;
            }
            public string Name { get; }
            public Type Type { get; }

            public bool IsYMM4Only { get; }
        }
    }
}
