/*
 * Provides the property-editor attribute that creates a DirectorySelector for a property and
 * connects its Value to the edited items.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Player.Video;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class DirectorySelectorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new DirectorySelector();

        /// <summary>
        /// Binds Value to the binding that ItemPropertiesBinding.Create2 builds from the item
        /// properties. Value binds two-way by default, so a chosen folder flows back to the items.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((DirectorySelector)control).SetBinding(DirectorySelector.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        /// <summary>
        /// Clearing only ValueProperty is enough, because that is the only binding SetBindings
        /// adds.
        /// </summary>
        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, DirectorySelector.ValueProperty);
        }
    }
}
