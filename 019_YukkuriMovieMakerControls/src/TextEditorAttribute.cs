/*
 * Supplies the text editor used for text properties. The attribute creates a TextEditor and copies
 * its line break, input method and maximum height settings onto it. It then binds the editor's
 * Text to every selected property whose own TextEditorAttribute has matching settings.
 * TimeSpanTextEditorAttribute is a preset for single-line input that is committed on focus loss,
 * and TextEditorSettings holds a serializable wrapping preference together with a boolean view of
 * it.
 */
using ICSharpCode.AvalonEdit;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Views.Converters;
using IOPath = System.IO.Path;

namespace YukkuriMovieMaker.Controls
{
    public class TextEditorAttribute : PropertyEditorAttribute2
    {

        public override FrameworkElement Create()
        {
            return new TextEditor();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            ArgumentNullException.ThrowIfNull(control);
            if (control is not TextEditor editor)
            {
                throw new ArgumentException("control must be " + nameof(TextEditor));
            }

            editor.AcceptsReturn = AcceptsReturn;
            editor.IsIMEEnabled = IsInputMethodEnabled;
            editor.MaxHeight = MaxHeight;

            var binding = ItemPropertiesBinding.Create2(GetTargetItemProperties(itemProperties).ToArray());

            binding.UpdateSourceTrigger = UpdateSourceTrigger;
            // ValidatesOnExceptions turns exceptions thrown while writing to the source into
            // validation errors instead of letting them propagate.
            binding.ValidatesOnExceptions = true;
            control.SetBinding(TextEditor.TextProperty, binding);
        }
        /// <summary>
        /// Keeps the items whose TextEditorAttribute, or a derived attribute, matches this one on
        /// AcceptsReturn, IsInputMethodEnabled and UpdateSourceTrigger; MaxHeight is not compared,
        /// and a property with no such attribute is dropped. Example: a plain TextEditorAttribute
        /// (multi-line, IME on, PropertyChanged) and a TimeSpanTextEditorAttribute differ on all
        /// three settings, so they never share one binding.
        /// </summary>
        private IEnumerable<ItemProperty> GetTargetItemProperties(ItemProperty[] itemProperties)
        {
            foreach (var item in itemProperties)
            {
                var attribute = item.PropertyInfo.GetCustomAttribute<TextEditorAttribute>();
                if (attribute is not null
                    && attribute.AcceptsReturn == AcceptsReturn
                    && attribute.IsInputMethodEnabled == IsInputMethodEnabled
                    && attribute.UpdateSourceTrigger == UpdateSourceTrigger)
                {
                    yield return item;
                }
            }
        }

        public override void ClearBindings(FrameworkElement control)
        {
            System.Windows.Data.BindingOperations.ClearBinding(control, TextEditor.TextProperty);
        }

        public override PropertyEditorSize PropertyEditorSize { get; set; } = PropertyEditorSize.FullWidth;
        public bool AcceptsReturn { get; set; } = true;
        public UpdateSourceTrigger UpdateSourceTrigger { get; set; } = UpdateSourceTrigger.PropertyChanged;
        public bool IsInputMethodEnabled { get; set; } = true;
        public double MaxHeight { get; set; } = 100;
    }
    /// <summary>
    /// Preset for single-line input with the input method off; the value is written back only when
    /// focus leaves the editor.
    /// </summary>
    public class TimeSpanTextEditorAttribute : TextEditorAttribute
    {
        public TimeSpanTextEditorAttribute()
        {
            AcceptsReturn = false;
            UpdateSourceTrigger = UpdateSourceTrigger.LostFocus;
            IsInputMethodEnabled = false;
        }
    }

    public class TextEditorSettings : Bindable
    {
        private TextWrapping textWrapping = TextWrapping.Wrap;

        /// <summary>
        /// テキストの折り返し
        /// </summary>
        public TextWrapping TextWrapping
        {
            get => textWrapping;
            // IsTextWrapping is named as well, because its value is derived from this one.
            set => Set(ref textWrapping, value, nameof(TextWrapping), nameof(IsTextWrapping));
        }
        /// <summary>
        /// テキストの折り返し
        /// </summary>
        [JsonIgnore]
        public bool IsTextWrapping
        {
            // Excluded from JSON, so only TextWrapping is saved; true maps to Wrap, and false maps
            // to NoWrap.
            get => TextWrapping == TextWrapping.Wrap;
            set => TextWrapping = value ? TextWrapping.Wrap : TextWrapping.NoWrap;
        }
    }
}
