/*
 * Edits one TimeSpan value through three template parts that show it at once: a frame-number
 * slider, a seconds slider and a text box in hours:minutes:seconds.hundredths form. All three are
 * bound to Value through converters. The bindings are built only when the template has been
 * applied and all three parts were found. SetEditorInfo supplies the video info that the frame
 * conversion and the key and wheel stepping need. Each part's BeginEdit and EndEdit are forwarded
 * as this control's own pair. Up/Down keys or the wheel over the text step the field under the
 * caret or cursor, clamped to Min and Max.
 */
using System.Globalization;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Controls
{
    public class TimeSpanEditor : Control, IPropertyEditorControl2
    {
        /// <summary>
        /// The Journal option marks Value for keeping by navigation journaling. The other five
        /// properties are limits and defaults that UpdateBinding hands to the two sliders.
        /// </summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(nameof(Value), typeof(TimeSpan), typeof(TimeSpanEditor), new FrameworkPropertyMetadata(TimeSpan.Zero, FrameworkPropertyMetadataOptions.Journal));
        public static readonly DependencyProperty MinProperty = DependencyProperty.Register(nameof(Min), typeof(TimeSpan), typeof(TimeSpanEditor), new PropertyMetadata(TimeSpan.Zero));
        /// <summary>
        /// Max starts at TimeSpan.MaxValue, so without a set limit ClampTime never lowers a stepped
        /// value. DefaultMin and DefaultMax (zero to one minute) are only passed on to the sliders.
        /// </summary>
        public static readonly DependencyProperty MaxProperty = DependencyProperty.Register(nameof(Max), typeof(TimeSpan), typeof(TimeSpanEditor), new PropertyMetadata(TimeSpan.MaxValue));
        public static readonly DependencyProperty DefaultMinProperty = DependencyProperty.Register(nameof(DefaultMin), typeof(TimeSpan), typeof(TimeSpanEditor), new PropertyMetadata(TimeSpan.Zero));
        public static readonly DependencyProperty DefaultMaxProperty = DependencyProperty.Register(nameof(DefaultMax), typeof(TimeSpan), typeof(TimeSpanEditor), new PropertyMetadata(TimeSpan.FromMinutes(1)));
        public static readonly DependencyProperty DefaultValueProperty = DependencyProperty.Register(nameof(DefaultValue), typeof(TimeSpan), typeof(TimeSpanEditor), new PropertyMetadata(TimeSpan.Zero));
        /// <summary>
        /// Raised around a change made from the UI. The change is either forwarded from a part or,
        /// for a single key or wheel step, raised here.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        public TimeSpan Value { get => (TimeSpan)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public TimeSpan Min { get => (TimeSpan)GetValue(MinProperty); set => SetValue(MinProperty, value); }
        public TimeSpan Max { get => (TimeSpan)GetValue(MaxProperty); set => SetValue(MaxProperty, value); }

        public TimeSpan DefaultMin { get => (TimeSpan)GetValue(DefaultMinProperty); set => SetValue(DefaultMinProperty, value); }
        public TimeSpan DefaultMax { get => (TimeSpan)GetValue(DefaultMaxProperty); set => SetValue(DefaultMaxProperty, value); }
        public TimeSpan DefaultValue { get => (TimeSpan)GetValue(DefaultValueProperty); set => SetValue(DefaultValueProperty, value); }

        /// <summary>
        /// True between a part's BeginEdit and EndEdit. Key and wheel steps check it so they don't
        /// raise a second, nested Begin/End pair inside an edit that is already open.
        /// </summary>
        private bool isEditing = false;

        /// <summary>
        /// Set by SetEditorInfo. Key and wheel steps do nothing while it is null, because
        /// GetIncrementedTime needs its frame rate.
        /// </summary>
        private IEditorInfo? info;

        private TextBoxSlider? frameSlider;
        private TextBoxSlider? secSlider;
        private TextEditor? timeTextEditor;
        /// <summary>
        /// Built in the constructor rather than inline because it keeps a reference to this editor,
        /// which ConvertBack reads.
        /// </summary>
        private readonly TimeSpanDisplayTextConverter timeSpanDisplayTextConverter;

        static TimeSpanEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TimeSpanEditor), new FrameworkPropertyMetadata(typeof(TimeSpanEditor)));
        }
        public TimeSpanEditor()
        {
            timeSpanDisplayTextConverter = new(this);
        }
        /// <summary>
        /// Hands the info to the frame converter and rebuilds the bindings so the frame slider
        /// converts with it. UpdateBinding does nothing until the template parts exist, and
        /// AddEvents calls it again, so this can run before or after OnApplyTemplate.
        /// </summary>
        public void SetEditorInfo(IEditorInfo info)
        {
            this.info = info;
            timeSpanToFrameConverter.EditorInfo = info;

            UpdateBinding();
        }
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Handlers are detached from the previous parts before new ones are fetched, so a
            // reapplied template does not leave the old parts wired to this control.
            RemoveEvents();
            GetControls();
            AddEvents();
        }
        /// <summary>
        /// A part that is missing or of another type becomes null. RemoveEvents, AddEvents and
        /// UpdateBinding all return early unless all three parts were found.
        /// </summary>
        private void GetControls()
        {
            frameSlider = GetTemplateChild("PART_FrameSlider") as TextBoxSlider;
            secSlider = GetTemplateChild("PART_SecSlider") as TextBoxSlider;
            timeTextEditor = GetTemplateChild("PART_TimeTextEditor") as TextEditor;
        }

        private void RemoveEvents()
        {
            if (frameSlider is null) return;
            if (secSlider is null) return;
            if (timeTextEditor is null) return;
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
            if (frameSlider is null) return;
            if (secSlider is null) return;
            if (timeTextEditor is null) return;
            frameSlider.BeginEdit += FrameSlider_BeginEdit;
            frameSlider.EndEdit += FrameSlider_EndEdit;
            secSlider.BeginEdit += SecSlider_BeginEdit;
            secSlider.EndEdit += SecSlider_EndEdit;
            timeTextEditor.BeginEdit += TimeTextEditor_BeginEdit;
            timeTextEditor.EndEdit += TimeTextEditor_EndEdit;
            timeTextEditor.PreviewKeyDown += TimeTextEditor_PreviewKeyDown;
            timeTextEditor.PreviewMouseWheel += TimeTextEditor_PreviewMouseWheel;

            UpdateBinding();
        }

        /// <summary>
        /// Up or Down steps the field under the caret by one unit, but only when editor info is set
        /// and the current text parses. Other keys pass through untouched, and the event is not
        /// marked handled.
        /// </summary>
        private void TimeTextEditor_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            var text = timeTextEditor!.Text;
            // `is Up or Down` is one pattern, so the condition reads: info is set, the key is Up
            // or Down, and the text parses.
            if (info is not null && e.Key is System.Windows.Input.Key.Up or System.Windows.Input.Key.Down && TimeSpanEditorText.TryParseDisplayText(text, Value, out var time))
            {
                var currentCaretIndex = timeTextEditor.CaretIndex;
                // Example: in 00:01:30.50 with the caret inside 30, GetTimeIndex gives 1, so Up
                // adds one second and the text becomes 00:01:31.50.
                var timeIndex = GetTimeIndex(text, currentCaretIndex);
                int incdec = e.Key switch
                {
                    System.Windows.Input.Key.Up => 1,
                    System.Windows.Input.Key.Down => -1,
                    _ => 0,
                };
                var newTime = GetIncrementedTime(time, timeIndex, incdec);

                // Outside an open edit, the step is wrapped in its own BeginEdit/EndEdit so
                // listeners see it as one complete edit. Inside an open edit, that edit already
                // covers it.
                if (!isEditing)
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                }
                Value = newTime;
                if (!isEditing)
                {
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
                // Setting Value refreshes the text through the binding. The caret is then shifted
                // by any minus sign that appeared or vanished, measured against the text read
                // before the change.
                timeTextEditor.CaretIndex = GetRestoredCaretIndex(currentCaretIndex, text);
            }
        }
        /// <summary>
        /// The wheel steps a field only while an edit is open, while the right button is held, or
        /// when the modifiers are exactly Ctrl or exactly Shift; Ctrl+Shift together does not
        /// match. Otherwise the scroll is left to other controls.
        /// </summary>
        private void TimeTextEditor_PreviewMouseWheel(object sender, System.Windows.Input.MouseWheelEventArgs e)
        {
            var text = timeTextEditor!.Text;
            if (info is not null && (isEditing || e.RightButton == System.Windows.Input.MouseButtonState.Pressed || System.Windows.Input.Keyboard.Modifiers is System.Windows.Input.ModifierKeys.Control or System.Windows.Input.ModifierKeys.Shift) && TimeSpanEditorText.TryParseDisplayText(text, Value, out var time))
            {

                // While editing, the caret picks the field. Otherwise the character under the
                // mouse pointer picks it, so hovering over the minutes and scrolling steps the
                // minutes.
                var currentCaretIndex = isEditing ? timeTextEditor.CaretIndex : timeTextEditor.GetCharacterIndexFromCursor();
                var timeIndex = GetTimeIndex(text, currentCaretIndex);
                // Only the wheel's direction counts: any positive Delta steps up by one unit,
                // however far the wheel turned.
                var incdec = Math.Sign(e.Delta);
                var newTime = GetIncrementedTime(time, timeIndex, incdec);

                if (!isEditing)
                {
                    BeginEdit?.Invoke(this, EventArgs.Empty);
                }
                Value = newTime;
                if (!isEditing)
                {
                    EndEdit?.Invoke(this, EventArgs.Empty);
                }
                timeTextEditor.CaretIndex = GetRestoredCaretIndex(currentCaretIndex, text);
                e.Handled = true; // ちょっと親コントロールに渡りすぎて暴発するので
            }
        }

        /// <summary>
        /// Needs the text as it was before Value changed, so it can compare that text's leading
        /// sign with the refreshed text. A null Text counts as empty.
        /// </summary>
        private int GetRestoredCaretIndex(int caretIndex, string previousText)
        {
            return TimeSpanEditorText.RestoreCaretIndex(caretIndex, previousText, timeTextEditor!.Text ?? string.Empty);
        }

        private static int GetTimeIndex(string text, int caretIndex)
        {
            return TimeSpanEditorText.GetTimeIndex(text, caretIndex);
        }
        /// <summary>
        /// Maps the field index to a step of one millisecond, second, minute, hour or day; any
        /// other index gives a zero step. TimeSpanEditorText.Increment applies the step at the
        /// project frame rate, turning any step shorter than one frame into a one-frame step. The
        /// result is then clamped to Min..Max.
        /// </summary>
        private TimeSpan GetIncrementedTime(TimeSpan time, int timeIndex, int incdec)
        {
            var d = timeIndex switch
            {
                0 => TimeSpan.FromMilliseconds(1),
                1 => TimeSpan.FromSeconds(1),
                2 => TimeSpan.FromMinutes(1),
                3 => TimeSpan.FromHours(1),
                4 => TimeSpan.FromDays(1),
                _ => TimeSpan.Zero
            };
            return ClampTime(TimeSpanEditorText.Increment(time, d, incdec, info!.VideoInfo.FPS));
        }

        /// <summary>
        /// Example with Min 0 and Max one minute: stepping 00:00:00.00 down by a second gives -1 s,
        /// which is clamped to 0. Stepping 00:00:59.50 up by a second gives 00:01:00.50, which is
        /// clamped to 00:01:00.
        /// </summary>
        private TimeSpan ClampTime(TimeSpan time)
        {
            time = time < Min ? Min : time > Max ? Max : time;
            return time;
        }

        /// <summary>
        /// Rebinds every slider property to this control's matching property, replacing any earlier
        /// bindings, so it can run again after the info or the template changes. Only Value is
        /// two-way; the limits and defaults flow one way into the sliders.
        /// </summary>
        private void UpdateBinding()
        {
            if (frameSlider is null) return;
            if (secSlider is null) return;
            if (timeTextEditor is null) return;
            // The frame slider shows a whole frame number (format F0, step 1) through the frame
            // converter, which yields no value until editor info is set.
            frameSlider.SetBinding(TextBoxSlider.ValueProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay, Converter = timeSpanToFrameConverter });
            frameSlider.SetBinding(TextBoxSlider.MinProperty, new Binding(nameof(Min)) { Source = this, Converter = timeSpanToFrameConverter });
            frameSlider.SetBinding(TextBoxSlider.MaxProperty, new Binding(nameof(Max)) { Source = this, Converter = timeSpanToFrameConverter });
            frameSlider.SetBinding(TextBoxSlider.DefaultMixProperty, new Binding(nameof(DefaultMin)) { Source = this, Converter = timeSpanToFrameConverter });
            frameSlider.SetBinding(TextBoxSlider.DefaultMaxProperty, new Binding(nameof(DefaultMax)) { Source = this, Converter = timeSpanToFrameConverter });
            frameSlider.SetBinding(TextBoxSlider.DefaultValueProperty, new Binding(nameof(DefaultValue)) { Source = this, Converter = timeSpanToFrameConverter });
            frameSlider.Unit = string.Empty;
            frameSlider.StringFormat = "F0";
            frameSlider.Delta = 1;

            // The seconds slider shows seconds with one decimal and steps by 0.1 s, so 1.5 s reads
            // as 1.5 followed by the seconds unit text.
            secSlider.SetBinding(TextBoxSlider.ValueProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay, Converter = timeSpanToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.MinProperty, new Binding(nameof(Min)) { Source = this, Converter = timeSpanToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.MaxProperty, new Binding(nameof(Max)) { Source = this, Converter = timeSpanToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultMixProperty, new Binding(nameof(DefaultMin)) { Source = this, Converter = timeSpanToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultMaxProperty, new Binding(nameof(DefaultMax)) { Source = this, Converter = timeSpanToSecondsConverter });
            secSlider.SetBinding(TextBoxSlider.DefaultValueProperty, new Binding(nameof(DefaultValue)) { Source = this, Converter = timeSpanToSecondsConverter });
            secSlider.Unit = Texts.SecUnit;
            secSlider.StringFormat = "F1";
            secSlider.Delta = 0.1;

            // The text writes back only when the box loses focus, so half-typed text never reaches
            // Value. Text that fails to parse is dropped by the converter, and Value keeps its old
            // value.
            timeTextEditor.SetBinding(TextEditor.TextProperty, new Binding(nameof(Value)) { Source = this, Mode = BindingMode.TwoWay, UpdateSourceTrigger = UpdateSourceTrigger.LostFocus, Converter = timeSpanDisplayTextConverter });
        }

        /// <summary>
        /// One instance of each converter serves all bindings of this editor. SetEditorInfo sets
        /// the frame converter's info in place, so the existing bindings pick it up on rebinding.
        /// </summary>
        private readonly TimeSpanToFrameConverter timeSpanToFrameConverter = new TimeSpanToFrameConverter();
        private readonly TimeSpanToSecondsConverter timeSpanToSecondsConverter = new TimeSpanToSecondsConverter();

        /// <summary>
        /// Converts Value to display text and back. It needs its owner so ConvertBack can compare
        /// the text with the current Value.
        /// </summary>
        private sealed class TimeSpanDisplayTextConverter : System.Windows.Data.IValueConverter
        {
            private readonly TimeSpanEditor owner;

            public TimeSpanDisplayTextConverter(TimeSpanEditor owner)
            {
                this.owner = owner;
            }

            public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
            {
                if (value is not TimeSpan time) return string.Empty;
                return TimeSpanEditorText.ToDisplayText(time);
            }

            public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
            {
                // If the text is exactly the current value's display text, the exact current value
                // comes back, so entering and leaving the box does not round Value to hundredths.
                // On a parse failure, Binding.DoNothing leaves the source unchanged.
                if (!TimeSpanEditorText.TryParseDisplayText(value as string, owner.Value, out var time))
                {
                    return Binding.DoNothing;
                }
                return time;
            }
        }

        /// <summary>
        /// Each part's BeginEdit sets the flag before forwarding, and each EndEdit forwards before
        /// clearing it. So isEditing reads true while listeners handle either event.
        /// </summary>
        private void FrameSlider_BeginEdit(object? sender, EventArgs e)
        {
            isEditing = true;
            BeginEdit?.Invoke(this, EventArgs.Empty);
        }

        private void FrameSlider_EndEdit(object? sender, EventArgs e)
        {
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
}
