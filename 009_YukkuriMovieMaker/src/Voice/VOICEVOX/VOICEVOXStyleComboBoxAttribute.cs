/*
 * Supplies the property editor for a VOICEVOX style ID. It creates a combo box, fills it from the
 * speaker's Styles and binds the chosen ID to the edited item properties. A change of choice sets
 * IsHatsuonChanged on each bound VoiceItem. A static list shared across instances links each combo
 * box to its properties for the handler. SetBindings registers the pair and subscribes the
 * handler, and ClearBindings removes both.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Plugin.Voice;
using YukkuriMovieMaker.Views.Converters;
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    class VOICEVOXStyleComboBoxAttribute : PropertyEditorAttribute2, IPropertyEditorForVoiceParameterAttribute
    {
        /// <summary>
        /// Shared by all instances, so a combo box stays here until ClearBindings runs for it.
        /// </summary>
        private static readonly List<(CommonComboBox, ItemProperty[])> boundControls = [];

        private VoiceDescription voiceDescription;
        public VoiceDescription VoiceDescription
        {
            get => voiceDescription; set => Set(ref voiceDescription, value);
        }

        public override FrameworkElement Create()
        {
            return new CommonComboBox();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not CommonComboBox combobox)
            {
                return;
            }
            // If the voice is not backed by a VOICEVOX speaker, nothing is bound or registered.
            if (VoiceDescription?.Speaker is not VOICEVOXVoiceSpeaker speaker)
            {
                return;
            }
            combobox.ItemsSource = speaker.Styles;
            // Shows each style by Name and uses its ID as the bound value, as StyleID expects.
            combobox.DisplayMemberPath = "Name";
            combobox.SelectedValuePath = "ID";
            combobox.SetBinding(CommonComboBox.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
            combobox.ValueChanged += Combobox_ValueChanged;
            boundControls.Add((combobox, itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            if (control is not CommonComboBox combobox)
            {
                return;
            }
            BindingOperations.ClearBinding(combobox, CommonComboBox.ValueProperty);
            combobox.ItemsSource = null;
            combobox.DisplayMemberPath = null;
            combobox.SelectedValuePath = null;
            combobox.ValueChanged -= Combobox_ValueChanged;
            // Drops every entry for this combo box, so a later ValueChanged event finds nothing.
            boundControls.RemoveAll(t => t.Item1 == combobox);
        }

        private void Combobox_ValueChanged(object? sender, EventArgs e)
        {
            if (sender is not CommonComboBox combobox)
            {
                return;
            }
            var pair = boundControls.FirstOrDefault(t => t.Item1 == combobox);
            // An unmatched lookup returns the default tuple with both parts null, and the handler
            // stops.
            if (pair.Item1 is null && pair.Item2 is null)
            {
                return;
            }
            // Only items that are VoiceItem instances get the flag, and the rest are ignored.
            var items = pair.Item2.Select(x => x.Item).OfType<VoiceItem>();
            foreach (var item in items)
            {
                item.IsHatsuonChanged = true;
            }
        }
    }
}
