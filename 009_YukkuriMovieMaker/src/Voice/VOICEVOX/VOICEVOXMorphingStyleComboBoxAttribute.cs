/*
 * Supplies the property editor for a VOICEVOX morphing-style choice. It creates a combo box, fills
 * it from the speaker's morphing styles and binds the selected ID to the edited item properties.
 * When the choice changes, each bound VoiceItem has IsHatsuonChanged set. A static list shared by
 * every instance pairs each combo box with its properties so the change handler can find them.
 * SetBindings adds that pair and subscribes the handler, and ClearBindings must undo both.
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

namespace YukkuriMovieMaker.Voice.VOICEVOX
{
    class VOICEVOXMorphingStyleComboBoxAttribute : PropertyEditorAttribute2, IPropertyEditorForVoiceParameterAttribute
    {
        /// <summary>
        /// Static, so entries from every instance and every editor live in one list until
        /// ClearBindings removes them.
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
            // Without a VOICEVOX speaker, the combo box stays empty and unbound, and it is never
            // added to the list.
            if (VoiceDescription?.Speaker is not VOICEVOXVoiceSpeaker speaker)
            {
                return;
            }
            combobox.ItemsSource = speaker.MorphingStyles;
            // The combo box shows each style's Name, while its Value is the style's ID, which is
            // what gets bound.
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
            // Removes every entry for this combo box, including duplicates left by repeated
            // SetBindings calls.
            boundControls.RemoveAll(t => t.Item1 == combobox);
        }

        private void Combobox_ValueChanged(object? sender, EventArgs e)
        {
            if (sender is not CommonComboBox combobox)
            {
                return;
            }
            var pair = boundControls.FirstOrDefault(t => t.Item1 == combobox);
            // FirstOrDefault on a tuple yields (null, null) when there is no match, so an
            // unregistered combo box ends the handler here.
            if (pair.Item1 is null && pair.Item2 is null)
            {
                return;
            }
            // Item properties whose item is not a VoiceItem are skipped.
            var items = pair.Item2.Select(x => x.Item).OfType<VoiceItem>();
            foreach (var item in items)
            {
                item.IsHatsuonChanged = true;
            }
        }
    }
}
