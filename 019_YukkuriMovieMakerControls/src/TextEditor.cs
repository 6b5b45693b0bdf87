/*
 * Wraps a templated text box (PART_TextBox) as a property editor that tracks one editing session
 * at a time. Focus on the inner text box starts a session, raises BeginEdit and hooks the host
 * window. Each of these ends the session through InvokeEndEdit: losing focus, a mouse press
 * outside the editor, window deactivation, a window visibility change, or a submit key.
 * InvokeEndEdit pushes Text to its binding source, raises EndEdit and unhooks the window. The
 * isEditing flag, guarded by a lock, keeps begin and end to once per session, dropped text or
 * files replace the whole text, and CaretIndex follows the inner text box in both directions.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    public class TextEditor : Control, IPropertyEditorControl
    {
        public static readonly DependencyProperty IsShiftEnterPlaceHolderEnabledProperty = DependencyProperty.Register(nameof(IsShiftEnterPlaceHolderEnabled), typeof(bool), typeof(TextEditor), new PropertyMetadata(true));
        /// <summary>
        /// Text binds two-way by default, so a binding set without a Mode still writes edits back.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(TextEditor), new FrameworkPropertyMetadata("", FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));
        public static readonly DependencyProperty AcceptReturnProperty = DependencyProperty.Register(nameof(AcceptsReturn), typeof(bool), typeof(TextEditor), new PropertyMetadata(true));
        public static readonly DependencyProperty IsReadOnlyProperty = DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TextEditor), new PropertyMetadata(false));
        public static readonly DependencyProperty IsIMEEnabledProperty = DependencyProperty.Register(nameof(IsIMEEnabled), typeof(bool), typeof(TextEditor), new PropertyMetadata(true));
        public static readonly DependencyProperty TextWrappingProperty = DependencyProperty.Register(nameof(TextWrapping), typeof(TextWrapping), typeof(TextEditor), new PropertyMetadata(TextWrapping.Wrap));
        /// <summary>
        /// Pushes a new CaretIndex into the inner text box. The inequality check stops a loop with
        /// Textbox_SelectionChanged, which writes the text box's caret back into this property.
        /// Before the template is applied there is no text box, and the value is only stored.
        /// </summary>
        public static readonly DependencyProperty CaretIndexProperty = DependencyProperty.Register(nameof(CaretIndex), typeof(int), typeof(TextEditor), new PropertyMetadata(0, (s, a) =>
        {
            if (s is not TextEditor editor || editor.textbox is null)
                return;

            int index = (int)a.NewValue;
            if (editor.textbox.CaretIndex != index)
                editor.textbox.CaretIndex = index;
        }));
        public bool IsShiftEnterPlaceHolderEnabled
        {
            get => (bool)GetValue(IsShiftEnterPlaceHolderEnabledProperty);
            set => SetValue(IsShiftEnterPlaceHolderEnabledProperty, value);
        }
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public bool AcceptsReturn
        {
            get => (bool)GetValue(AcceptReturnProperty);
            set => SetValue(AcceptReturnProperty, value);
        }
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }
        public bool IsIMEEnabled
        {
            get => (bool)GetValue(IsIMEEnabledProperty);
            set => SetValue(IsIMEEnabledProperty, value);
        }
        public TextWrapping TextWrapping
        {
            get => (TextWrapping)GetValue(TextWrappingProperty);
            set => SetValue(TextWrappingProperty, value);
        }
        public int CaretIndex
        {
            get => (int)GetValue(CaretIndexProperty);
            set => SetValue(CaretIndexProperty, value);
        }

        /// <summary>
        /// Raised once when an edit session starts and once when it ends; the sender is this editor
        /// and the event args are null.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        static TextEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(TextEditor), new FrameworkPropertyMetadata(typeof(TextEditor)));
        }

        /// <summary>
        /// Serializes access to isEditing and window, so that the start and end of an edit session
        /// do not interleave.
        /// </summary>
        private readonly System.Threading.Lock locker = new();
        private TextBox? textbox = null;
        /// <summary>
        /// Window hooked for the current edit session; it is null when no session is active or when
        /// the editor has no host window.
        /// </summary>
        private Window? window = null;
        private bool isEditing = false;

        public TextEditor()
        {
            AllowDrop = true;
            PreviewDragOver += TextEditor_PreviewDragOver;
            Drop += TextEditor_Drop;
        }

        /// <summary>
        /// Accepts a drag only when it carries files or text; other data is left unhandled, so the
        /// default drag behaviour applies.
        /// </summary>
        private void TextEditor_PreviewDragOver(object sender, DragEventArgs e)
        {
            var handler = DataObjectFormatHandler.FromDataObject(e.Data);
            if(handler.HasFiles() || handler.HasText())
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
                e.Handled = true;
            }
        }

        /// <summary>
        /// Text takes precedence over files, and only the first dropped file is used. A .txt file
        /// is read through NormalizedTextReader, and an .rtf file is loaded into a FlowDocument and
        /// reduced to plain text. Any other file, or a .txt or .rtf path that does not exist, puts
        /// the path itself into the box. In every case the whole text is replaced, not inserted at
        /// the caret.
        /// </summary>
        private void TextEditor_Drop(object sender, DragEventArgs e)
        {
            // Drops that arrive before the template is applied are ignored, since there is no text
            // box to write to.
            if(textbox is null)
            {
                return;
            }
            var handler = DataObjectFormatHandler.FromDataObject(e.Data);
            if(handler.HasText())
            {
                var text = handler.GetText();
                textbox.Focus();
                textbox.Text = text;
                e.Handled = true;
            }
            else if (handler.HasFiles())
            {
                var file = handler.GetFiles().FirstOrDefault();
                var extension = Path.GetExtension(file);

                if (string.Equals(extension, ".txt", StringComparison.OrdinalIgnoreCase) && File.Exists(file))
                {
                    var text = NormalizedTextReader.ReadToEnd(file);

                    textbox.Focus();
                    textbox.Text = text;
                }
                else if (string.Equals(extension, ".rtf", StringComparison.OrdinalIgnoreCase) && File.Exists(file))
                {
                    using var fs = File.OpenRead(file);
                    var fd = new FlowDocument();
                    var range = new TextRange(fd.ContentStart, fd.ContentEnd);
                    range.Load(fs, DataFormats.Rtf);
                    textbox.Focus();
                    textbox.Text = range.Text;
                }
                else
                {
                    textbox.Focus();
                    textbox.Text = file;
                }
                e.Handled = true;
            }
        }

        public void SetFocus()
        {
            textbox!.Focus();
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Unhooks the previous template's text box first, so a re-applied template leaves no
            // handlers on the old text box.
            RemoveEvent();
            textbox = GetTemplateChild("PART_TextBox") as TextBox;
            AddEvent();
        }

        private void AddEvent()
        {
            if(textbox is null)
            {
                return;
            }
            textbox.GotFocus += Textbox_GotFocus;
            textbox.LostFocus += Textbox_LostFocus;
            textbox.PreviewKeyDown += Textbox_PreviewKeyDown;
            textbox.SelectionChanged += Textbox_SelectionChanged;
            // DataGridで編集中もCtrl+Bなどの入力を受け付けるためコマンドバインディングをクリア
            textbox.CommandBindings.Clear();
            // The one command kept on the text box switches the line break mode in the shared
            // control settings, which IsSubmitKey reads on every key press.
            textbox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ChangeLineBreakMode, (s, a) =>
            {
                if (a.Parameter is RichTextEditorLineBreakMode mode)
                {
                    ControlSettings.Default.RichTextEditor.LineBreakMode = mode;
                    a.Handled = true;
                }
            }));
        }

        private void RemoveEvent()
        {
            if(textbox is null)
            {
                return;
            }
            textbox.GotFocus -= Textbox_GotFocus;
            textbox.LostFocus -= Textbox_LostFocus;
            textbox.PreviewKeyDown -= Textbox_PreviewKeyDown;
            textbox.SelectionChanged -= Textbox_SelectionChanged;
        }

        private void Textbox_GotFocus(object sender, RoutedEventArgs e)
        {
            using (locker.EnterScope())
            {
                // A repeated GotFocus while a session is active is ignored, so BeginEdit and the
                // window hooks happen only once per session.
                if (isEditing)
                {
                    return;
                }
                isEditing = true;
                BeginEdit?.Invoke(this, null);
                // Hooking the host window lets the session also end on a press elsewhere in the
                // window, on window deactivation or on a visibility change.
                window = Window.GetWindow(this);
                if(window is not null)
                {
                    window.PreviewMouseDown += Window_PreviewMouseLeftButtonDown;
                    window.Deactivated += Window_Deactivated;
                    window.IsVisibleChanged += Window_IsVisibleChanged;
                }
            }
        }

        private void Textbox_LostFocus(object sender, RoutedEventArgs e)
        {
            InvokeEndEdit();
        }

        /// <summary>
        /// Mirrors the inner caret into CaretIndex, so bindings on CaretIndex follow the user's
        /// selection.
        /// </summary>
        private void Textbox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            CaretIndex = textbox!.CaretIndex;
        }

        /// <summary>
        /// Ends the session at most once. The flag is cleared first, then the Text binding is
        /// pushed to its source so that a LostFocus or Explicit trigger still commits before
        /// EndEdit handlers run, and finally the window handlers are removed. Calls made while no
        /// session is active return at once.
        /// </summary>
        private void InvokeEndEdit()
        {
            using (locker.EnterScope())
            {
                if (!isEditing)
                {
                    return;
                }
                isEditing = false;
                GetBindingExpression(TextProperty)?.UpdateSource();
                EndEdit?.Invoke(this, null);
                if (window is not null)
                {
                    window.PreviewMouseDown -= Window_PreviewMouseLeftButtonDown;
                    window.Deactivated -= Window_Deactivated;
                    window.IsVisibleChanged -= Window_IsVisibleChanged;
                    window = null;
                }
            }
        }

        /// <summary>
        /// This handler is subscribed to PreviewMouseDown, so any mouse button counts. A hit on
        /// this editor's own visual tree means the press is inside the editor, and the session
        /// continues. A miss moves focus to the window content and ends the session.
        /// </summary>
        private void Window_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!textbox!.IsFocused)
                return;

            if (VisualTreeHelper.HitTest(this, e.GetPosition(this)) is not null)
                return;

            FocusHelper.FocusWindowContent(this);
            InvokeEndEdit();
        }

        /// <summary>
        /// Deactivation ends the session only while the text box still has focus.
        /// </summary>
        private void Window_Deactivated(object? sender, EventArgs e)
        {
            if (!textbox!.IsFocused)
                return;

            FocusHelper.FocusWindowContent(this);
            InvokeEndEdit();
        }
        /// <summary>
        /// Hiding or showing the window ends the session only while the text box still has focus.
        /// </summary>
        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!textbox!.IsFocused)
                return;

            FocusHelper.FocusWindowContent(this);
            InvokeEndEdit();
        }

        private void Textbox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // A handled submit key never reaches the text box, so it inserts no line break.
            if (IsSubmitKey(Keyboard.Modifiers, e.Key))
            {
                FocusHelper.FocusWindowContent(this);
                InvokeEndEdit();
                e.Handled = true;
            }
        }
        /// <summary>
        /// Escape always submits. In ShiftReturn mode only an unmodified Enter submits, so Enter
        /// with any modifier is left to the text box. In Return mode, and for any other value,
        /// Enter submits only with a modifier held, e.g. Ctrl+Enter, while a plain Enter goes to
        /// the text box.
        /// </summary>
        private static bool IsSubmitKey(ModifierKeys modifier, Key key)
        {
            if (key == Key.Escape)
                return true;
            switch (ControlSettings.Default.RichTextEditor.LineBreakMode)
            {
                case RichTextEditorLineBreakMode.ShiftReturn:
                    return modifier == ModifierKeys.None && key == Key.Enter;
                case RichTextEditorLineBreakMode.Return:
                default:
                    return modifier != ModifierKeys.None && key == Key.Enter;
            }
        }

        /// <summary>
        /// マウスカーソル位置の文字インデックスを取得
        /// </summary>
        public int GetCharacterIndexFromCursor()
        {
            // With snapToText set to true, the index of the nearest character is returned even
            // when the pointer is not over text.
            return textbox!.GetCharacterIndexFromPoint(Mouse.GetPosition(textbox), true);
        }
    }
}
