/*
 * Provides a WPF editor control that edits a string plus a list of TextDecoration spans. It shows
 * a plain TextBox while no span carries decoration, shows a RichTextBox once any does, and swaps
 * between the two by visibility. Text and Decorations flow in through OnSourceChanged, which
 * rebuilds the rich box document with one Run per span, each tagged with a DecorationInfo. They
 * flow back out through TextBox_TextChanged or RichTextBox_TextChanged, which rebuild both
 * properties from the visible box. The shared valueChangedFrom field marks who started the current
 * change so each path ignores the echoes of the others, and character offsets count each paragraph
 * break as the two characters of "\r\n" so positions stay comparable across both boxes.
 */
using System.Collections.Immutable;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin;
using static YukkuriMovieMaker.Controls.TextEditor;
using Paragraph = System.Windows.Documents.Paragraph;
using TextDecoration = YukkuriMovieMaker.Commons.TextDecoration;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// リッチテキストエディタ
    /// </summary>
    public class RichTextEditor : Control, IPropertyEditorControl, FocusHelper.IFocusable
    {
        /// <summary>
        /// Marks which path is currently writing Text, Decorations or a box's content, so each
        /// change handler can ignore notifications it caused itself. Source is an outside property
        /// change being copied into a box, Control an internal edit, Clipboard a styled paste
        /// awaiting normalization, Normalize the normalization rewrite, and RichTextBoxText the
        /// moment RichTextBox_TextChanged writes Text before Decorations.
        /// </summary>
        enum ValueChangedFrom
        {
            None,
            Control,
            Source,
            Clipboard,
            Normalize,
            RichTextBoxText,
        }

        /// <summary>
        /// 貼り付けモード
        /// </summary>
        enum PasteMode
        {
            /// <summary>
            /// Styled lets OnPasting accept RTF when allowed; TextOnly is set only for the duration
            /// of a PasteWithoutStyle command, so OnPasting falls through to a plain text format.
            /// </summary>
            Styled,
            TextOnly,
        }

        /// <summary>
        /// フォーマット情報
        /// </summary>
        class DecorationInfo
        {
            /// <summary>
            /// 太字かどうか
            /// </summary>
            public bool IsBold { get; set; } = false;

            /// <summary>
            /// 斜体かどうか
            /// </summary>
            public bool IsItalic { get; set; } = false;

            /// <summary>
            /// 下線つきかどうか
            /// </summary>
            public bool IsUnderline { get; set; } = false;

            /// <summary>
            /// 打消し線つきかどうか
            /// </summary>
            public bool IsStrikethrough { get; set; } = false;

            /// <summary>
            /// 拡大率
            /// </summary>
            public double Scale { get; set; } = 1;

            /// <summary>
            /// フォント名
            /// </summary>
            public string? Font { get; set; }

            /// <summary>
            /// 塗りつぶし色
            /// </summary>
            public Color? Color { get; set; }

            /// <summary>
            /// An all-default instance (normal weight and style, scale 1, no font, no color) means
            /// the run shows the rich box's own defaults; ResetStyle assigns one to every run it
            /// resets.
            /// </summary>
            public DecorationInfo()
            {
            }

            /// <summary>
            /// Copies one stored span's attributes, mapping the span's Foreground to Color.
            /// </summary>
            public DecorationInfo(TextDecoration decoration)
                : this(decoration.IsBold, decoration.IsItalic, decoration.IsUnderline, decoration.IsStrikethrough, decoration.Scale, decoration.Font, decoration.Foreground)
            {
            }

            /// <summary>
            /// A null source yields the defaults. Commands can therefore write new
            /// DecorationInfo(run.Tag as DecorationInfo) { ... } for runs that were never tagged,
            /// changing one attribute while keeping the rest.
            /// </summary>
            public DecorationInfo(DecorationInfo? decorationInfo)
                : this(decorationInfo?.IsBold ?? false, decorationInfo?.IsItalic ?? false, decorationInfo?.IsUnderline ?? false, decorationInfo?.IsStrikethrough ?? false, decorationInfo?.Scale ?? 1, decorationInfo?.Font, decorationInfo?.Color)
            {
            }

            public DecorationInfo(bool isBold, bool isItalic, bool isUnderline, bool isStrikethrough, double scale, string? font, Color? color)
            {
                IsBold = isBold;
                IsItalic = isItalic;
                IsUnderline = isUnderline;
                IsStrikethrough = isStrikethrough;
                Scale = scale;
                Font = font;
                Color = color;
            }

            /// <summary>
            /// Uses the target box's current weight, style, size, family and foreground as
            /// defaults, so the same tag renders differently after the box's font changes;
            /// UpdateFont rebuilds the document when that happens.
            /// </summary>
            public Run CreateRun(string line, RichTextBox targetRichTextBox)
            {
                return CreateRun(line, targetRichTextBox.FontWeight, targetRichTextBox.FontStyle, targetRichTextBox.FontSize, targetRichTextBox.FontFamily, targetRichTextBox.Foreground);
            }
            public Run CreateRun(string line, FontWeight defaultFontWeight, FontStyle defaultFontStyle, double defaultFontSize, FontFamily defaultFontFamily, System.Windows.Media.Brush defaultForeground)
            {

                // Each attribute falls back to its default when unset, while size is always the
                // default times Scale, e.g. 20 × 1.5 = 30. The tag is stored on the run so
                // commands, copy and RichTextBox_TextChanged read attributes from it rather than
                // from the run's rendered properties.
                Run run = new Run()
                {
                    Text = line,
                    FontWeight = IsBold ? FontWeights.Bold : defaultFontWeight,
                    FontStyle = IsItalic ? FontStyles.Italic : defaultFontStyle,
                    FontSize = defaultFontSize * Scale,
                    FontFamily = string.IsNullOrEmpty(Font) ? defaultFontFamily : new(Font),
                    Foreground = Color is Color color ? new SolidColorBrush(color) : defaultForeground,
                    Tag = this,
                };

                // Both marks go into the run's own collection, so underline and strikethrough can
                // be present together.
                if (IsUnderline)
                {
                    run.TextDecorations.Add(TextDecorations.Underline);
                }

                if (IsStrikethrough)
                {
                    run.TextDecorations.Add(TextDecorations.Strikethrough);
                }

                return run;
            }
        }

        /// <summary>
        /// スタイル付きでコピー・貼り付けしたかどうかの判定に使う文字列
        /// </summary>
        private static string PastableStyle = "";


        /// <summary>
        /// Enter キーをシフトキーに置換するかどうか
        /// </summary>
        public bool IsShiftEnterPlaceHolderEnabled
        {
            get => (bool)GetValue(IsShiftEnterPlaceHolderEnabledProperty);
            set => SetValue(IsShiftEnterPlaceHolderEnabledProperty, value);
        }
        public static readonly DependencyProperty IsShiftEnterPlaceHolderEnabledProperty =
            DependencyProperty.Register(nameof(IsShiftEnterPlaceHolderEnabled), typeof(bool), typeof(RichTextEditor), new PropertyMetadata(true));

        /// <summary>
        /// テキスト
        /// </summary>
        public string? Text
        {
            get => (string?)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        /// <summary>
        /// Two-way by default so edits pushed out from the control reach the bound source; a change
        /// from either side runs OnSourceChanged.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register(
                nameof(Text),
                typeof(string),
                typeof(RichTextEditor),
                new FrameworkPropertyMetadata(
                    default,
                    OnSourceChanged)
                {
                    BindsTwoWayByDefault = true,
                });

        /// <summary>
        /// デコレーション情報
        /// </summary>
        public ImmutableList<TextDecoration>? Decorations
        {
            get => (ImmutableList<TextDecoration>?)GetValue(DecorationsProperty);
            set => SetValue(DecorationsProperty, value);
        }
        /// <summary>
        /// Defaults to an empty list; an empty list, or one where no span has HasDecoration, keeps
        /// the plain TextBox in use. It shares OnSourceChanged with Text, so setting both causes
        /// two passes.
        /// </summary>
        public static readonly DependencyProperty DecorationsProperty =
            DependencyProperty.Register(
                nameof(Decorations),
                 typeof(ImmutableList<TextDecoration>),
                 typeof(RichTextEditor),
                 new FrameworkPropertyMetadata(
                     ImmutableList<TextDecoration>.Empty,
                    OnSourceChanged)
                {
                    BindsTwoWayByDefault = true,
                });

        /// <summary>
        /// 標準フォントの塗りつぶし色
        /// </summary>
        public Color FontColor
        {
            get => (Color)GetValue(FontColorProperty);
            set => SetValue(FontColorProperty, value);
        }
        /// <summary>
        /// The default text color. Colors equal to it are stored as null in tags and spans, and
        /// IsDefaultColor treats it as default, so choosing it in the dialog removes the color
        /// decoration.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty =
            DependencyProperty.Register(nameof(FontColor), typeof(Color), typeof(RichTextEditor), new PropertyMetadata(default(Color)));

        /// <summary>
        /// 標準フォント
        /// </summary>
        public FontFamily TextFont
        {
            get => (FontFamily)GetValue(TextFontProperty);
            set => SetValue(TextFontProperty, value);
        }
        /// <summary>
        /// A change re-runs UpdateFont, so both boxes take the new family and a visible rich
        /// document is rebuilt.
        /// </summary>
        public static readonly DependencyProperty TextFontProperty =
            DependencyProperty.Register(nameof(TextFont), typeof(FontFamily), typeof(RichTextEditor), new PropertyMetadata(default, TextFontChanged));
        static void TextFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RichTextEditor)?.UpdateFont();
        }

        /// <summary>
        /// Enter キー押下でフォーカスを解除するかどうか
        /// </summary>
        public bool IsEnterToClearFocusEnabled
        {
            get => (bool)GetValue(IsEnterToClearFocusEnabledProperty);
            set => SetValue(IsEnterToClearFocusEnabledProperty, value);
        }
        /// <summary>
        /// When false, TextBox_PreviewKeyDown never treats Escape or the submit Enter combination
        /// as submit, so the keyboard raises no Submit event.
        /// </summary>
        public static readonly DependencyProperty IsEnterToClearFocusEnabledProperty =
            DependencyProperty.Register(
                nameof(IsEnterToClearFocusEnabled),
                typeof(bool),
                typeof(RichTextEditor),
                new PropertyMetadata(true)
            );

        public bool IsToolBarVisible
        {
            get => (bool)GetValue(IsToolBarVisibleProperty);
            set => SetValue(IsToolBarVisibleProperty, value);
        }
        /// <summary>
        /// AddEvnet combines this with the setting of the same name: the tool bar tray collapses
        /// when either is false.
        /// </summary>
        public static readonly DependencyProperty IsToolBarVisibleProperty =
            DependencyProperty.Register(
                nameof(IsToolBarVisible),
                typeof(bool),
                typeof(RichTextEditor),
                new PropertyMetadata(true)
            );

        /// <summary>
        /// Serializes the start and end of an edit session, both of which change isEditing and the
        /// window event handlers.
        /// </summary>
        private readonly Lock locker = new();

        /// <summary>
        /// BeginEdit is raised on the first focus of either box; EndEdit is raised once, when
        /// InvokeEndEdit ends the session.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        /// <summary>
        /// テキストが変更されて編集が完了したときのイベント
        /// </summary>
        public event EventHandler<RichTextEditorSubmitEventArgs>? Submit;

        /// <summary>
        /// True between BeginEdit and EndEdit. Repeated GotFocus, such as focus moving from one box
        /// to the other, and repeated end requests become no-ops.
        /// </summary>
        private bool isEditing = false;

        /// <summary>
        /// Cached result of whether any span in Decorations has decoration. It decides which box is
        /// shown, which box SetFocus targets, and whose LostFocus ends the edit.
        /// </summary>
        private bool hasDecoration = false;

        /// <summary>
        /// The window whose mouse, deactivation and visibility events were hooked at edit start,
        /// kept so the same handlers can be removed at edit end.
        /// </summary>
        private Window? window;

        /// <summary>
        /// Template children looked up in OnApplyTemplate. They stay null until a template is
        /// applied, and most methods return early while either box is null.
        /// </summary>
        private TextBox? textBox;

        private RichTextBox? richTextBox;

        private ToolBarTray? toolBarTray;

        private ScrollViewer? scrollViewer;
        /// <summary>
        /// Shared re-entrancy marker: set before a path writes and reset to None afterwards.
        /// OnSourceChanged, TextBox_TextChanged and RichTextBox_TextChanged all read it.
        /// </summary>
        private ValueChangedFrom valueChangedFrom = ValueChangedFrom.None;
        private PasteMode pasteMode = PasteMode.Styled;

        static RichTextEditor()
        {
            // The theme style keyed on this type supplies the template whose named children
            // OnApplyTemplate looks up.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichTextEditor), new FrameworkPropertyMetadata(typeof(RichTextEditor)));
        }

        public RichTextEditor()
        {
            // Drag and drop of text and files is handled by the two handlers subscribed below.
            AllowDrop = true;

            // Records the setting values in effect now; RichTextEditor_Loaded compares them with
            // the current settings to catch changes made while the control was not listening.
            appliedIsFontFamilyVisible = SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible;
            appliedIsTextWrapping = SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping;

            PreviewDragOver += RichTextEditor_PreviewDragOver;
            Drop += RichTextEditor_Drop;

            Loaded += RichTextEditor_Loaded;
            Unloaded += RichTextEditor_Unloaded;
        }

        private void RichTextEditor_Loaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing first keeps a control that is loaded more than once from receiving
            // each settings notification twice. Unloaded removes both handlers so a detached
            // control stops reacting to the shared settings object.
            SettingsBase<ControlSettings>.Default.RichTextEditor.PropertyChanged -= RichTextEditor_PropertyChanged;
            SettingsBase<ControlSettings>.Default.RichTextEditor.PropertyChanged += RichTextEditor_PropertyChanged;
            SettingsBase<ControlSettings>.Default.TextEditor.PropertyChanged -= TextEditor_PropertyChanged;
            SettingsBase<ControlSettings>.Default.TextEditor.PropertyChanged += TextEditor_PropertyChanged;

            // Applies any font-visibility or wrapping change made while the control was unloaded,
            // since the handlers were detached during that time.
            if (appliedIsFontFamilyVisible != SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible)
            {
                UpdateFont();
            }
            if (appliedIsTextWrapping != SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping)
            {
                TextEditor_PropertyChanged(SettingsBase<ControlSettings>.Default.TextEditor, new(nameof(TextEditorSettings.IsTextWrapping)));
            }

        }

        private void RichTextEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            SettingsBase<ControlSettings>.Default.RichTextEditor.PropertyChanged -= RichTextEditor_PropertyChanged;
            SettingsBase<ControlSettings>.Default.TextEditor.PropertyChanged -= TextEditor_PropertyChanged;
        }

        private void RichTextEditor_PreviewDragOver(object sender, DragEventArgs e)
        {
            // Claims the drag only for file or text data; any other drag is left unhandled so the
            // default behavior applies.
            var dataObject = DataObjectFormatHandler.FromDataObject(e.Data);
            if (dataObject.HasFiles() || dataObject.HasText())
            {
                e.Effects = DragDropEffects.Copy | DragDropEffects.Move | DragDropEffects.Scroll;
                e.Handled = true;
            }
        }

        private void RichTextEditor_Drop(object sender, DragEventArgs e)
        {
            var dataObject = DataObjectFormatHandler.FromDataObject(e.Data);
            // Text takes priority over files and replaces the whole content as plain text via
            // SetText.
            if (dataObject.HasText())
            {
                var text = dataObject.GetText();
                SetText(text);

                e.Handled = true;
                return;
            }

            if (dataObject.HasFiles())
            {
                // Only the first dropped file is used. A .txt file's text replaces the content, an
                // .rtf file is loaded as a styled document, and any other path is inserted as
                // text. A .txt or .rtf name whose file does not exist also falls to that last
                // branch.
                var path = dataObject.GetFiles().FirstOrDefault()!;

                var ext = Path.GetExtension(path);
                if (string.Equals(ext, ".txt", StringComparison.OrdinalIgnoreCase) && File.Exists(path))
                {
                    var text = NormalizedTextReader.ReadToEnd(path);
                    SetText(text);
                    e.Handled = true;
                }
                else if (string.Equals(ext, ".rtf", StringComparison.OrdinalIgnoreCase) && File.Exists(path))
                {
                    using var stream = File.OpenRead(path);
                    var document = new FlowDocument();
                    // Loading the RTF into a detached FlowDocument lets SetDocument normalize it
                    // before it reaches the box.
                    new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.Rtf);
                    SetDocument(document);
                    e.Handled = true;
                }
                else
                {
                    SetText(path);
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Shows the plain box before assigning, because TextBox_TextChanged ignores a hidden box;
        /// the assignment then copies the text into Text and clears Decorations. Does nothing
        /// before the template is applied, and a null text becomes empty.
        /// </summary>
        public void SetText(string text)
        {
            if (textBox is null || richTextBox is null)
            {
                return;
            }
            textBox.Visibility = Visibility.Visible;
            richTextBox.Visibility = Visibility.Collapsed;
            textBox.Focus();

            textBox.Text = text ?? string.Empty;
        }
        /// <summary>
        /// Shows the rich box and replaces its blocks with a flattened copy of the document. The
        /// resulting rich box change then writes Text and Decorations back through
        /// RichTextBox_TextChanged.
        /// </summary>
        public void SetDocument(FlowDocument document)
        {
            if (richTextBox is null || textBox is null)
            {
                return;
            }
            richTextBox.Visibility = Visibility.Visible;
            textBox.Visibility = Visibility.Collapsed;
            richTextBox.Focus();

            // BeginChange/EndChange group the clear and add into one change for TextChanged and
            // undo; finally keeps EndChange paired with BeginChange even if normalization throws.
            richTextBox.BeginChange();
            try
            {
                var normalizedDocument = NormalizeDocument(document);
                richTextBox.Document.Blocks.Clear();
                richTextBox.Document.Blocks.AddRange(normalizedDocument.Blocks.ToList());
            }
            finally
            {
                richTextBox.EndChange();
            }
        }

        private static void OnSourceChanged(object d, DependencyPropertyChangedEventArgs a)
        {
            (d as RichTextEditor)?.OnSourceChanged();
        }
        /// <summary>
        /// Copies outside changes of Text or Decorations into the boxes and chooses which box is
        /// shown. It returns at once while RichTextBox_TextChanged writes Text, because Decorations
        /// still holds the old spans at that moment and a rebuild would pair the new text with old
        /// offsets.
        /// </summary>
        private void OnSourceChanged()
        {
            if (textBox is null || richTextBox is null || valueChangedFrom == ValueChangedFrom.RichTextBoxText)
            {
                return;
            }

            bool isHandled = false;
            try
            {
                // hasDecoration is refreshed for every change, internal ones included, because the
                // finally block below uses it to switch boxes.
                hasDecoration = Decorations?.Any(x => x.HasDecoration) ?? false;

                // An internal change has already updated the visible box, so no rebuild is done.
                // The return still runs the finally block, which may switch boxes; for example,
                // RichTextBox_TextChanged emptying Decorations after a style reset switches back
                // to the plain box there.
                if (valueChangedFrom != ValueChangedFrom.None)
                {
                    return;
                }

                // Source makes both boxes' TextChanged handlers ignore the rebuild, so it is not
                // written back as a user edit.
                valueChangedFrom = ValueChangedFrom.Source;
                if (hasDecoration)
                {
                    CreateDocument();
                }
                else
                {
                    textBox.Text = Text;
                }
                // Tells the finally block that the box matching hasDecoration already holds the
                // current value.
                isHandled = true;
                valueChangedFrom = ValueChangedFrom.None;
            }
            finally
            {
                // Switches to the rich box when decoration appeared while the plain box was shown,
                // carrying focus and selection across by character offset. If the rebuild above
                // was skipped, the document is built here first.
                if (hasDecoration && richTextBox.Visibility != Visibility.Visible)
                {
                    var wasFocused = textBox.IsFocused;
                    var textBoxSelectionStart = textBox.SelectionStart;
                    var textBoxSelectionLength = textBox.SelectionLength;

                    textBox.Visibility = Visibility.Collapsed;
                    richTextBox.Visibility = Visibility.Visible;

                    if (!isHandled)
                    {
                        var backup = valueChangedFrom;
                        valueChangedFrom = ValueChangedFrom.Source;
                        CreateDocument();
                        valueChangedFrom = backup;
                    }

                    // Any exception from Focus is swallowed so the selection is still restored.
                    if (wasFocused)
                    {
                        try
                        {
                            richTextBox.Focus();
                        }
                        catch
                        {

                        }
                    }
                    // TextBox offsets count "\r\n" as two characters, which
                    // GetTextPointerFromTextOffset matches by adding 2 per paragraph, so the
                    // selection lands on the same characters.
                    var startTextPointer = GetTextPointerFromTextOffset(textBoxSelectionStart);
                    var endTextPointer = GetTextPointerFromTextOffset(textBoxSelectionStart + textBoxSelectionLength);
                    _ = new TextRange(startTextPointer, endTextPointer);
                    richTextBox.Selection.Select(startTextPointer, endTextPointer);
                }
                else if (!hasDecoration && textBox.Visibility != Visibility.Visible)
                {
                    // This is the reverse switch, taken when decoration disappeared while the rich
                    // box was shown. Offsets come from TextRange text lengths, which include the
                    // paragraph separators, so they index the plain text directly.
                    var wasFocused = richTextBox.IsFocused;
                    var start = new TextRange(richTextBox.Document.ContentStart, richTextBox.Selection.Start).Text.Length;
                    var end = new TextRange(richTextBox.Document.ContentStart, richTextBox.Selection.End).Text.Length;

                    textBox.Visibility = Visibility.Visible;
                    richTextBox.Visibility = Visibility.Collapsed;

                    // When the try block returned early, the plain box still holds stale text. It
                    // is refilled from Text under the Source flag so TextBox_TextChanged does not
                    // echo it back.
                    if (!isHandled)
                    {
                        var backup = valueChangedFrom;
                        valueChangedFrom = ValueChangedFrom.Source;
                        textBox.Text = Text;
                        valueChangedFrom = backup;
                    }
                    if (wasFocused)
                    {
                        try
                        {
                            textBox.Focus();
                        }
                        catch
                        {

                        }
                    }
                    // Select takes a start and a length, so end − start is passed; offsets 4 and 7
                    // select three characters.
                    textBox.Select(start, end - start);
                }
            }
        }

        private TextPointer GetTextPointerFromTextOffset(int offset)
        {
            return GetTextPointerFromTextOffset(richTextBox!.Document, offset);
        }
        /// <summary>
        /// Maps a plain-text offset to a TextPointer by walking paragraphs and runs, counting each
        /// run's text and 2 for each paragraph break. With paragraphs "ab" and "cd", offset 1 is
        /// inside "ab", offsets 2 and 3 give the end of the first paragraph, and offset 4 is the
        /// start of "cd". Offsets past the content return the document end, and non-paragraph
        /// blocks and non-run inlines add nothing to the count.
        /// </summary>
        private static TextPointer GetTextPointerFromTextOffset(FlowDocument document, int offset)
        {
            int position = 0;

            foreach (Paragraph paragraph in document.Blocks.OfType<Paragraph>())
            {
                foreach (Run run in paragraph.Inlines.OfType<Run>())
                {
                    // A run's end offset is excluded, so a position between two runs resolves to
                    // the start of the following run, or to the paragraph end if no run follows.
                    if (position <= offset && offset < position + run.Text.Length)
                    {
                        return run.ContentStart.GetPositionAtOffset(offset - position);
                    }
                    else
                    {
                        position += run.Text.Length;
                    }
                }
                position += 2;
                if (offset < position)
                {
                    return paragraph.ContentEnd;
                }
            }

            return document.ContentEnd;
        }
        /// <summary>
        /// Rebuilds the whole rich box document from Text and Decorations and measures each line,
        /// so the page width can follow the longest line when wrapping is off. Callers set
        /// valueChangedFrom beforehand when the resulting TextChanged must not be written back.
        /// </summary>
        private void CreateDocument()
        {
            if (richTextBox is null)
            {
                return;
            }
            double width = 0;

            FlowDocument document = new FlowDocument();
            // Empty or null Text yields an empty document; width stays 0, so with wrapping off the
            // page width is just the 12 of padding.
            if (!string.IsNullOrEmpty(Text))
            {
                if (Decorations is null || Decorations.IsEmpty)
                {
                    // Without spans, each "\r\n"-separated line becomes a paragraph holding one
                    // default run; a lone "\n" stays inside its line.
                    foreach (var line in Text.Split("\r\n"))
                    {
                        Run run = new DecorationInfo().CreateRun(line, richTextBox);
                        document.Blocks.Add(new Paragraph(run));
                        var formattedText = CreateFormattedText(run);
                        width = Math.Max(width, formattedText.WidthIncludingTrailingWhitespace);
                    }
                }
                else
                {
                    double currentWidth = 0;
                    Paragraph? currentParagraph = null;
                    // A new paragraph starts with the first span and at each line-break span. The
                    // line-break span's own length is not used, because paragraph boundaries
                    // already stand for the separator.
                    foreach (var d in Decorations)
                    {
                        if (currentParagraph is null || d.IsLineBreak)
                        {
                            width = Math.Max(width, currentWidth);
                            currentWidth = 0;
                            currentParagraph = new();
                            document.Blocks.Add(currentParagraph);
                        }

                        if (!d.IsLineBreak)
                        {
                            var start = d.Start;
                            // Spans are clipped to the text. With Text "abc", a span at 1 of
                            // length 5 yields "bc", while a span starting at 4 gives length −1 and
                            // ends the loop, dropping that span and every one after it.
                            var length = Math.Min(Text.Length - d.Start, d.Length);

                            if (length < 0)
                            {
                                break;
                            }

                            var line = Text.Substring(start, length);

                            // Each run gets a fresh DecorationInfo copied from its span, so later
                            // tag edits do not touch the span objects.
                            Run run = new DecorationInfo(d).CreateRun(line, richTextBox);
                            var inlines = currentParagraph.Inlines;

                            inlines.Add(run);
                            var formattedText = CreateFormattedText(run);
                            currentWidth += formattedText.WidthIncludingTrailingWhitespace;
                        }
                    }
                    width = Math.Max(width, currentWidth);
                }
            }

            // Remembered so RichTextEditor_Loaded can tell whether wrapping changed while the
            // control was unloaded.
            appliedIsTextWrapping = SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping;
            // With wrapping off, the page is as wide as the widest line plus the padding; with
            // wrapping on, PageWidth keeps the new document's default.
            if (!SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping)
            {
                document.PageWidth = width + 12; // Padding の左右12を足してる
            }

            // Only the blocks and the page width are copied into the box's existing document, so
            // the box keeps its own document object and its properties.
            richTextBox.BeginChange();
            try
            {
                richTextBox.Document.Blocks.Clear();
                richTextBox.Document.Blocks.AddRange(document.Blocks.ToList());
                richTextBox.Document.PageWidth = document.PageWidth;
            }
            finally
            {
                richTextBox.EndChange();
            }

        }

        /// <summary>
        /// Measures a run's text with its own typeface and size at 1 pixel per DIP; callers use
        /// WidthIncludingTrailingWhitespace so trailing spaces count toward line width.
        /// </summary>
        private static FormattedText CreateFormattedText(Run run)
        {
            return new(
        run.Text,
        CultureInfo.CurrentCulture,
        System.Windows.FlowDirection.LeftToRight,
        new Typeface(run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch),
        run.FontSize,
        run.Foreground,
        1);
        }

        /// <summary>
        /// Focuses whichever box the cached hasDecoration says is active.
        /// </summary>
        public void SetFocus()
        {
            if (hasDecoration)
            {
                richTextBox?.Focus();
            }
            else
            {
                textBox?.Focus();
            }
        }


        /// <summary>
        /// Detaches handlers from the previous template's children before looking up the new ones,
        /// so reapplying a template leaves no handlers on old elements; AddEvnet then wires the new
        /// children.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            RemoveEvent();

            textBox = GetTemplateChild("PARTS_TextBox") as TextBox;
            richTextBox = GetTemplateChild("PARTS_RichTextBox") as RichTextBox;
            toolBarTray = GetTemplateChild("PARTS_ToolBarTray") as ToolBarTray;
            scrollViewer = GetTemplateChild("PARTS_ScrollViewer") as ScrollViewer;
            AddEvnet();
        }

        /// <summary>
        /// Setting values last applied, by the constructor, UpdateFont, CreateDocument or the
        /// wrapping handler; compared on load to detect changes missed while unloaded.
        /// </summary>
        private bool appliedIsFontFamilyVisible = false;
        private bool appliedIsTextWrapping = false;

        /// <summary>
        /// Wires the four template children and does nothing unless every one was found. Both boxes
        /// share the focus and key handlers but have their own TextChanged handlers. Copy and paste
        /// handlers are attached to the control itself, so they see events bubbling from either
        /// box.
        /// </summary>
        private void AddEvnet()
        {
            if (textBox is null || richTextBox is null || toolBarTray is null || scrollViewer is null)
            {
                return;
            }
            textBox.GotFocus += TextBox_GotFocus;
            richTextBox.GotFocus += TextBox_GotFocus;

            textBox.PreviewKeyDown += TextBox_PreviewKeyDown;
            richTextBox.PreviewKeyDown += TextBox_PreviewKeyDown;

            textBox.LostFocus += TextBox_LostFocus;
            richTextBox.LostFocus += TextBox_LostFocus;
            textBox.TextChanged += TextBox_TextChanged;
            richTextBox.TextChanged += RichTextBox_TextChanged;

            scrollViewer.PreviewMouseWheel += ScrollViewer_PreviewMouseWheel;

            DataObject.AddPastingHandler(this, OnPasting);
            DataObject.AddCopyingHandler(this, OnCopying);

            InitializeRichTextBoxCommands();
            InitializeTextBoxCommands();

            // The font is set before the first document build so measured widths use the right
            // family.
            UpdateFont();

            // The initial box choice mirrors OnSourceChanged: the rich box only if some span has
            // decoration.
            if (Decorations?.Any(x => x.HasDecoration) ?? false)
            {
                richTextBox.Visibility = Visibility.Visible;
                textBox.Visibility = Visibility.Collapsed;

                CreateDocument();
            }
            else
            {
                richTextBox.Visibility = Visibility.Collapsed;
                textBox.Visibility = Visibility.Visible;

                textBox.Text = Text;
            }

            // Derives from the application's ToolBarTray style and collapses the tray when either
            // this control's IsToolBarVisible or the shared setting of the same name is false.
            toolBarTray.Style = new(typeof(ToolBarTray), (Style)Application.Current.FindResource(typeof(ToolBarTray)))
            {
                Triggers =
                {
                    new DataTrigger
                    {
                        Binding = new Binding(nameof(IsToolBarVisible)) { Source = this, },
                        Value = false,
                        Setters = { new Setter(VisibilityProperty, Visibility.Collapsed), },
                    },
                    new DataTrigger
                    {
                        Binding = new Binding(nameof(IsToolBarVisible)) { Source = SettingsBase<ControlSettings>.Default.RichTextEditor },
                        Value = false,
                        Setters = { new Setter(VisibilityProperty, Visibility.Collapsed), },
                    },
                },
            };
        }

        /// <summary>
        /// Only wrapping changes matter here. Wrapping on sets PageWidth to NaN so the page follows
        /// the box width; wrapping off sets it to the widest line plus 12 of padding.
        /// </summary>
        private void TextEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName is nameof(TextEditorSettings.IsTextWrapping))
            {
                if (richTextBox is null)
                {
                    return;
                }

                appliedIsTextWrapping = SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping;

                richTextBox.Document.PageWidth = SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping
                    ? Double.NaN
                    : ComputeDocumentWidth() + 12;
            }
        }

        /// <summary>
        /// Returns the width of the widest paragraph, each measured as the sum of its run widths;
        /// runs of 40 and 25 in one paragraph and 50 in another give 65.
        /// </summary>
        double ComputeDocumentWidth()
        {
            double width = 0;
            foreach (var paragraph in richTextBox!.Document.Blocks.OfType<Paragraph>())
            {
                double currentWidth = 0;
                foreach (var run in paragraph.Inlines.OfType<Run>())
                {
                    var formattedText = CreateFormattedText(run);
                    currentWidth += formattedText.WidthIncludingTrailingWhitespace;
                }
                width = Math.Max(width, currentWidth);
            }
            return width;
        }

        /// <summary>
        /// Every wheel event is consumed. When the content is wider than the viewport, the wheel
        /// scrolls horizontally by Delta, so a Delta of 120 moves the view 120 units left.
        /// Otherwise a fresh MouseWheel event is raised on the scroll viewer's logical parent so
        /// enclosing containers can scroll.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            if (scrollViewer!.ViewportWidth < scrollViewer.ExtentWidth)
            {
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
            }
            else
            {
                // スクロールイベントを親に伝播する
                if (scrollViewer is not { Parent: FrameworkElement parent })
                {
                    return;
                }
                // A new args object is raised because the original is already marked handled;
                // Source is kept so receivers see the same origin.
                var newEvent = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = MouseWheelEvent,
                    Source = e.Source,
                };
                parent.RaiseEvent(newEvent);
            }
        }

        /// <summary>
        /// A change to font visibility switches both boxes between TextFont and the control's
        /// FontFamily.
        /// </summary>
        private void RichTextEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsFontFamilyVisible")
            {
                UpdateFont();
            }
        }

        /// <summary>
        /// TextFont is used only when it is set and the font-visibility setting is on; otherwise
        /// both boxes use the control's own FontFamily. A visible rich document is rebuilt because
        /// its runs copied the old family and were measured with it.
        /// </summary>
        private void UpdateFont()
        {
            if (textBox is null || richTextBox is null)
            {
                return;
            }

            appliedIsFontFamilyVisible = SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible;

            if (TextFont is not null && SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible)
            {
                textBox.FontFamily = TextFont;
                richTextBox.FontFamily = TextFont;
            }
            else
            {
                textBox.FontFamily = FontFamily;
                richTextBox.FontFamily = FontFamily;
            }

            if (richTextBox.Visibility == Visibility.Visible)
            {
                CreateDocument();
            }
        }



        /// <summary>
        /// Puts an RTF copy of the rich box selection on the clipboard, built from the run tags,
        /// and remembers it in PastableStyle so a later paste of the same RTF counts as this
        /// editor's own. When the plain box is shown or nothing is selected, PastableStyle is
        /// cleared and the default copy proceeds.
        /// </summary>
        private void OnCopying(object sender, DataObjectCopyingEventArgs e)
        {
            if (richTextBox?.Visibility != Visibility.Visible || richTextBox.Selection.IsEmpty)
            {
                PastableStyle = null!;
                return;
            }

            //コピー範囲指定
            TextSelection selection = richTextBox.Selection;

            // The selection is recorded as plain-text offsets so it can be located again in the
            // rebuilt document.
            int start = new TextRange(richTextBox.Document.ContentStart, selection.Start).Text.Length;
            int length = selection.Text.Length;

            // The copy document carries the box's defaults, so runs without their own value render
            // the same in the RTF.
            FlowDocument document = new FlowDocument()
            {
                FontWeight = richTextBox.FontWeight,
                FontStyle = richTextBox.FontStyle,
                FontSize = richTextBox.FontSize,
                FontFamily = richTextBox.FontFamily,
                Foreground = richTextBox.Foreground,
            };
            // Every paragraph is rebuilt with the same text and paragraph count, so the offsets
            // above still address the same characters. Each run is recreated from its tag, so its
            // RTF formatting matches what the tag records.
            foreach (var paragraph in richTextBox.Document.Blocks.OfType<Paragraph>())
            {
                Paragraph newParagraph = new Paragraph();
                document.Blocks.Add(newParagraph);


                foreach (var item in FindRunAndRanges(new(paragraph.ContentStart, paragraph.ContentEnd)))
                {
                    var run = item.Item1;
                    var range = item.Item2;
                    var inlines = newParagraph.Inlines;

                    // Untagged runs are copied with default formatting.
                    Run newRun = (run.Tag as DecorationInfo ?? new DecorationInfo()).CreateRun(range.Text, richTextBox);
                    inlines.Add(newRun);
                }
            }
            TextRange tr = new TextRange(GetTextPointerFromTextOffset(document, start), GetTextPointerFromTextOffset(document, start + length));

            // Save writes RTF bytes into the stream, which is rewound and read back as a string
            // with the reader's default UTF-8 decoding.
            string text;
            using (MemoryStream stream = new MemoryStream())
            {
                using (var sr = new StreamReader(stream))
                {
                    tr.Save(stream, DataFormats.Rtf);
                    stream.Seek(0, SeekOrigin.Begin);
                    text = sr.ReadToEnd();
                }
            }
            e.DataObject.SetData(DataFormats.Rtf, text);
            PastableStyle = text;

            e.Handled = true;
        }

        /// <summary>
        /// Chooses the format applied by a paste into either box. Styled RTF is taken only in
        /// Styled mode, and only when the setting allows RTF from other applications or the
        /// clipboard RTF equals the last copy made by an editor of this type (PastableStyle is
        /// static, so all instances share it). Otherwise Unicode text and then ANSI text are
        /// preferred; a paste with neither, or one that throws, is cancelled.
        /// </summary>
        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                string[] formats = e.DataObject.GetFormats(true);

                if (pasteMode == PasteMode.Styled && formats.Contains(DataFormats.Rtf) && (SettingsBase<ControlSettings>.Default.RichTextEditor.AllowStyledPastingFromOtherApps || e.DataObject.GetData(DataFormats.Rtf) as string == PastableStyle))
                {
                    // A styled paste into the plain box first switches to the rich box: the
                    // selection is kept as offsets, the document is built under Control so its
                    // TextChanged is ignored, and the paste is issued again on the rich box. That
                    // nested paste comes back through this handler with the rich box visible and
                    // takes the branch below, while this call returns handled.
                    if (richTextBox?.Visibility != Visibility.Visible)
                    {
                        var selectionStart = textBox!.SelectionStart;
                        var selectionEnd = textBox.SelectionStart + textBox.SelectionLength;
                        textBox.Visibility = Visibility.Collapsed;

                        valueChangedFrom = ValueChangedFrom.Control;
                        CreateDocument();

                        richTextBox!.Visibility = Visibility.Visible;
                        richTextBox.Focus();
                        richTextBox.Selection.Select(GetTextPointerFromTextOffset(selectionStart), GetTextPointerFromTextOffset(selectionEnd));
                        richTextBox.Paste();
                        e.Handled = true;
                        return;
                    }
                    else
                    {
                        // Clipboard makes the next RichTextBox_TextChanged normalize the pasted
                        // content into tagged paragraphs and runs before rebuilding Text and
                        // Decorations.
                        e.FormatToApply = DataFormats.Rtf;
                        valueChangedFrom = ValueChangedFrom.Clipboard;
                    }
                }
                //RTFフォーマットもテキストもない場合は Cancel する
                else if (formats.Contains(DataFormats.UnicodeText))
                {
                    e.FormatToApply = DataFormats.UnicodeText;
                }
                else if (formats.Contains(DataFormats.Text))
                {
                    e.FormatToApply = DataFormats.Text;
                }
                else
                {
                    e.CancelCommand();
                }

            }
            catch
            {
                e.CancelCommand();
            }
        }

        /// <summary>
        /// Turns a user edit in the plain box into property values: Text is copied and Decorations
        /// emptied, since the plain box holds no styling. The handler does nothing while another
        /// path is writing or while the plain box is hidden.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBox is null || valueChangedFrom != ValueChangedFrom.None || textBox.Visibility != Visibility.Visible)
            {
                return;
            }

            // The Control flag keeps OnSourceChanged from writing the same text back into the box.
            valueChangedFrom = ValueChangedFrom.Control;
            Text = textBox.Text;
            Decorations = ImmutableList.Create<TextDecoration>();
            valueChangedFrom = ValueChangedFrom.None;
        }

        /// <summary>
        /// Mirrors AddEvnet for the previously applied template. It also clears both boxes' command
        /// bindings, which InitializeRichTextBoxCommands and InitializeTextBoxCommands rebuild.
        /// </summary>
        private void RemoveEvent()
        {
            if (textBox is null || richTextBox is null || scrollViewer is null)
            {
                return;
            }

            textBox.GotFocus -= TextBox_GotFocus;
            richTextBox.GotFocus -= TextBox_GotFocus;

            textBox.PreviewKeyDown -= TextBox_PreviewKeyDown;
            richTextBox.PreviewKeyDown -= TextBox_PreviewKeyDown;

            textBox.LostFocus -= TextBox_LostFocus;
            richTextBox.LostFocus -= TextBox_LostFocus;
            textBox.TextChanged -= TextBox_TextChanged;
            richTextBox.TextChanged -= RichTextBox_TextChanged;

            scrollViewer.PreviewMouseWheel -= ScrollViewer_PreviewMouseWheel;

            richTextBox.CommandBindings.Clear();
            textBox.CommandBindings.Clear();
            DataObject.RemovePastingHandler(this, OnPasting);
            DataObject.RemoveCopyingHandler(this, OnCopying);
        }

        /// <summary>
        /// Registers bindings that report the built-in formatting, alignment, list, spelling and
        /// line-break commands as unavailable and mark the query handled. Their default shortcuts
        /// therefore cannot change runs without updating the DecorationInfo tags. It runs after the
        /// editor's own bindings are added.
        /// </summary>
        private void DisableUnusedCommands()
        {
            var routedUICommands = new[]
            {
                EditingCommands.ToggleBold,
                EditingCommands.ToggleItalic,
                EditingCommands.IncreaseFontSize,
                EditingCommands.DecreaseFontSize,
                EditingCommands.AlignCenter,
                EditingCommands.AlignJustify,
                EditingCommands.AlignLeft,
                EditingCommands.AlignRight,
                EditingCommands.CorrectSpellingError,
                EditingCommands.DecreaseIndentation,
                EditingCommands.EnterLineBreak,
                EditingCommands.IgnoreSpellingError,
                EditingCommands.IncreaseIndentation,
                EditingCommands.ToggleBullets,
                EditingCommands.ToggleNumbering,
                EditingCommands.ToggleSubscript,
                EditingCommands.ToggleSuperscript,
            };
            foreach (var c in routedUICommands)
            {
                richTextBox!.CommandBindings.Add(new CommandBinding(c, null, canExecute));
            }

            static void canExecute(object s, CanExecuteRoutedEventArgs g)
            {
                g.CanExecute = false;
                g.Handled = true;
            }
        }

        /// <summary>
        /// Rebuilds every command and key binding of the rich box, clearing the existing ones first
        /// so it can run again when the line-break mode changes. Each styling command takes the
        /// selection, or the whole document when it is empty, sets Control, and changes properties
        /// and tags inside one change block. It then resets the flag and calls
        /// RichTextBox_TextChanged directly, because the box's own TextChanged arrived while
        /// Control was set and was ignored.
        /// </summary>
        private void InitializeRichTextBoxCommands()
        {
            richTextBox!.CommandBindings.Clear();
            richTextBox.InputBindings.Clear();

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ResetStyle, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    // Applying the box's defaults as local values makes reset runs look like
                    // default text, and the all-default tags make the rebuild record no decoration
                    // for them.
                    SafeApplyPropertyValue(range, FontWeightProperty, richTextBox.FontWeight);
                    SafeApplyPropertyValue(range, FontStyleProperty, richTextBox.FontStyle);
                    SafeApplyPropertyValue(range, FontSizeProperty, richTextBox.FontSize);
                    SafeApplyPropertyValue(range, ForegroundProperty, richTextBox.Foreground);
                    SafeApplyPropertyValue(range, FontFamilyProperty, richTextBox.FontFamily);

                    foreach (var run in FindRuns(range))
                    {
                        run.Tag = new DecorationInfo();
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }));
            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ChangeFontAndColor, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var isSelectionEmpty = selection.IsEmpty;
                var range = isSelectionEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                // The range is kept as plain-text offsets; every application, whether reported
                // during the dialog or final, builds a new TextRange from them.
                var selectStart = new TextRange(richTextBox.Document.ContentStart, range.Start).Text.Length;
                var selectLength = range.Text.Length;

                // The dialog opens with the font and color of the run at the range start, falling
                // back to FontColor and then to TextFont or Arial.
                var run = FindRun(range.Start);
                var decorationInfo = run?.Tag as DecorationInfo;

                var color = decorationInfo?.Color ?? FontColor;
                var font = decorationInfo?.Font ?? TextFont?.Source ?? "Arial";

                var isChanged = false;
                var d = new FontAndColorDialog(font, color, this.FontColor) { Owner = Window.GetWindow(this), };
                // Each choice the dialog reports while open is applied at once and recorded as a
                // change.
                d.ValueChanged += (sender, e) =>
                {
                    isChanged = true;
                    ChangeFontAndColorFromDialogCommand(selectStart, selectLength, e.Result.Font, e.Result.Foreground);
                };
                // ShowDialog runs first and isChanged is read after it. The final Result is
                // applied when the dialog returns true, or when any change was already reported
                // even if it then returns false.
                if ((d.ShowDialog() ?? false) | isChanged)
                {
                    var result = d.Result;
                    ChangeFontAndColorFromDialogCommand(selectStart, selectLength, result.Font, result.Foreground);
                }

                // If decoration remains, the rich box regains focus with the old selection. If the
                // chosen values equalled the defaults and Decorations became empty, the control
                // has switched to the plain box, so the same offsets are selected there.
                if (Decorations is not null && !Decorations.IsEmpty)
                {
                    richTextBox.Focus();
                    if (!isSelectionEmpty)
                    {
                        richTextBox.Selection.Select(GetTextPointerFromTextOffset(selectStart), GetTextPointerFromTextOffset(selectStart + selectLength));
                    }
                }
                else
                {
                    textBox!.Focus();
                    if (!isSelectionEmpty)
                    {
                        textBox.Select(selectStart, selectLength);
                    }
                }

                // Applies the brush and family to the offset range and records them in the tags,
                // storing null where a value equals FontColor or TextFont so a default choice does
                // not count as decoration.
                void ChangeFontAndColorFromDialogCommand(int selectStart, int selectLength, string font, Color color)
                {
                    var r = new TextRange(GetTextPointerFromTextOffset(selectStart), GetTextPointerFromTextOffset(selectStart + selectLength));
                    valueChangedFrom = ValueChangedFrom.Control;
                    richTextBox.BeginChange();
                    try
                    {
                        SafeApplyPropertyValue(r, ForegroundProperty, new SolidColorBrush(color));
                        SafeApplyPropertyValue(r, FontFamilyProperty, new FontFamily(font ?? TextFont?.Source ?? "Arial"));
                        foreach (var run in FindRuns(r))
                        {
                            var info = new DecorationInfo(run.Tag as DecorationInfo)
                            {
                                Color = color == FontColor ? null : color,
                                Font = font == TextFont?.Source ? null : font,
                            };
                            run.Tag = info;
                        }
                    }
                    finally
                    {
                        richTextBox.EndChange();
                    }
                    valueChangedFrom = ValueChangedFrom.None;

                    RichTextBox_TextChanged(null!, null!);
                }
            }, (s, a) => a.CanExecute = true));
            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    // FindRunAndRanges yields each run with the piece of the range inside it, so
                    // runs with different scales each grow from their own size.
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var c = item.Item2;

                        var scale = (run.Tag as DecorationInfo)?.Scale ?? 1;
                        // Each step adds 0.75 to the run's current size, with a minimum of 1. With
                        // box size 20 and scale 1, 20 + 0.75 = 20.75 is stored as scale 20.75 / 20
                        // = 1.0375, and the next step gives 21.5 and 1.075.
                        var fontSize = Math.Max(1, richTextBox.FontSize * scale + 0.75);
                        var newScale = fontSize / richTextBox.FontSize;

                        SafeApplyPropertyValue(c, FontSizeProperty, fontSize);

                        // The property change can split runs, so the runs inside the piece are
                        // looked up again; each keeps its other attributes and takes the new
                        // scale.
                        foreach (var inline in FindRuns(c))
                        {
                            inline.Tag = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                Scale = newScale
                            };
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));
            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var c = item.Item2;

                        var scale = (run.Tag as DecorationInfo)?.Scale ?? 1;
                        // Shrinks by 0.75 but never below 1. With box size 20 and scale 0.05, 1 −
                        // 0.75 = 0.25 is raised to 1, leaving the scale at 0.05.
                        var fontSize = Math.Max(1, richTextBox.FontSize * scale - 0.75);
                        var newScale = fontSize / richTextBox.FontSize;

                        SafeApplyPropertyValue(c, FontSizeProperty, fontSize);

                        foreach (var inline in FindRuns(c))
                        {
                            inline.Tag = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                Scale = newScale
                            };
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleBold, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var r = item.Item2;

                        // Each piece toggles from its own run's tag, so in a selection mixing bold
                        // and normal runs each run flips separately rather than all becoming bold.
                        bool isBold = !((run.Tag as DecorationInfo)?.IsBold ?? false);

                        SafeApplyPropertyValue(r, FontWeightProperty, isBold ? FontWeights.Bold : FontWeights.Normal);
                        foreach (var inline in FindRuns(r))
                        {
                            inline.Tag = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                IsBold = isBold
                            };
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));
            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleItalic, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var r = item.Item2;

                        // Same per-run toggle as bold, applied through FontStyle.
                        bool isItalic = !((run.Tag as DecorationInfo)?.IsItalic ?? false);

                        SafeApplyPropertyValue(r, FontStyleProperty, isItalic ? FontStyles.Italic : FontStyles.Normal);
                        foreach (var inline in FindRuns(r))
                        {
                            inline.Tag = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                IsItalic = isItalic
                            };
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleUnderline, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var r = item.Item2;

                        // Underline is not applied through ApplyPropertyValue. Instead, each run's
                        // decoration collection is rebuilt from its updated tag, so an existing
                        // strikethrough is kept.
                        bool isUnderline = !((run.Tag as DecorationInfo)?.IsUnderline ?? false);

                        foreach (var inline in FindRuns(r))
                        {
                            var info = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                IsUnderline = isUnderline
                            };
                            inline.Tag = info;

                            inline.TextDecorations = new TextDecorationCollection();
                            if (info.IsUnderline)
                            {
                                inline.TextDecorations.Add(TextDecorations.Underline);
                            }
                            if (info.IsStrikethrough)
                            {
                                inline.TextDecorations.Add(TextDecorations.Strikethrough);
                            }
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));
            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleStrikethrough, (s, a) =>
            {
                var selection = richTextBox.Selection;
                var range = selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;

                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var item in FindRunAndRanges(range))
                    {
                        var run = item.Item1;
                        var r = item.Item2;

                        // Same rebuild as underline, so an existing underline survives a
                        // strikethrough toggle.
                        bool isStrikethrough = !((run.Tag as DecorationInfo)?.IsStrikethrough ?? false);

                        foreach (var inline in FindRuns(r))
                        {
                            var info = new DecorationInfo(inline.Tag as DecorationInfo)
                            {
                                IsStrikethrough = isStrikethrough
                            };
                            inline.Tag = info;

                            inline.TextDecorations = new TextDecorationCollection();
                            if (info.IsUnderline)
                            {
                                inline.TextDecorations.Add(TextDecorations.Underline);
                            }
                            if (info.IsStrikethrough)
                            {
                                inline.TextDecorations.Add(TextDecorations.Strikethrough);
                            }
                        }
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;

                RichTextBox_TextChanged(null!, null!);
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleFont, (s, a) =>
            {
                // Flips the shared setting; RichTextEditor_PropertyChanged then runs UpdateFont in
                // every loaded editor.
                SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible = !SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible;
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, (s, a) =>
            {
                // OnPasting reads this flag to decide whether RTF copied from outside this editor
                // keeps its styling.
                SettingsBase<ControlSettings>.Default.RichTextEditor.AllowStyledPastingFromOtherApps = !SettingsBase<ControlSettings>.Default.RichTextEditor.AllowStyledPastingFromOtherApps;
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.PasteWithoutStyle, (s, a) =>
            {
                // TextOnly makes OnPasting pick a plain text format for this one paste; Styled is
                // restored afterwards.
                pasteMode = PasteMode.TextOnly;
                richTextBox.BeginChange();
                try
                {
                    richTextBox.Paste();
                }
                finally
                {
                    richTextBox.EndChange();
                }
                pasteMode = PasteMode.Styled;
            }, (s, a) => a.CanExecute = true));

            richTextBox.CommandBindings.Add(new(RichTextEditorCommands.ChangeLineBreakMode, (s, a) =>
            {
                // The new mode is saved and both boxes' bindings are rebuilt, because the Enter
                // gestures are chosen from that setting at binding time.
                if (a.Parameter is not RichTextEditorLineBreakMode mode)
                {
                    return;
                }

                SettingsBase<ControlSettings>.Default.RichTextEditor.LineBreakMode = mode;

                InitializeRichTextBoxCommands();
                InitializeTextBoxCommands();

                a.Handled = true;
            }));

            // In Enter mode a plain Enter starts a new paragraph; otherwise Shift, Ctrl or Alt
            // with Enter does. IsSubmitKey treats the opposite Enter combinations as submit.
            if (SettingsBase<ControlSettings>.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.None)));
            }
            else
            {
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Shift)));
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Control)));
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Alt)));
            }

            // Editor shortcuts: Ctrl+R resets style, Ctrl+T toggles font visibility, and Ctrl+Q
            // toggles styled pasting from other applications. Ctrl+comma and Ctrl+period, with or
            // without Shift, change size, and Ctrl+B, I, U and D toggle bold, italic, underline
            // and strikethrough.
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ResetStyle, new KeyGesture(Key.R, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleFont, new KeyGesture(Key.T, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, new KeyGesture(Key.Q, ModifierKeys.Control)));

            richTextBox.InputBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control)));

            richTextBox.InputBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control | ModifierKeys.Shift)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control | ModifierKeys.Shift)));

            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleBold, new KeyGesture(Key.B, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleItalic, new KeyGesture(Key.I, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleUnderline, new KeyGesture(Key.U, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new(RichTextEditorCommands.ToggleStrikethrough, new KeyGesture(Key.D, ModifierKeys.Control)));


            DisableUnusedCommands();
        }

        /// <summary>
        /// Sets up the plain box's bindings. Its styling commands never edit the box; they call
        /// CreateDecorations, which replaces Decorations with spans styling the selection, or the
        /// whole text when nothing is selected, and OnSourceChanged then switches to the rich box.
        /// </summary>
        private void InitializeTextBoxCommands()
        {
            textBox!.CommandBindings.Clear();
            textBox.InputBindings.Clear();
            textBox.CommandBindings.Add(new(RichTextEditorCommands.ChangeFontAndColor, (s, a) =>
            {
                var selectFrom = textBox.SelectionStart;
                var selectLength = textBox.SelectionLength;

                // The plain box has no styled runs, so the dialog opens with the defaults.
                var color = FontColor;
                var font = TextFont?.Source;

                var isChanged = false;
                var d = new FontAndColorDialog(font, color, FontColor) { Owner = Window.GetWindow(this), };
                d.ValueChanged += (sender, e) =>
                {
                    isChanged = true;
                    ChangeFontAndColorFromDialogCommand(e.Result.Font, e.Result.Foreground);
                };
                if (isChanged || (d.ShowDialog() ?? false))
                {
                    var result = d.Result;
                    ChangeFontAndColorFromDialogCommand(result.Font, result.Foreground);
                }

                // After a non-default choice Decorations is no longer empty and the rich box is
                // shown, so focus and selection move there. The offsets match because both boxes
                // count "\r\n" as two characters.
                if (Decorations is not null && !Decorations.IsEmpty)
                {
                    richTextBox!.Focus();
                    richTextBox.Selection.Select(GetTextPointerFromTextOffset(selectFrom), GetTextPointerFromTextOffset(selectFrom + selectLength));
                }
                else
                {
                    textBox.Focus();
                    textBox.Select(selectFrom, selectLength);
                }

                // Values equal to the defaults become null, so they add no font or color to the
                // span.
                void ChangeFontAndColorFromDialogCommand(string? font, Color? color)
                {
                    if (font == TextFont?.Source)
                    {
                        font = null;
                    }
                    if (color == FontColor)
                    {
                        color = null;
                    }
                    CreateDecorations(selectFrom, selectLength, font: font, color: color);
                }
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                // A scale of 1 + 0.75 / size matches one rich box increase from scale 1; at size
                // 20 that is 1.0375.
                CreateDecorations(start, end, scale: 1 + 0.75 / textBox.FontSize);
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                // At size 20, 1 − 0.75 / 20 = 0.9625, the same size as one rich box decrease from
                // scale 1.
                CreateDecorations(start, end, scale: 1 - 0.75 / textBox.FontSize);
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleBold, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                // The plain box has no existing style to toggle, so bold is turned on for the
                // selection, or for the whole text when nothing is selected; the italic, underline
                // and strikethrough commands below work the same way.
                CreateDecorations(start, end, isBold: true);
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleItalic, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                CreateDecorations(start, end, isItalic: true);
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleUnderline, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                CreateDecorations(start, end, isUnderline: true);
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleStrikethrough, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var end = textBox.SelectionLength;
                CreateDecorations(start, end, isStrikethrough: true);
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleFont, (s, a) =>
            {
                SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible = !SettingsBase<ControlSettings>.Default.RichTextEditor.IsFontFamilyVisible;
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, (s, a) =>
            {
                SettingsBase<ControlSettings>.Default.RichTextEditor.AllowStyledPastingFromOtherApps = !SettingsBase<ControlSettings>.Default.RichTextEditor.AllowStyledPastingFromOtherApps;
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.PasteWithoutStyle, (s, a) =>
            {
                pasteMode = PasteMode.TextOnly;
                textBox.Paste();
                pasteMode = PasteMode.Styled;
            }, (s, a) => a.CanExecute = true));

            textBox.CommandBindings.Add(new(RichTextEditorCommands.ChangeLineBreakMode, (s, a) =>
            {
                if (a.Parameter is not RichTextEditorLineBreakMode mode)
                {
                    return;
                }

                SettingsBase<ControlSettings>.Default.RichTextEditor.LineBreakMode = mode;

                InitializeRichTextBoxCommands();
                InitializeTextBoxCommands();

                a.Handled = true;
            }));

            if (SettingsBase<ControlSettings>.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.None)));
            }
            else
            {
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Shift)));
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Control)));
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Alt)));
            }

            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleFont, new KeyGesture(Key.T, ModifierKeys.Control)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, new KeyGesture(Key.Q, ModifierKeys.Control)));

            textBox.InputBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control)));

            textBox.InputBindings.Add(new(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control | ModifierKeys.Shift)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control | ModifierKeys.Shift)));

            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleBold, new KeyGesture(Key.B, ModifierKeys.Control)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleItalic, new KeyGesture(Key.I, ModifierKeys.Control)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleUnderline, new KeyGesture(Key.U, ModifierKeys.Control)));
            textBox.InputBindings.Add(new(RichTextEditorCommands.ToggleStrikethrough, new KeyGesture(Key.D, ModifierKeys.Control)));
        }

        /// <summary>
        /// Escape always submits. In Enter mode, where a plain Enter inserts a paragraph, Enter
        /// with any modifier submits; in the other mode a plain Enter submits and a modified Enter
        /// inserts a paragraph.
        /// </summary>
        private static bool IsSubmitKey(ModifierKeys modifier, Key key)
        {
            if (key is Key.Escape)
            {
                return true;
            }

            if (SettingsBase<ControlSettings>.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                return modifier is not ModifierKeys.None && key is Key.Enter;
            }
            else
            {
                return modifier is ModifierKeys.None && key is Key.Enter;
            }
        }

        /// <summary>
        /// Submitting moves focus to the window content and ends the edit, then raises Submit with
        /// the current Text (empty when null) and Decorations. The key is marked handled so the box
        /// does not also process it.
        /// </summary>
        void TextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (IsEnterToClearFocusEnabled && IsSubmitKey(Keyboard.Modifiers, e.Key))
            {
                FocusHelper.FocusWindowContent(sender as DependencyObject);
                InvokeEndEdit();
                Submit?.Invoke(this, new RichTextEditorSubmitEventArgs(Text ?? string.Empty, Decorations));
                e.Handled = true;
            }
        }

        /// <summary>
        /// Starts an edit session on the first focus of either box; focus moving between the boxes
        /// does not restart it, because isEditing is still true. The window handlers added here end
        /// the session on a click elsewhere, on window deactivation, or on a visibility change.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (isEditing)
            {
                return;
            }

            using (locker.EnterScope())
            {
                if (toolBarTray is not null)
                {
                    toolBarTray.IsEnabled = true;
                }

                isEditing = true;

                BeginEdit?.Invoke(this, EventArgs.Empty);

                window = Window.GetWindow(this);
                if (window is not null)
                {
                    window.PreviewMouseDown += Window_PreviewMouseDown;
                    window.Deactivated += Window_Deactivated;
                    window.IsVisibleChanged += Window_IsVisibleChanged;
                }
            }
        }

        /// <summary>
        /// Only a focus loss by the box that is active under hasDecoration ends the edit.
        /// OnSourceChanged updates hasDecoration before switching boxes, so the hidden box losing
        /// focus to the new one is ignored and the session continues.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (hasDecoration && sender != richTextBox)
            {
                return;
            }
            if (!hasDecoration && sender != textBox)
            {
                return;
            }

            InvokeEndEdit();

            // The tool bar stays disabled outside an edit session and is re-enabled in
            // TextBox_GotFocus.
            if (toolBarTray is not null)
            {
                toolBarTray.IsEnabled = false;
            }
        }

        /// <summary>
        /// テキストをクリアして空文字列にする
        /// </summary>
        public void Clear()
        {
            // Both properties are reset, and the Decorations change makes OnSourceChanged show the
            // plain box again.
            Text = string.Empty;
            Decorations = ImmutableList<TextDecoration>.Empty;
        }

        /// <summary>
        /// Ends the session once; later calls see isEditing false and return. The handlers are
        /// removed from the same window they were added to.
        /// </summary>
        void InvokeEndEdit()
        {
            using (locker.EnterScope())
            {
                if (!isEditing)
                {
                    return;
                }

                isEditing = false;

                EndEdit?.Invoke(this, EventArgs.Empty);

                if (window is not null)
                {
                    window.PreviewMouseDown -= Window_PreviewMouseDown;
                    window.Deactivated -= Window_Deactivated;
                    window.IsVisibleChanged -= Window_IsVisibleChanged;
                }
                window = null;
            }
        }

        /// <summary>
        /// A click that hits this control's visuals keeps the session; a click anywhere else in the
        /// window ends it.
        /// </summary>
        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (VisualTreeHelper.HitTest(this, e.GetPosition(this)) is not null)
            {
                return;
            }

            ClearFocusAndEndEdit();
        }

        private void Window_Deactivated(object? sender, EventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        /// <summary>
        /// Acts only while keyboard focus is inside the control; focus is moved to the window
        /// content before the session ends.
        /// </summary>
        private void ClearFocusAndEndEdit()
        {
            if (!IsKeyboardFocusWithin)
            {
                return;
            }

            FocusHelper.FocusWindowContent(this);
            InvokeEndEdit();
        }

        /// <summary>
        /// Rebuilds Text and Decorations from the rich box after a user edit, a paste, a command or
        /// a batched replacement. The styling commands also call it directly with null arguments,
        /// which are never read.
        /// </summary>
        private void RichTextBox_TextChanged(object? sender, TextChangedEventArgs e)
        {
            if (valueChangedFrom is ValueChangedFrom.Control or ValueChangedFrom.Source or ValueChangedFrom.Normalize)
            {
                return;
            }

            // A styled paste can bring tables, lists, images or untagged runs, so the document is
            // first flattened into tagged paragraphs and runs.
            if (valueChangedFrom == ValueChangedFrom.Clipboard)
            {
                NormalizeDocument();
            }

            valueChangedFrom = ValueChangedFrom.Control;

            // Each paragraph after the first adds a line-break span of length 2 for "\r\n", and
            // each run adds a span at the current text length. A bold "ab" paragraph followed by a
            // plain "c" gives Text "ab\r\nc" and the spans (0,2 bold), (2,2 line break) and (4,1).
            var decorations = new List<TextDecoration>();
            double maxWidth = 0;
            var firstBlock = true;
            var newText = "";
            // Only paragraphs and their runs are read, which is the shape CreateDocument and
            // normalization produce.
            foreach (var paragraph in richTextBox!.Document.Blocks.OfType<Paragraph>())
            {
                double currentWidth = 0;
                if (firstBlock)
                {
                    firstBlock = false;
                }
                else
                {
                    var br = "\r\n";
                    var c = new TextDecoration(newText.Length, br.Length, IsLineBreak: true);
                    newText += br;
                    decorations.Add(c);
                }

                foreach (Run run in paragraph.Inlines.OfType<Run>())
                {
                    var info = run.Tag as DecorationInfo ?? new();
                    var start = newText.Length;
                    var length = run.Text.Length;
                    var isBold = info.IsBold;
                    var isItalic = info.IsItalic;
                    var scale = info.Scale;
                    var font = info.Font;
                    var color = info.Color;
                    var isLineBreak = false;
                    var time = 0;
                    var frame = 0;
                    var isStrikethrough = info.IsStrikethrough;
                    var isUnderline = info.IsUnderline;
                    var c = new TextDecoration(start, length, isBold, isItalic, scale, font, color, isLineBreak, time, frame, false, false, null, 0, isStrikethrough, isUnderline);

                    newText += run.Text;
                    decorations.Add(c);

                    var formattedText = CreateFormattedText(run);
                    currentWidth += formattedText.WidthIncludingTrailingWhitespace;
                }

                maxWidth = Math.Max(maxWidth, currentWidth);
            }

            // Text is written under RichTextBoxText so OnSourceChanged returns without touching
            // the boxes while Decorations still holds the old spans. Decorations is then written
            // under Control, so OnSourceChanged only refreshes hasDecoration and, if no decoration
            // remains, switches to the plain box.
            valueChangedFrom = ValueChangedFrom.RichTextBoxText;
            Text = newText;
            valueChangedFrom = ValueChangedFrom.Control;
            // The list is emptied when the text is empty or no span has decoration, which makes a
            // fully reset document fall back to the plain box.
            Decorations = Text.Length != 0 && decorations.Any(x => x.HasDecoration) ? ImmutableList.Create(decorations.ToArray()) : ImmutableList<TextDecoration>.Empty;

            // With wrapping off, the page width follows the widest line plus 12 of padding, as in
            // CreateDocument.
            if (!SettingsBase<ControlSettings>.Default.TextEditor.IsTextWrapping)
            {
                richTextBox.Document.PageWidth = maxWidth + 12;
            }

            valueChangedFrom = ValueChangedFrom.None;
        }

        /// <summary>
        /// Replaces the rich box content with its flattened form under the Normalize flag, so the
        /// replacement is not read back. The caret is saved as a plain-text offset before the swap
        /// and restored from that offset, because the old blocks are removed.
        /// </summary>
        private void NormalizeDocument()
        {
            valueChangedFrom = ValueChangedFrom.Normalize;
            var normalizedDocument = NormalizeDocument(richTextBox!.Document);

            var indexOffset = new TextRange(richTextBox.Document.ContentStart, richTextBox.CaretPosition).Text.Length;

            richTextBox.BeginChange();
            try
            {
                richTextBox.Document.Blocks.Clear();
                richTextBox.Document.Blocks.AddRange(normalizedDocument.Blocks.ToList());
                richTextBox.CaretPosition = GetTextPointerFromTextOffset(indexOffset);
            }
            finally
            {
                richTextBox.EndChange();
            }
            valueChangedFrom = ValueChangedFrom.None;
        }
        /// <summary>
        /// Builds a new document that carries the source's document-level defaults and holds one
        /// paragraph per source paragraph or line break, filled with tagged runs.
        /// </summary>
        private FlowDocument NormalizeDocument(FlowDocument document)
        {
            var normalizedDocument = new FlowDocument()
            {
                FontWeight = document.FontWeight,
                FontSize = document.FontSize,
                FontFamily = document.FontFamily,
                FontStyle = document.FontStyle,
                Foreground = document.Foreground,
            };
            foreach (var block in document.Blocks)
            {
                ParseBlock(normalizedDocument, block);
            }
            return normalizedDocument;
        }

        /// <summary>
        /// Flattens block structure into normalizedDocument. Images are dropped; lists, sections,
        /// table cells and their nested blocks are walked in order; and each paragraph becomes a
        /// new paragraph keeping its weight, size, family, style and foreground.
        /// </summary>
        private void ParseBlock(FlowDocument normalizedDocument, Block block)
        {
            if (block is BlockUIContainer)
            {
                // 画像は無視する
                return;
            }
            else if (block is System.Windows.Documents.List list)
            {
                foreach (System.Windows.Documents.ListItem item in list.ListItems)
                {
                    foreach (Block block2 in item.Blocks)
                    {
                        ParseBlock(normalizedDocument, block2);
                    }
                }
            }
            else if (block is Paragraph paragraph)
            {
                var doc = normalizedDocument.Blocks;
                var textPointer = new Paragraph()
                {
                    FontWeight = paragraph.FontWeight,
                    FontSize = paragraph.FontSize,
                    FontFamily = paragraph.FontFamily,
                    FontStyle = paragraph.FontStyle,
                    Foreground = paragraph.Foreground,
                };
                doc.Add(textPointer);

                // The new paragraph is added before its inlines are walked, so ParseInline appends
                // their runs to it as the last block.
                foreach (var inline in paragraph.Inlines)
                {
                    ParseInline(normalizedDocument, inline);
                }
            }
            else if (block is Section section)
            {
                foreach (Block block2 in section.Blocks)
                {
                    ParseBlock(normalizedDocument, block2);
                }
            }
            else if (block is Table table)
            {
                foreach (var rowGroup in table.RowGroups)
                {
                    foreach (var row in rowGroup.Rows)
                    {
                        foreach (var cell in row.Cells)
                        {
                            foreach (Block block2 in cell.Blocks)
                            {
                                ParseBlock(normalizedDocument, block2);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs are appended to the last paragraph, spans are walked, and inline images are
        /// dropped. Figures and floaters have their blocks flattened into new paragraphs, and a
        /// LineBreak starts a new paragraph, so soft breaks become the "\r\n" separators of the
        /// text model.
        /// </summary>
        private void ParseInline(FlowDocument normalizedDocument, Inline inline)
        {
            if (inline is Run run)
            {
                Paragraph p = (Paragraph)normalizedDocument.Blocks.Last();

                var tag = run.Tag as DecorationInfo;
                // Runs that already carry a tag, such as those from this editor's own document,
                // keep it; other runs get a tag inferred from their rendered properties.
                if (tag is null)
                {
                    // Bold means exactly the Bold weight, so SemiBold or Black count as not bold;
                    // underline and strikethrough are detected by looking for the standard entries
                    // of those collections.
                    var isBold = run.FontWeight == FontWeights.Bold;
                    var isItalic = run.FontStyle == FontStyles.Italic;
                    var isUnderline = run.TextDecorations.Contains(TextDecorations.Underline[0]);
                    var isStrikethrough = run.TextDecorations.Contains(TextDecorations.Strikethrough[0]);
                    // Scale is the ratio to the box size, so a size-30 run in a size-20 box gives
                    // 1.5.
                    var scale = run.FontSize / richTextBox!.FontSize;
                    var font = IsDefaultFont(run.FontFamily) ? null : run.FontFamily.Source;
                    // The cast to SolidColorBrush runs only after IsDefaultColor returned false,
                    // which it does only for solid brushes.
                    var color = IsDefaultColor(run.Foreground) ? default(Color?) : ((SolidColorBrush)run.Foreground).Color;
                    tag = new DecorationInfo(isBold, isItalic, isUnderline, isStrikethrough, scale, font, color);
                }

                // The run is recreated from the tag, so its look follows the editor's tag rules
                // rather than the pasted formatting.
                Run newRun = tag.CreateRun(run.Text, richTextBox!);

                var inlines = p.Inlines;
                inlines.Add(newRun);
            }
            else if (inline is Span span)
            {
                foreach (Inline inline2 in span.Inlines)
                {
                    ParseInline(normalizedDocument, inline2);
                }
            }
            else if (inline is InlineUIContainer)
            {
                // 画像は無視する
                return;
            }
            else if (inline is AnchoredBlock anchoredBlock)
            {
                foreach (Block block in anchoredBlock.Blocks)
                {
                    ParseBlock(normalizedDocument, block);
                }
            }
            else if (inline is LineBreak lineBreak)
            {
                Paragraph p = (Paragraph)normalizedDocument.Blocks.Last();
                var doc = normalizedDocument.Blocks;
                // The new paragraph copies the formatting of the paragraph the break was in.
                var textPointer = new Paragraph()
                {
                    FontWeight = p.FontWeight,
                    FontSize = p.FontSize,
                    FontFamily = p.FontFamily,
                    FontStyle = p.FontStyle,
                    Foreground = p.Foreground,
                };
                doc.Add(textPointer);
            }
        }

        /// <summary>
        /// Non-solid brushes, such as gradients, count as default and so are never stored as a
        /// color.
        /// </summary>
        private bool IsDefaultColor(System.Windows.Media.Brush brush)
        {
            if (brush is not SolidColorBrush s)
            {
                return true;
            }

            return IsDefaultColor(s.Color);
        }

        /// <summary>
        /// A color is default if it equals the box foreground or FontColor; when the box foreground
        /// is not a solid brush, every color counts as default.
        /// </summary>
        private bool IsDefaultColor(Color color)
        {

            if (richTextBox!.Foreground is not SolidColorBrush s)
            {
                return true;
            }
            return color == s.Color || color == FontColor;
        }

        private bool IsDefaultFont(FontFamily fontFamily)
        {
            return IsDefaultFont(fontFamily?.Source);
        }

        /// <summary>
        /// Null, empty, TextFont's source and the box's current family all mean no font decoration.
        /// </summary>
        private bool IsDefaultFont(string? fontFamily)
        {
            return string.IsNullOrEmpty(fontFamily) || fontFamily == TextFont?.Source || fontFamily == richTextBox!.FontFamily.Source;
        }

        private IEnumerable<Run> FindRuns(TextRange range)
        {
            return FindRunAndRanges(range).Select(x => x.Item1);
        }
        /// <summary>
        /// Splits a range into pieces, each inside one run, by walking plain-text offsets. Runs
        /// "ab" and "cd" in one paragraph with a range over offsets 1 to 3 yield ("ab", "b") and
        /// then ("cd", "c"). Offsets with no run, such as paragraph separators, are stepped over
        /// one at a time. Iteration is lazy, so each next offset is resolved against the document
        /// as callers change it; formatting changes leave character offsets unchanged.
        /// </summary>
        private IEnumerable<(Run, TextRange)> FindRunAndRanges(TextRange range)
        {
            var start = new TextRange(richTextBox!.Document.ContentStart, range.Start).Text.Length;
            var end = new TextRange(richTextBox.Document.ContentStart, range.End).Text.Length;
            int current = start;
            while (current < end)
            {
                var cursor = GetTextPointerFromTextOffset(current);

                var run = FindRun(cursor);
                if (run is not null)
                {
                    // The piece ends at the range end or the run end, whichever comes first.
                    var runEnd = range.End.CompareTo(run.ElementEnd) <= 0 ? range.End : run.ElementEnd;
                    var r = new TextRange(cursor, runEnd);
                    var length = r.Text.Length;
                    current += Math.Max(1, length); // 0はエラーなので最低でも1は足す

                    yield return (run, r);
                }
                else
                {
                    current++;
                }
            }
        }

        /// <summary>
        /// Returns the first run whose element span holds the pointer, start inclusive and end
        /// exclusive; returns null for a null pointer or a position outside every paragraph run.
        /// </summary>
        private Run? FindRun(TextPointer pointer)
        {
            if (pointer is not null)
            {
                return richTextBox!.Document.Blocks.OfType<Paragraph>().SelectMany(p => p.Inlines.OfType<Run>()).Where(run => run.ElementStart.CompareTo(pointer) <= 0 && pointer.CompareTo(run.ElementEnd) < 0).FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// Builds spans for the whole plain text, giving the requested attributes only to segments
        /// that start inside [start, start + length) and defaults to the rest. A selection whose
        /// clipped length is zero means the whole text. Writing Decorations runs OnSourceChanged,
        /// which switches to the rich box if any span has decoration.
        /// </summary>
        void CreateDecorations(int start, int length, bool isBold = false, bool isItalic = false, double scale = 1, string? font = null, Color? color = null, bool isStrikethrough = false, bool isUnderline = false)
        {
            var list = new List<TextDecoration>();
            start = Math.Max(0, start);
            // Length is clipped to what remains after start: text of 5, start 3 and length 10 give
            // 2.
            length = Math.Min(length, textBox!.Text.Length - start);
            if (length == 0)
            {
                start = 0;
                length = textBox.Text.Length;
            }

            var enumerator = textBox.Text.EnumerateRunes();
            var i = 0;
            var currentDecorationPosition = 0;
            var currentDecoration = "";

            // A segment is judged by its start position alone; outside the selection it gets
            // default values even when the caller passed attributes.
            TextDecoration CreateTextDecoration()
            {
                var decorationStart = currentDecorationPosition;
                var decorationLength = currentDecoration.Length;
                var isBold2 = isBold;
                var isItalic2 = isItalic;
                var scale2 = scale;
                var font2 = font;
                var color2 = color;
                var isLineBreak = false;
                var time = 0;
                var frame = 0;
                var isStrikethrough2 = isStrikethrough;
                var isUnderline2 = isUnderline;

                if (start > currentDecorationPosition || currentDecorationPosition >= start + length)
                {
                    isBold2 = false;
                    isItalic2 = false;
                    scale2 = 1;
                    font2 = null;
                    color2 = null;
                    isStrikethrough2 = false;
                    isUnderline2 = false;
                }

                var td = new TextDecoration(decorationStart, decorationLength, isBold2, isItalic2, scale2, font2, color2, isLineBreak, time, frame, false, false, null, 0, isStrikethrough2, isUnderline2);
                return td;
            }

            // Runes keep each surrogate pair together, so a boundary never falls between its two
            // halves; i counts UTF-16 units so it compares with the text box's offsets.
            var runes = enumerator
                .Select(x => x.ToString())
                .ToArray();
            for (int j = 0; j < runes.Length; j++)
            {
                var rune = runes[j];
                try
                {
                    // A "\r\n" pair, or a lone "\r" or "\n", closes the current segment and adds a
                    // line-break span of its own length. The closed segment may be empty, giving a
                    // zero-length span.
                    if (rune is "\r" or "\n")
                    {
                        if (rune == "\r" && j + 1 < runes.Length && runes[j + 1] == "\n")
                        {
                            rune += "\n";
                            j++;
                        }
                        list.Add(CreateTextDecoration());
                        list.Add(new TextDecoration(currentDecorationPosition + currentDecoration.Length, rune.Length, IsLineBreak: true));
                        currentDecorationPosition = currentDecorationPosition + currentDecoration.Length + rune.Length;
                        currentDecoration = "";
                        continue;
                    }

                    // Segments are cut at the selection start and end. "abcde" with start 1,
                    // length 2 and bold gives "a" plain at 0, "bc" bold at 1 and "de" plain at 3.
                    if (i == start || i == start + length)
                    {
                        if (currentDecoration.Length > 0)
                        {
                            list.Add(CreateTextDecoration());
                            currentDecorationPosition = currentDecorationPosition + currentDecoration.Length;
                            currentDecoration = "";
                        }
                    }

                    currentDecoration += rune;
                }
                finally
                {
                    // finally also runs on continue, so i advances past line breaks too; "\r\n"
                    // adds 2.
                    i += rune.Length;
                }
            }
            if (currentDecoration.Length > 0)
            {

                list.Add(CreateTextDecoration());
            }
            // When no span has decoration, the list is replaced by the empty list, which keeps the
            // plain box in use.
            Decorations = list.Any(x => x.HasDecoration) ? ImmutableList.Create(list.ToArray()) : ImmutableList<TextDecoration>.Empty;
        }

        /// <summary>
        /// ApplyPropertyValue の呼び出しで例外が発生した場合にロギングのみ行う
        /// </summary>
        private static void SafeApplyPropertyValue(TextRange range, DependencyProperty property, object value)
        {
            try
            {
                // Null values are skipped and nothing is applied for them.
                if (value is not null)
                {
                    range.ApplyPropertyValue(property, value);
                }
            }
            catch (Exception ex)
            {
                // A failure is logged and not rethrown, so one failing property does not stop the
                // rest of the command.
                Log.Default.Write($"装飾の変更に失敗しました。 / {property.Name} / {value}", ex);
            }
        }
    }
}
