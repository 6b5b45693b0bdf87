/*
 * Provides a property editor that shows one toggle button per mora and lets the user set each
 * mora's tone to high or low. The attribute creates the editor and attaches it to the first edited
 * property. The editor listens to the property owner's PropertyChanged and rebuilds its buttons
 * whenever that property changes. A click writes back a new immutable list with only that mora's
 * tone changed, wrapped in BeginEdit and EndEdit.
 */
using System.Collections.Immutable;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Voice.StyleBertVits2
{
    /// <summary>
    /// Edits the tones of the moras: one toggle per mora, pressed for a high tone. Each click
    /// replaces the list through the property, so it is one undoable edit.
    /// </summary>
    class StyleBertVits2ToneEditorAttribute : PropertyEditorAttribute2
    {
        public override FrameworkElement Create() => new StyleBertVits2ToneEditor();

        /// <summary>
        /// Only itemProperties[0] is attached. When several items are edited together, the buttons
        /// show and change only the first item's tones.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ((StyleBertVits2ToneEditor)control).Attach(itemProperties[0]);
        }

        public override void ClearBindings(FrameworkElement control)
        {
            ((StyleBertVits2ToneEditor)control).Detach();
        }
    }

    class StyleBertVits2ToneEditor : WrapPanel, IPropertyEditorControl
    {
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        ItemProperty? property;

        /// <summary>
        /// Detach runs first, so attaching again unsubscribes the previous owner and never leaves
        /// two PropertyChanged handlers. The handler is subscribed before Rebuild, so a change made
        /// after this point is not missed.
        /// </summary>
        public void Attach(ItemProperty itemProperty)
        {
            Detach();
            property = itemProperty;
            if (property.PropertyOwner is INotifyPropertyChanged owner)
                owner.PropertyChanged += Owner_PropertyChanged;
            Rebuild();
        }

        public void Detach()
        {
            if (property?.PropertyOwner is INotifyPropertyChanged owner)
                owner.PropertyChanged -= Owner_PropertyChanged;
            property = null;
            Children.Clear();
        }

        void Owner_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == property?.PropertyInfo.Name)
                Rebuild();
        }

        /// <summary>
        /// Falls back to an empty list when nothing is attached or when the property holds
        /// something other than an ImmutableList of tones. In both cases Rebuild then makes no
        /// buttons.
        /// </summary>
        ImmutableList<StyleBertVits2MoraTone> Tones => property?.PropertyInfo.GetValue(property.PropertyOwner) as ImmutableList<StyleBertVits2MoraTone> ?? [];

        void Rebuild()
        {
            Children.Clear();
            var tones = Tones;
            for (int i = 0; i < tones.Count; i++)
            {
                // The loop variable is copied because a for loop's variable is shared by every
                // closure created inside it. Without the copy, every button would see the final
                // value, tones.Count.
                var index = i;
                // Any non-zero tone counts as pressed, so a stored 2 shows as high. After a click
                // it is written back as 1.
                var button = new ToggleButton { Content = tones[i].Mora, IsChecked = tones[i].Tone != 0, MinWidth = 24 };
                button.Click += (s, e) =>
                {
                    if (property is null)
                        return;
                    var current = Tones;
                    // The list is read again when the click happens and may have shrunk since the
                    // buttons were built. In that case the click is ignored.
                    if (index >= current.Count)
                        return;
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                    // By the time Click is raised, the ToggleButton has already flipped IsChecked,
                    // so the new state decides between 1 and 0. If the owner raises
                    // PropertyChanged for this property, Rebuild replaces all buttons.
                    property.SetValue(current.SetItem(index, current[index] with { Tone = button.IsChecked == true ? 1 : 0 }));
                    EndEdit?.Invoke(this, EventArgs.Empty);
                };
                Children.Add(button);
            }
        }
    }
}
