/*
 * Supplies the attribute that creates a FrameNumberEditor, copies limits and a default value from
 * annotations on the edited property, and binds the editor's Value to the edited items. It also
 * provides a shared command that stores a FrameNumberEditorMode in the global control settings.
 */
using System.Reflection;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class FrameNumberEditorAttribute : PropertyEditorAttribute2
    {
        public int DefaultMax { get; set; } = 3600;

        public int DefaultMin { get; set; }

        public override FrameworkElement Create()
        {
            return new FrameNumberEditor();
        }

        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not FrameNumberEditor f)
            {
                return;
            }

            // Limits and default come only from the first item's property, which must carry a
            // RangeAttribute and an int DefaultValueAttribute; Minimum and Maximum are cast to
            // int.
            var range = itemProperties[0].PropertyInfo.GetCustomAttribute<System.ComponentModel.DataAnnotations.RangeAttribute>();
            var defaultValue = itemProperties[0].PropertyInfo.GetCustomAttribute<System.ComponentModel.DefaultValueAttribute>();
            f.Min = (int)range!.Minimum;
            f.Max = (int)range.Maximum;
            f.DefaultValue = (int)defaultValue!.Value!;
            // These come from this attribute (0 and 3600 unless set) and are separate from the
            // Range limits.
            f.DefaultMin = DefaultMin;
            f.DefaultMax = DefaultMax;

            _ = f.SetBinding(FrameNumberEditor.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));

        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FrameNumberEditor.ValueProperty);
        }
    }

    public class FrameNumberEditorCommands
    {
        /// <summary>
        /// It can always execute, and the parameter must be a FrameNumberEditorMode; the mode is
        /// written to the process-wide default settings, not to a single control.
        /// </summary>
        public static ICommand ChangeModeCommand { get; } = new ActionCommand(_ => true, x =>
        {
            SettingsBase<ControlSettings>.Default.FrameNumberEditor.Mode = (FrameNumberEditorMode)x;
        });
    }
}
