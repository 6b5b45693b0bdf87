/*
 * Property-editor attribute that places a VideoEffectSelector in the editor. Create builds the
 * control. SetBindings binds it two-way to the edited property and passes the item properties in.
 * ClearBindings undoes both.
 */
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls {
    public class VideoEffectSelectorAttribute : PropertyEditorAttribute2 {
        public bool IsEffectItem { get; set; }

        public override FrameworkElement Create() {
            return new VideoEffectSelector();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties) {
            if (control is not VideoEffectSelector ves) {
                return;
            }

            // Only the first item property drives the binding, and an empty array throws here.
            var itemProperty = itemProperties[0].PropertyInfo;
            var obj = itemProperties[0].PropertyOwner;
            ves.SetBinding(VideoEffectSelector.EffectsProperty, new Binding(itemProperty.Name) { Source = obj, Mode = BindingMode.TwoWay });

            ves.IsEffectItem = IsEffectItem;
            ves.ItemProperties = itemProperties;
            // Called after IsEffectItem and ItemProperties are assigned, so both are already set
            // when it runs.
            ves.SelectFirstItem();
        }

        public override void ClearBindings(FrameworkElement control) {
            if (control is not VideoEffectSelector ves) {
                return;
            }
            ves.ItemProperties = null;
            BindingOperations.ClearBinding(control, VideoEffectSelector.EffectsProperty);
        }

        public override PropertyEditorSize PropertyEditorSize { get; set; } = PropertyEditorSize.Double;
    }
}
