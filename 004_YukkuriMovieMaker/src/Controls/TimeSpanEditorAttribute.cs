/*
 * Attaches a TimeSpanEditor to a property. SetBindings takes Min, Max and DefaultValue from the
 * first item property's range and default-value attributes and the slider defaults from the
 * DefaultMin and DefaultMax strings, then binds Value to the item properties. A small command
 * class beside it stores the chosen editor mode in the control settings.
 */
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Settings;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class TimeSpanEditorAttribute : PropertyEditorAttribute2
    {
        public string DefaultMin { get; set; } = "00:00:00.00";
        public string DefaultMax { get; set; } = "00:01:00.00";

        public override FrameworkElement Create()
        {
            return new TimeSpanEditor();
        }
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not TimeSpanEditor editor) return;

            // Only the first item property is read for the range and the default. Without the
            // attribute, a TimeSpanRangeAttribute or TimeSpanDefaultValueAttribute is used
            // instead. The casts below throw if these carry anything other than TimeSpan.
            var attribute = itemProperties[0].PropertyInfo.GetCustomAttribute<RangeAttribute>() ?? new TimeSpanRangeAttribute();
            var defaultAttribute = itemProperties[0].PropertyInfo.GetCustomAttribute<DefaultValueAttribute>() ?? new TimeSpanDefaultValueAttribute();

            // Called for its side effect: a RangeAttribute built from strings and a type converts
            // Minimum and Maximum to that type on its first validation, so the casts below see
            // TimeSpan values.
            attribute.IsValid(TimeSpan.Zero);
            // Min and Max are set as plain values, not bindings, so they stay as read here.
            editor.Min = (TimeSpan)attribute.Minimum;
            editor.Max = (TimeSpan)attribute.Maximum;

            editor.DefaultValue = (TimeSpan)defaultAttribute.Value;

            editor.DefaultMin = GetDefaultMin();
            editor.DefaultMax = GetDefaultMax();

            editor.SetBinding(TimeSpanEditor.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));

        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, TimeSpanEditor.ValueProperty);
        }
        /// <summary>
        /// TryParse uses the current culture. Text it cannot read falls back to zero here and to
        /// one minute in GetDefaultMax, matching the editor's own property defaults.
        /// </summary>
        public TimeSpan GetDefaultMin()
        {
            if (!TimeSpan.TryParse(DefaultMin, out var time))
            {
                return TimeSpan.Zero;
            }
            return time;
        }
        public TimeSpan GetDefaultMax()
        {
            if (!TimeSpan.TryParse(DefaultMax, out var time))
            {
                return TimeSpan.FromMinutes(1);
            }
            return time;
        }
    }

    public class TimeSpanEditorCommands
    {
        /// <summary>
        /// Always executable. The parameter must be a boxed FrameNumberEditorMode, or the cast
        /// throws.
        /// </summary>
        public static ICommand ChangeModeCommand { get; } = new ActionCommand(
            _ => true,
            x => SettingsBase<ControlSettings>.Default.TimeSpanEditor.Mode = (FrameNumberEditorMode)x);
    }
}
