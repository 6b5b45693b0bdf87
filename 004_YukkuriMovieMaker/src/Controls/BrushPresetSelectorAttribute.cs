/*
 * Property-editor attribute that creates a BrushPresetSelector and passes it the Brush objects
 * that own the edited properties.
 */
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Brush;

namespace YukkuriMovieMaker.Controls
{
    public class BrushPresetSelectorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create()
        {
            return new BrushPresetSelector();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            // Owners that are not Brush are dropped; when none are left, SetBrushes is not called
            // and the control keeps the brushes it had before.
            var brushes = itemProperties.Select(p => p.PropertyOwner).OfType<Plugin.Brush.Brush>().ToArray();
            if (brushes.Length != 0)
            {
                ((BrushPresetSelector)control).SetBrushes(brushes);
            }
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((BrushPresetSelector)control).ClearBrushes();
        }
    }
}
