/*
 * Edits an integer frame number through three template parts, a frame slider, a seconds slider and
 * a time text box, all bound to Value. Bindings need both the template parts and the editor info,
 * so UpdateBinding runs when either arrives and returns early until all three parts exist. Part
 * edit events set isEditing and re-raise BeginEdit and EndEdit. Arrow keys and the mouse wheel on
 * the time text step the time field under the caret, clamp it to Min and Max, and wrap a one-off
 * change in its own BeginEdit/EndEdit pair. The attribute configures the editor from the
 * property's Range and DefaultValue attributes.
 */
using Microsoft.Xaml.Behaviors;
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Views.Converters;

namespace YukkuriMovieMaker.Controls
{
    public class FrameNumberEditor : Control, IPropertyEditorControl2, IPropertyEditorControl
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(int), typeof(FrameNumberEditor), new FrameworkPropertyMetadata(0, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(nameof(Min), typeof(int), typeof(FrameNumberEditor), new PropertyMetadata(0));
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(nameof(Max), typeof(int), typeof(FrameNumberEditor), new PropertyMetadata(int.MaxValue));
        public static readonly DependencyProperty DefaultMinProperty = DependencyProperty.Register(nameof(DefaultMin), typeof(int), typeof(FrameNumberEditor), new PropertyMetadata(0));
        public static readonly DependencyProperty DefaultMaxProperty = DependencyProperty.Register(nameof(DefaultMax), typeof(int), typeof(FrameNumberEditor), new PropertyMetadata(360));
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(nameof(DefaultValue), typeof(int), typeof(FrameNumberEditor), new PropertyMetadata(0));

        /// <summary>
        /// True between a part's BeginEdit and EndEdit; the key and wheel handlers then skip
        /// raising their own event pair so the outer edit is not split.
        /// </summary>
        private bool isEditing = false;
        private IEditorInfo? info = null;

        private TextBoxSlider? frameSlider;
        private TextBoxSlider? secSlider;
        private TextEditor? timeTextEditor;

        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public int Value
        {
            get => (int)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public int Min
        {
            get => (int)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        public int Max
        {
            get => (int)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        public int DefaultMin
        {
            get => (int)GetValue(DefaultMinProperty);
            set => SetValue(DefaultMinProperty, value);
        }

        public int DefaultMax
        {
            get => (int)GetValue(DefaultMaxProperty);
            set => SetValue(DefaultMaxProperty, value);
        }

        public int DefaultValue
        {
            get => (int)GetValue(DefaultValueProperty);
            set => SetValue(DefaultValueProperty, value);
        }

        static FrameNumberEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(FrameNumberEditor), new FrameworkPropertyMetadata(typeof(FrameNumberEditor)));
        }

        private readonly FrameToSecondsConverter frameToSecondsConverter = new FrameToSecondsConverter();
        private readonly FrameToTimeStringConverter frameToTimeStringConverter = new FrameToTimeStringConverter();

        public void SetEditorInfo(IEditorInfo info)
        {
            this.info = info;
            // The converters read EditorInfo at conversion time, and re-running UpdateBinding
            // recreates the bindings so the seconds and time text are converted again now that
            // info exists.
            frameToSecondsConverter.EditorInfo = info;
            frameToTimeStringConverter.EditorInfo = info;
            UpdateBinding();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Handlers are detached from the previous template's parts before the fields are
            // overwritten; otherwise the old parts would keep calling into this editor.
            RemoveEvents();
            GetControls();
            AddEvents();
        }

        private void GetControls()
        {
            frameSlider = GetTemplateChild("PART_FrameSlider") as TextBoxSlider;
            secSlider = GetTemplateChild("PART_SecSlider") as TextBoxSlider;
            timeTextEditor = GetTemplateChild("PART_TimeTextEditor") as TextEditor;
        }

        private void RemoveEvents()
        {
            if (frameSlider is null || secSlider is null || timeTextEditor is null)
            {
                return;
            }

            frameSlider.BeginEdit -= FrameSlider_BeginEdit;
            frameSlider.EndEdit -= FrameSlider_EndEdit;
            secSlider.BeginEdit -= SecSlider_BeginEdit;
            secSlider.EndEdit -= SecSlider_EndEdit;
            timeTextEditor.BeginEdit -= TimeTextEditor_BeginEdit;
            timeTextEditor.EndEdit -= TimeTextEditor_EndEdit;
            timeTextEditor.PreviewKeyDown -= TimeTextEditor_PreviewKeyDown;
            timeTextEditor.PreviewMouseWheel -= TimeTextEditor_PreviewMouseWheel;
        }

        private void AddEvents()
        {
            if (frameSlider is null || secSlider is null || timeTextEditor is null)
            {
                return;
            }

            frameSlider.BeginEdit += FrameSlider_BeginEdit;
            frameSlider.EndEdit += FrameSlider_EndEdit;
            secSlider.BeginEdit += SecSlider_BeginEdit;
            secSlider.EndEdit += SecSlider_EndEdit;
            timeTextEditor.BeginEdit += TimeTextEditor_BeginEdit;
            timeTextEditor.EndEdit += TimeTextEditor_EndEdit;
            timeTextEditor.PreviewKeyDown += TimeTextEditor_PreviewKeyDown;
            timeTextEditor.PreviewMouseWheel += TimeTextEditor_PreviewMouseWheel;

            // Also covers the case where SetEditorInfo ran before the template existed and its
            // UpdateBinding call returned early.
            UpdateBinding();
        }

        /// <summary>
        /// Up adds one step and Down subtracts one, at the field the caret is in; nothing happens
        /// until SetEditorInfo has run or while the text does not parse as a TimeSpan. The event is
        /// not marked handled.
        /// </summary>
        private void TimeTextEditor_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var text = timeTextEditor!.Text;
            if (info is not null &&
                (e.Key == Key.Up || e.Key == Key.Down) &&
                TimeSpan.TryParse(text, out var time))
            {
                var caretIndex = timeTextEditor.CaretIndex;
                var timeIndex = GetTimeIndex(text, caretIndex);
                var delta = GetTimeIndexDelta(timeIndex);
                var n = e.Key switch
                {
                    Key.Up => 1,
                    Key.Down => -1,
                    _ => 0,
                };
                var value = ClampTime(time + delta * n);
                if (!isEditing) BeginEdit?.Invoke(this, EventArgs.Empty);
                Value = info.VideoInfo.GetFrameFrom(value);
                if (!isEditing) EndEdit?.Invoke(this, EventArgs.Empty);
                // Restored so repeated presses keep stepping the same field after the new Value is
                // written back into the text.
                timeTextEditor.CaretIndex = caretIndex;
            }
        }

        /// <summary>
        /// Wheel stepping is active only during an edit, with the right button held, or with Ctrl
        /// alone or Shift alone; a plain wheel over the box is left for normal scrolling.
        /// </summary>
        private void TimeTextEditor_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var text = timeTextEditor!.Text;
            if (info is not null &&
                (isEditing || e.RightButton == MouseButtonState.Pressed ||
                Keyboard.Modifiers == ModifierKeys.Control || Keyboard.Modifiers == ModifierKeys.Shift) &&
                TimeSpan.TryParse(text, out var time))
            {
                // Outside an edit the field comes from the character under the mouse pointer
                // rather than from the caret.
                var caretIndex = isEditing ? timeTextEditor.CaretIndex : timeTextEditor.GetCharacterIndexFromCursor();
                var timeIndex = GetTimeIndex(text, caretIndex);
                var delta = GetTimeIndexDelta(timeIndex);
                // Only the sign of the wheel delta counts, so one notch of any size steps exactly
                // one unit.
                var n = Math.Sign(e.Delta);
                var value = ClampTime(time + delta * n);
                if (!isEditing) BeginEdit?.Invoke(this, EventArgs.Empty);
                Value = info.VideoInfo.GetFrameFrom(value);
                if (!isEditing) EndEdit?.Invoke(this, EventArgs.Empty);
                timeTextEditor.CaretIndex = caretIndex;
                // Marking it handled stops the same wheel event from also scrolling a parent.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Maps a caret position to a time field: 0 for the fraction, 1 for seconds, 2 for minutes,
        /// 3 for hours, counted by the colons to the right of the caret. For "00:01:02.50", caret 4
        /// leaves one colon to the right and gives minutes; caret 7 gives seconds; caret 0 gives
        /// hours; caret 9 has the '.' to its left and gives 0. caretIndex must lie between 0 and
        /// text.Length.
        /// </summary>
        private static int GetTimeIndex(string text, int caretIndex)
        {
            var ddCount = text[caretIndex..].Count(c => c == ':');
            var mCount = text[0..caretIndex].Count(c => c == '.');
            if (mCount == 1)
            {
                return 0;
            }
            return ddCount + 1;
        }

        private TimeSpan GetTimeIndexDelta(int timeIndex)
        {
            var delta = timeIndex switch
            {
                0 => TimeSpan.FromMilliseconds(1),
                1 => TimeSpan.FromSeconds(1),
                2 => TimeSpan.FromMinutes(1),
                3 => TimeSpan.FromHours(1),
                4 => TimeSpan.FromDays(1),
                _ => TimeSpan.Zero,
            };
            // The step is raised to at least one frame's duration, so a millisecond step, or the
            // zero from an unknown index, still moves Value by at least a frame.
            var d = info!.VideoInfo.GetTimeFrom(1);
            delta = delta < d ? d : delta;
            return delta;
        }

        private TimeSpan ClampTime(TimeSpan time)
        {
            // Min and Max are frame numbers and are converted to times, so the stepped time cannot
            // leave the frame range.
            var min = info!.VideoInfo.GetTimeFrom(Min);
            var max = info.VideoInfo.GetTimeFrom(Max);
            time = time < min ? min : time > max ? max : time;
            return time;
        }

        private void UpdateBinding()
        {
            if (frameSlider is null || secSlider is null || timeTextEditor is null)
            {
                return;
            }

            // Each call builds new bindings, which replace any earlier ones on the same
            // properties.
            frameSlider.SetBinding(TextBoxSlider.ValueProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay });
            frameSlider.SetBinding(TextBoxSlider.MinProperty, new Binding(nameof(Min)) { Source = this });
            frameSlider.SetBinding(TextBoxSlider.MaxProperty, new Binding(nameof(Max)) { Source = this });
            frameSlider.SetBinding(TextBoxSlider.DefaultMixProperty, new Binding(nameof(DefaultMin)) { Source = this });
            frameSlider.SetBinding(TextBoxSlider.DefaultMaxProperty, new Binding(nameof(DefaultMax)) { Source = this });
            frameSlider.SetBinding(TextBoxSlider.DefaultValueProperty, new Binding(nameof(DefaultValue)) { Source = this });
            frameSlider.Unit = string.Empty;
            frameSlider.StringFormat = "F0";
            frameSlider.Delta = 1;

            // The seconds slider shares Value but shows it as seconds; its writes go back through
            // ConvertBack and come out as frame numbers.
            secSlider.SetBinding(TextBoxSlider.ValueProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay, Converter = frameToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.MinProperty, new Binding(nameof(Min)) { Source = this, Converter = frameToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.MaxProperty, new Binding(nameof(Max)) { Source = this, Converter = frameToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultMixProperty, new Binding(nameof(DefaultMin)) { Source = this, Converter = frameToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultMaxProperty, new Binding(nameof(DefaultMax)) { Source = this, Converter = frameToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultValueProperty, new Binding(nameof(DefaultValue)) { Source = this, Converter = frameToSecondsConverter });
            secSlider.Unit = Texts.SecUnit;
            secSlider.StringFormat = "F1";
            secSlider.Delta = 0.1;

            // Typed text reaches Value only on LostFocus. Text that does not parse yields
            // UnsetValue from ConvertBack, and WPF then leaves Value unchanged.
            timeTextEditor.SetBinding(TextEditor.TextProperty, new Binding(nameof(Value))
            {
                Source = this,
                Mode = BindingMode.TwoWay,
                UpdateSourceTrigger = UpdateSourceTrigger.LostFocus,
                Converter = frameToTimeStringConverter,
            });
        }

        private void FrameSlider_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void FrameSlider_EndEdit(object? sender, EventArgs e)
        {
            // EndEdit is raised before isEditing is cleared, so listeners still see the edit as in
            // progress. The other part handlers below follow the same order.
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;
        }

        private void SecSlider_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void SecSlider_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;
        }

        private void TimeTextEditor_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void TimeTextEditor_EndEdit(object? sender, EventArgs e)
        {
            EndEdit?.Invoke(this, EventArgs.Empty);
            isEditing = false;
        }
    }

    public class FrameNumberEditorAttribute : PropertyEditorAttribute2
    {
        public int DefaultMin { get; set; } = 0;
        public int DefaultMax { get; set; } = 3600;

        public override FrameworkElement Create() => new FrameNumberEditor();

        /// <summary>
        /// Only the first item property is read, and it must carry both a Range attribute and a
        /// DefaultValue attribute whose values are boxed ints; otherwise the null-forgiving access
        /// or the cast throws. The attribute's DefaultMin and DefaultMax here are 0 and 3600, which
        /// replace the control's own defaults of 0 and 360.
        /// </summary>
        public override void SetBindings(FrameworkElement control, ItemProperty[] itemProperties)
        {
            if (control is not FrameNumberEditor editor)
            {
                return;
            }

            var rangeAttribute = itemProperties[0].PropertyInfo.GetCustomAttribute<System.ComponentModel.DataAnnotations.RangeAttribute>()!;
            var defaultValueAttribute = itemProperties[0].PropertyInfo.GetCustomAttribute<System.ComponentModel.DefaultValueAttribute>()!;
            editor.Min = (int)rangeAttribute.Minimum;
            editor.Max = (int)rangeAttribute.Maximum;
            editor.DefaultValue = (int)defaultValueAttribute.Value!;
            editor.DefaultMin = DefaultMin;
            editor.DefaultMax = DefaultMax;

            // Value is the only bound property, so ClearBindings only has to clear this one.
            editor.SetBinding(FrameNumberEditor.ValueProperty, ItemPropertiesBinding.Create2(itemProperties));
        }

        public override void ClearBindings(FrameworkElement control)
        {
            BindingOperations.ClearBinding(control, FrameNumberEditor.ValueProperty);
        }
    }

    public class FrameNumberEditorCommands
    {
        /// <summary>
        /// The command parameter must be a FrameNumberEditorMode value or the cast throws; it is
        /// stored in the shared control settings.
        /// </summary>
        public static ICommand ChangeModeCommand { get; } = new ActionCommand(_ => true, x => SettingsBase<ControlSettings>.Default.FrameNumberEditor.Mode = (FrameNumberEditorMode)x);
    }

    public class FrameNumberEditorSettings : Bindable
    {
        private FrameNumberEditorMode mode;
        public FrameNumberEditorMode Mode
        {
            get => mode;
            set => Set(ref mode, value);
        }
    }

    internal class FrameToSecondsConverter : IValueConverter
    {
        public IEditorInfo? EditorInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int frame && EditorInfo is not null)
            {
                // A frame becomes a floating-point number of seconds, and ConvertBack turns
                // seconds back into a frame through GetFrameFrom. Without EditorInfo both
                // directions return UnsetValue.
                return EditorInfo.VideoInfo.GetTimeFrom(frame).TotalSeconds;
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is double sec && EditorInfo is not null)
            {
                return EditorInfo.VideoInfo.GetFrameFrom(TimeSpan.FromSeconds(sec));
            }
            return DependencyProperty.UnsetValue;
        }
    }

    internal class FrameToTimeStringConverter : IValueConverter
    {
        public IEditorInfo? EditorInfo { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is int frame && EditorInfo is not null)
            {
                // Hundredths-of-a-second text such as "00:01:02.50"; the hh specifier shows only
                // the TimeSpan Hours component, so any whole days are omitted from the text.
                return EditorInfo.VideoInfo.GetTimeFrom(frame).ToString(@"hh\:mm\:ss\.ff");
            }
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is not string text || EditorInfo is null)
            {
                return DependencyProperty.UnsetValue;
            }

            if (!TimeSpan.TryParse(text, out var time))
            {
                return DependencyProperty.UnsetValue;
            }
            return EditorInfo.VideoInfo.GetFrameFrom(time);
        }
    }
}
