/*
 * Supplies a property editor that shows the current COEIROINK v2 speaker's styles in a combo box
 * and binds the chosen style ID to the edited properties. SetBindings fills the box from the
 * speaker and records the box with its properties in a shared list, and ClearBindings undoes both.
 * When the value changes, the handler finds the box's entry and sets IsHatsuonChanged on each
 * VoiceItem behind those properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Voice
{
    internal class COEIROINK2StyleComboBoxAttribute : PropertyEditorAttribute2, IPropertyEditorForVoiceParameterAttribute
    {
        private VoiceDescription? voiceDescription = null;
        public VoiceDescription? VoiceDescription
        {
            get => voiceDescription;
            set => Set(ref voiceDescription, value);
        }

        public override FrameworkElement? Create() => new CommonComboBox();

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not CommonComboBox combobox) { return; }
            // If there is no description, or its speaker is not a COEIROINK2VoiceSpeaker, the box
            // is left empty and unregistered, so value changes will not flag any item.
            if (VoiceDescription?.Speaker is not COEIROINK2VoiceSpeaker speaker) { return; }

            combobox.ItemsSource = speaker.Styles;
            combobox.DisplayMemberPath = nameof(COEIROINK2Style.StyleName);
            // The items show StyleName, but the bound value is StyleId, which is what the Style
            // parameter stores.
            combobox.SelectedValuePath = nameof(COEIROINK2Style.StyleId);
            combobox.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
            combobox.ValueChanged += Combobox_ValueChanged;

            // This registration is the only way Combobox_ValueChanged can reach the item
            // properties of a given box.
            boundControls.Add((combobox, itemProperties));
        }
        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox combobox) { return; }

            BindingOperations.ClearBinding(combobox, CommonComboBox.ValueProperty);
            combobox.ItemsSource = null;
            combobox.DisplayMemberPath = null;
            combobox.SelectedValuePath = null;
            combobox.ValueChanged -= Combobox_ValueChanged;

            // Removes every entry for this box, so a box that was bound more than once leaves
            // nothing behind.
            boundControls.RemoveAll(t => t.Item1 == combobox);
        }

        private void Combobox_ValueChanged(object? sender, EventArgs e)
        {
            if (sender is not CommonComboBox box) { return; }
            var (comboBox, itemProperties) = boundControls.FirstOrDefault(t => t.Item1 == box);
            // An unregistered box makes FirstOrDefault return a tuple of two nulls, and the
            // handler stops here.
            if (comboBox is null && itemProperties is null) { return; }

            foreach (var item in itemProperties.Select(x => x.Item).OfType<VoiceItem>())
            {
                item.IsHatsuonChanged = true;
            }
        }

        /// <summary>
        /// The list is static, so all instances of this attribute share it, and an entry stays
        /// until ClearBindings removes it.
        /// </summary>
        private static readonly List<(CommonComboBox, ItemProperty[])> boundControls = [];
    }
}
