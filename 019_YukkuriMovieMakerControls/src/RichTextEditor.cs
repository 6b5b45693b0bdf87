/*
 * Edits a string together with an immutable list of TextDecoration ranges, showing a plain TextBox
 * while no range has a decoration and a RichTextBox once any range does. Text and Decorations are
 * two-way dependency properties: OnSourceChanged pushes outside changes into whichever box is
 * visible, while TextBox_TextChanged and RichTextBox_TextChanged publish user edits back. The
 * valueChangedFrom field records where the current change began, so these handlers skip the echoes
 * of each other's writes. In rich mode each Run keeps its style in a DecorationInfo stored in its
 * Tag, and offsets are computed by walking paragraphs and runs in order, with each paragraph break
 * counted as the two characters "\r\n". Nothing works until OnApplyTemplate has found the template
 * children and AddEvnet has wired focus, key, clipboard, command and settings handlers. Focus
 * changes raise BeginEdit and EndEdit, submit keys raise Submit, and copy and paste carry
 * decorations as RTF.
 */
using System.Collections.Immutable;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    /// <summary>
    /// Property editor control whose SetFocus focuses whichever inner box currently holds the
    /// content, chosen by the cached hasDecoration flag.
    /// </summary>
    public class RichTextEditor : Control, IPropertyEditorControl, FocusHelper.IFocusable
    {
        /// <summary>
        /// Raised once when either inner box gets focus while no edit is in progress; isEditing
        /// keeps a switch between boxes from raising it again.
        /// </summary>
        public event EventHandler? BeginEdit;
        /// <summary>
        /// Raised once per edit by InvokeEndEdit, whether editing ends by losing focus, a submit
        /// key, an outside click, window deactivation or the window's visibility changing.
        /// </summary>
        public event EventHandler? EndEdit;
        /// <summary>
        /// Raised after a submit key, carrying the Text and Decorations values current at that
        /// moment.
        /// </summary>
        public event EventHandler<RichTextEditorSubmitEventArgs>? Submit;
        public static readonly DependencyProperty IsShiftEnterPlaceHolderEnabledProperty = DependencyProperty.Register(nameof(IsShiftEnterPlaceHolderEnabled), typeof(bool), typeof(RichTextEditor), new PropertyMetadata(true));
        public bool IsShiftEnterPlaceHolderEnabled
        {
            get { return (bool)GetValue(IsShiftEnterPlaceHolderEnabledProperty); }
            set { SetValue(IsShiftEnterPlaceHolderEnabledProperty, value); }
        }
        /// <summary>
        /// Defaults to null and binds two-way; every change, including those written back by this
        /// control, goes to OnSourceChanged, which uses valueChangedFrom to tell them apart.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(nameof(Text), typeof(string), typeof(RichTextEditor), new FrameworkPropertyMetadata(null, OnSourceChanged) { BindsTwoWayByDefault = true });
        /// <summary>
        /// Holds the RTF written by the most recent OnCopying of any instance, since the field is
        /// static. OnPasting compares clipboard RTF against it so styled text copied from an editor
        /// can be pasted styled even when styled pasting from other applications is turned off. A
        /// copy with the rich box hidden or with an empty selection resets it.
        /// </summary>
        private static string PastableStyle = "";
        public string? Text
        {
            get { return (string?)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        /// <summary>
        /// Defaults to an empty list and also routes changes to OnSourceChanged; the control shows
        /// the rich box exactly when at least one entry reports HasDecoration.
        /// </summary>
        public static readonly DependencyProperty DecorationsProperty = DependencyProperty.Register(nameof(Decorations), typeof(ImmutableList<TextDecoration>), typeof(RichTextEditor), new FrameworkPropertyMetadata(ImmutableList<TextDecoration>.Empty, OnSourceChanged) { BindsTwoWayByDefault = true });
        public ImmutableList<TextDecoration>? Decorations
        {
            get { return (ImmutableList<TextDecoration>?)GetValue(DecorationsProperty); }
            set { SetValue(DecorationsProperty, value); }
        }
        /// <summary>
        /// The color treated as having no color decoration: font and color commands store null
        /// instead of a color equal to it, and IsDefaultColor counts it as a default.
        /// </summary>
        public static readonly DependencyProperty FontColorProperty = DependencyProperty.Register(nameof(FontColor), typeof(Color), typeof(RichTextEditor), new PropertyMetadata(default(Color)));
        public Color FontColor
        {
            get { return (Color)GetValue(FontColorProperty); }
            set { SetValue(FontColorProperty, value); }
        }
        /// <summary>
        /// Font applied to both boxes only while the IsFontFamilyVisible setting is on; its Source
        /// is also treated as having no font decoration.
        /// </summary>
        public static readonly DependencyProperty TextFontProperty = DependencyProperty.Register(nameof(TextFont), typeof(FontFamily), typeof(RichTextEditor), new PropertyMetadata(null, TextFontChanged));
        public FontFamily? TextFont
        {
            get { return (FontFamily?)GetValue(TextFontProperty); }
            set { SetValue(TextFontProperty, value); }
        }
        /// <summary>
        /// Font changes must rebuild the inner boxes, because runs copy the box font when they are
        /// created.
        /// </summary>
        private static void TextFontChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as RichTextEditor)?.UpdateFont();
        }
        /// <summary>
        /// Pairs BeginEdit with EndEdit: set in TextBox_GotFocus and cleared by InvokeEndEdit,
        /// which does nothing if it is already clear.
        /// </summary>
        private bool isEditing = false;
        /// <summary>
        /// Cached in OnSourceChanged from Decorations; decides which box is shown, which box's
        /// LostFocus ends editing, and which box SetFocus targets.
        /// </summary>
        private bool hasDecoration;
        /// <summary>
        /// When false, Escape and Enter pass through to the inner box instead of ending the edit
        /// and raising Submit.
        /// </summary>
        public static readonly DependencyProperty IsEnterToClearFocusEnabledProperty = DependencyProperty.Register(nameof(IsEnterToClearFocusEnabled), typeof(bool), typeof(RichTextEditor), new PropertyMetadata(true));
        public bool IsEnterToClearFocusEnabled
        {
            get { return (bool)GetValue(IsEnterToClearFocusEnabledProperty); }
            set { SetValue(IsEnterToClearFocusEnabledProperty, value); }
        }
        /// <summary>
        /// Taken by TextBox_GotFocus and InvokeEndEdit around the changes to isEditing and window.
        /// </summary>
        private readonly Lock locker = new();
        /// <summary>
        /// Window whose mouse, deactivation and visibility events were subscribed when editing
        /// began; kept so InvokeEndEdit detaches from that same instance even if the control has
        /// since moved.
        /// </summary>
        private Window? window;
        /// <summary>
        /// Origin of the change in progress. The text-changed handlers and OnSourceChanged read it
        /// to ignore changes this control makes to itself; it must go back to None after each
        /// change or later user edits are dropped.
        /// </summary>
        private ValueChangedFrom valueChangedFrom = ValueChangedFrom.None;
        private TextBox? textBox;
        private RichTextBox? richTextBox;
        private ToolBarTray? toolBarTray;
        private ScrollViewer? scrollViewer;
        /// <summary>
        /// The IsFontFamilyVisible value last applied by UpdateFont, compared on Loaded to catch
        /// setting changes made while unloaded.
        /// </summary>
        private bool appliedIsFontFamilyVisible;
        /// <summary>
        /// Combined with the shared setting of the same name through two DataTriggers set up in
        /// AddEvnet; either one being false collapses the toolbar tray.
        /// </summary>
        public static readonly DependencyProperty IsToolBarVisibleProperty = DependencyProperty.Register(nameof(IsToolBarVisible), typeof(bool), typeof(RichTextEditor), new PropertyMetadata(true));
        public bool IsToolBarVisible
        {
            get { return (bool)GetValue(IsToolBarVisibleProperty); }
            set { SetValue(IsToolBarVisibleProperty, value); }
        }
        /// <summary>
        /// Points the default style key at this type so the theme's template for RichTextEditor is
        /// applied.
        /// </summary>
        static RichTextEditor()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(RichTextEditor), new FrameworkPropertyMetadata(typeof(RichTextEditor)));
        }
        /// <summary>
        /// Only drop and load wiring happens here; everything that needs the inner boxes waits for
        /// OnApplyTemplate.
        /// </summary>
        public RichTextEditor()
        {
            this.AllowDrop = true;
            this.PreviewDragOver += RichTextEditor_PreviewDragOver;
            this.Drop += RichTextEditor_Drop;
            this.Loaded += RichTextEditor_Loaded;
            this.Unloaded += RichTextEditor_Unloaded;
        }

        /// <summary>
        /// Returns early until a template has supplied all four children, since the handlers below
        /// touch them.
        /// </summary>
        private void RichTextEditor_Loaded(object sender, RoutedEventArgs e)
        {
            if (textBox == null || richTextBox == null || toolBarTray == null || scrollViewer == null)
            {
                return;
            }
            // Detaching before attaching keeps a second Loaded, or a Loaded after AddEvnet already
            // subscribed, from leaving the handlers attached twice.
            ControlSettings.Default.RichTextEditor.PropertyChanged -= RichTextEditor_PropertyChanged;
            ControlSettings.Default.TextEditor.PropertyChanged -= TextEditor_PropertyChanged;
            ControlSettings.Default.RichTextEditor.PropertyChanged += RichTextEditor_PropertyChanged;
            ControlSettings.Default.TextEditor.PropertyChanged += TextEditor_PropertyChanged;
            // Setting changes made while unloaded were missed, so they are applied now.
            if (appliedIsFontFamilyVisible != ControlSettings.Default.RichTextEditor.IsFontFamilyVisible)
            {
                UpdateFont();
            }
            // Calls the settings handler with a synthetic IsTextWrapping change so the page width
            // matches the current wrapping setting.
            TextEditor_PropertyChanged(ControlSettings.Default.TextEditor, new(nameof(ControlSettings.Default.TextEditor.IsTextWrapping)));
        }

        /// <summary>
        /// Detaches from the shared settings so a control that is out of the tree no longer reacts
        /// to them.
        /// </summary>
        private void RichTextEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            ControlSettings.Default.RichTextEditor.PropertyChanged -= RichTextEditor_PropertyChanged;
            ControlSettings.Default.TextEditor.PropertyChanged -= TextEditor_PropertyChanged;
        }

        /// <summary>
        /// Accepts drags that carry text or files; other data is left unhandled and gets the
        /// default effect.
        /// </summary>
        private void RichTextEditor_PreviewDragOver(object sender, DragEventArgs e)
        {
            var data = DataObjectFormatHandler.FromDataObject(e.Data);
            if (data.HasFiles() || data.HasText())
            {
                e.Effects = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
                e.Handled = true;
            }
        }
        /// <summary>
        /// Dropped text takes priority over dropped files. For files only the first one is used: a
        /// .txt or .rtf that exists (extension compared case-insensitively, so "a.RTF" matches) is
        /// loaded as content, and anything else puts the path itself into the editor as text.
        /// </summary>
        private void RichTextEditor_Drop(object sender, DragEventArgs e)
        {
            var data = DataObjectFormatHandler.FromDataObject(e.Data);
            if (data.HasText())
            {
                var text = data.GetText();
                SetText(text);
                e.Handled = true;
            }
            else if (data.HasFiles())
            {
                var filePath = data.GetFiles().FirstOrDefault();
                var extension = Path.GetExtension(filePath);
                if(string.Equals(extension, ".txt", StringComparison.OrdinalIgnoreCase) && File.Exists(filePath))
                {
                    var text = NormalizedTextReader.ReadToEnd(filePath);
                    SetText(text);
                }
                else if (string.Equals(extension, ".rtf", StringComparison.OrdinalIgnoreCase) && File.Exists(filePath))
                {
                    using var stream = File.OpenRead(filePath);
                    var document = new FlowDocument();
                    // Loads the RTF into a detached FlowDocument first so SetDocument can
                    // normalize it before it reaches the rich box.
                    new TextRange(document.ContentStart, document.ContentEnd).Load(stream, DataFormats.Rtf);
                    SetDocument(document);
                }
                else
                {
                    SetText(filePath);
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Switches to the plain box and replaces its whole text. When valueChangedFrom is None the
        /// resulting TextChanged writes Text and empties Decorations, so any previous styling is
        /// dropped.
        /// </summary>
        public void SetText(string text)
        {
            if (textBox == null || richTextBox == null)
            {
                return;
            }
            textBox.Visibility = Visibility.Visible;
            richTextBox.Visibility = Visibility.Collapsed;
            textBox.Focus();
            // A null string becomes empty.
            textBox.Text = text ?? string.Empty;
        }
        /// <summary>
        /// Shows the rich box and replaces its content with a normalized copy of the given
        /// document, so every run carries a DecorationInfo. The replacement sits inside one change
        /// block, and the resulting TextChanged publishes Text and Decorations through
        /// RichTextBox_TextChanged.
        /// </summary>
        public void SetDocument(FlowDocument document)
        {
            if (richTextBox == null)
            {
                return;
            }
            richTextBox.Visibility = Visibility.Visible;
            textBox.Visibility = Visibility.Collapsed;
            richTextBox.Focus();
            richTextBox.BeginChange();
            try
            {
                var normalized = NormalizeDocument(document);
                richTextBox.Document.Blocks.Clear();
                richTextBox.Document.Blocks.AddRange(normalized.Blocks.ToList());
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
        /// Applies an outside change of Text or Decorations. Writes that RichTextBox_TextChanged
        /// makes to Text (RichTextBoxText) are skipped entirely, and writes made while another
        /// change is in progress only refresh hasDecoration and then, in finally, switch boxes if
        /// needed. Example: the user clears the last styled run, RichTextBox_TextChanged sets
        /// Decorations to an empty list under Control, this returns at the early exit with updated
        /// false, and finally shows the plain box, copies Text into it and moves the selection
        /// across.
        /// </summary>
        private void OnSourceChanged()
        {
            if (textBox == null || richTextBox == null || this.valueChangedFrom == ValueChangedFrom.RichTextBoxText)
            {
                return;
            }
            bool updated = false;
            try
            {
                // Computed before the in-progress check so the finally block sees the new
                // decoration state even when no content is written.
                hasDecoration = Decorations?.Any(x => x.HasDecoration) ?? false;
                if (valueChangedFrom != ValueChangedFrom.None)
                {
                    return;
                }
                // While Source is set, the text-changed handlers ignore what CreateDocument or
                // textBox.Text do to the boxes.
                valueChangedFrom = ValueChangedFrom.Source;
                if (hasDecoration)
                {
                    CreateDocument();
                }
                else
                {
                    textBox.Text = Text;
                }
                updated = true;
                valueChangedFrom = ValueChangedFrom.None;
            }
            finally
            {
                // Decorations appeared while the plain box was shown: the plain selection and
                // focus are captured before it is hidden so they can be restored in the rich box.
                if (hasDecoration && richTextBox.Visibility != Visibility.Visible)
                {
                    var focused = textBox.IsFocused;
                    var selectionStart = textBox.SelectionStart;
                    var selectionLength = textBox.SelectionLength;
                    textBox.Visibility = Visibility.Collapsed;
                    richTextBox.Visibility = Visibility.Visible;
                    // updated is false when the change came from inside the control, so the rich
                    // box has not been rebuilt yet; it is built here under Source and the earlier
                    // origin is restored afterwards.
                    if (!updated)
                    {
                        var backupState = valueChangedFrom;
                        valueChangedFrom = ValueChangedFrom.Source;
                        CreateDocument();
                        valueChangedFrom = backupState;
                    }
                    if (focused)
                    {
                        try
                        {
                            richTextBox.Focus();
                        }
                        catch { }
                    }
                    // Plain-box offsets count line breaks as "\r\n", which is the same counting
                    // GetTextPointerFromTextOffset uses, so the same characters end up selected.
                    var start = GetTextPointerFromTextOffset(selectionStart);
                    var end = GetTextPointerFromTextOffset(selectionStart + selectionLength);
                    var range = new TextRange(start, end);
                    richTextBox.Selection.Select(start, end);
                }
                else if (!hasDecoration && textBox.Visibility != Visibility.Visible)
                {
                    // Decorations vanished while the rich box was shown: its selection is
                    // converted to plain offsets before the switch.
                    var focused = richTextBox.IsFocused;
                    // Offsets come from the length of the text between the document start and each
                    // selection end; paragraph breaks show up in TextRange.Text as "\r\n",
                    // matching the Text property.
                    var selectionStart = new TextRange(richTextBox.Document.ContentStart, richTextBox.Selection.Start).Text.Length;
                    var selectionEnd = new TextRange(richTextBox.Document.ContentStart, richTextBox.Selection.End).Text.Length;
                    textBox.Visibility = Visibility.Visible;
                    richTextBox.Visibility = Visibility.Collapsed;
                    if (!updated)
                    {
                        var backupState = valueChangedFrom;
                        valueChangedFrom = ValueChangedFrom.Source;
                        textBox.Text = Text;
                        valueChangedFrom = backupState;
                    }
                    if (focused)
                    {
                        try
                        {
                            textBox.Focus();
                        }
                        catch { }
                    }
                    textBox.Select(selectionStart, selectionEnd - selectionStart);
                }
            }
        }
        private TextPointer GetTextPointerFromTextOffset(int offset)
        {
            return GetTextPointerFromTextOffset(richTextBox.Document, offset);
        }
        /// <summary>
        /// Maps a plain-text offset to a position by adding up run lengths paragraph by paragraph,
        /// with 2 added after each paragraph for its "\r\n". Example with paragraphs "ab" and "cd":
        /// offset 1 falls inside "ab"; offsets 2 and 3 land on the first paragraph's end; offset 4
        /// is the start of "cd"; anything past 6 gives the document end. Only top-level paragraphs
        /// and their Run inlines are counted.
        /// </summary>
        private static TextPointer GetTextPointerFromTextOffset(FlowDocument document, int offset)
        {
            int currentOffset = 0;
            foreach (Paragraph paragraph in document.Blocks.OfType<Paragraph>())
            {
                foreach (Run run in paragraph.Inlines.OfType<Run>())
                {
                    if (currentOffset <= offset && offset < currentOffset + run.Text.Length)
                    {
                        return run.ContentStart.GetPositionAtOffset(offset - currentOffset);
                    }
                    currentOffset += run.Text.Length;
                }
                currentOffset += 2;
                if (offset < currentOffset)
                {
                    return paragraph.ContentEnd;
                }
            }
            return document.ContentEnd;
        }
        /// <summary>
        /// Rebuilds the rich box from Text and Decorations in a detached document, then moves its
        /// blocks in. With no decorations every "\r\n"-separated line becomes a plain paragraph;
        /// otherwise each line-break entry starts a new paragraph and every other entry becomes a
        /// run over its slice of Text. The widest paragraph is measured so the page can be made
        /// that wide when wrapping is off.
        /// </summary>
        private void CreateDocument()
        {
            if (richTextBox == null)
            {
                return;
            }
            double fixedPageWidth = 0;
            var document = new FlowDocument();
            if (!string.IsNullOrEmpty(Text))
            {
                if (Decorations == null || Decorations.IsEmpty)
                {
                    // Splitting only on "\r\n" means a lone "\n" stays inside its line's run.
                    foreach (var line in Text.Split("\r\n"))
                    {
                        var info = new DecorationInfo();
                        var run = info.CreateRun(line, richTextBox);
                        document.Blocks.Add(new Paragraph(run));
                        var t = CreateFormattedText(run);
                        fixedPageWidth = Math.Max(fixedPageWidth, t.WidthIncludingTrailingWhitespace);
                    }
                }
                else if (!string.IsNullOrEmpty(Text) && Decorations != null)
                {
                    double width = 0;
                    Paragraph? paragraph = null;
                    foreach (var decoration in Decorations)
                    {
                        // The first entry always opens a paragraph even if it is not a line break,
                        // so text before the first break has somewhere to go.
                        if (paragraph is null || decoration.IsLineBreak)
                        {
                            fixedPageWidth = Math.Max(fixedPageWidth, width);
                            width = 0;
                            paragraph = new Paragraph();
                            document.Blocks.Add(paragraph);
                        }
                        if (!decoration.IsLineBreak)
                        {
                            var start = decoration.Start;
                            // The slice is clipped to the end of Text. Example: Text "abc" with
                            // Start 1 and Length 5 gives length 2 and the run "bc"; with Start 5
                            // the length is -2 and the loop stops.
                            var length = Math.Min(Text.Length - decoration.Start, decoration.Length);
                            if (length < 0)
                            {
                                break;
                            }
                            var line = Text.Substring(start, length);
                            var info = new DecorationInfo(decoration);
                            var run = info.CreateRun(line, richTextBox);
                            paragraph.Inlines.Add(run);
                            var t = CreateFormattedText(run);
                            width += t.WidthIncludingTrailingWhitespace;
                        }
                    }
                    // Catches the width of the last paragraph, which no later line-break entry
                    // measures.
                    fixedPageWidth = Math.Max(fixedPageWidth, width);
                }
            }
            // The 12 extra units keep the widest line from wrapping; when wrapping is on the new
            // document's PageWidth is left unset and is copied below, returning the rich box to
            // automatic width.
            if (!ControlSettings.Default.TextEditor.IsTextWrapping)
            {
                document.PageWidth = fixedPageWidth + 12d;
            }
            // The replacement happens in one change block, and callers set valueChangedFrom so the
            // resulting TextChanged is ignored.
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
        /// Measures a run with its own font, size and brush at 1 pixel per DIP; widths include
        /// trailing whitespace so lines ending in spaces are not cut short.
        /// </summary>
        private static FormattedText CreateFormattedText(Run run)
        {
            return new FormattedText(run.Text, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight, new Typeface(run.FontFamily, run.FontStyle, run.FontWeight, run.FontStretch), run.FontSize, run.Foreground, 1);
        }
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
        /// RemoveEvent runs first so handlers on the children of a previous template are detached
        /// before the fields are replaced. If any child is missing, AddEvnet returns and the
        /// control stays inert.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            RemoveEvent();
            this.textBox = this.GetTemplateChild("PARTS_TextBox") as TextBox;
            this.richTextBox = this.GetTemplateChild("PARTS_RichTextBox") as RichTextBox;
            this.toolBarTray = this.GetTemplateChild("PARTS_ToolBarTray") as ToolBarTray;
            this.scrollViewer = GetTemplateChild("PARTS_ScrollViewer") as ScrollViewer;
            AddEvnet();
        }
        /// <summary>
        /// Both boxes share the focus and key handlers. The starting mode comes from Decorations:
        /// the rich box is built from Decorations when any entry is decorated, otherwise the plain
        /// box gets Text.
        /// </summary>
        private void AddEvnet()
        {
            if (textBox == null || richTextBox == null || toolBarTray == null || scrollViewer == null)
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
            // Attached to the control itself so copy and paste from either inner box pass through
            // these handlers.
            DataObject.AddPastingHandler(this, OnPasting);
            DataObject.AddCopyingHandler(this, OnCopying);
            InitializeRichTextBoxCommands();
            InitializeTextBoxCommands();
            // Fonts are applied before the content is built so runs copy the right defaults.
            UpdateFont();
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
            // Based on the application's default ToolBarTray style; one trigger watches this
            // control's IsToolBarVisible and the other the shared setting, and either being false
            // collapses the tray.
            toolBarTray.Style = new Style(typeof(ToolBarTray), Application.Current.FindResource(typeof(ToolBarTray)) as Style)
            {
                Triggers =
                {
                    new DataTrigger()
                    {
                        Binding=new Binding(nameof(IsToolBarVisible) ){ Source=this},
                        Value=false,
                        Setters=
                        {
                            new Setter(VisibilityProperty,Visibility.Collapsed)
                        }
                    },
                    new DataTrigger()
                    {
                        Binding=new Binding(nameof(IsToolBarVisible) ){ Source = ControlSettings.Default.RichTextEditor},
                        Value=false,
                        Setters=
                        {
                            new Setter(VisibilityProperty,Visibility.Collapsed)
                        }
                    }
                }
            }!;
            // ControlSettings.Default is static, so these handlers keep the control referenced
            // until RemoveEvent or Unloaded detaches them.
            ControlSettings.Default.RichTextEditor.PropertyChanged += RichTextEditor_PropertyChanged;
            ControlSettings.Default.TextEditor.PropertyChanged += TextEditor_PropertyChanged;
        }

        /// <summary>
        /// With wrapping on, PageWidth NaN lets the document follow the viewport; with wrapping off
        /// the page is fixed at the widest paragraph plus 12 so no line wraps.
        /// </summary>
        private void TextEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ControlSettings.Default.TextEditor.IsTextWrapping))
            {
                if (richTextBox == null)
                {
                    return;
                }
                richTextBox.Document.PageWidth = ControlSettings.Default.TextEditor.IsTextWrapping ? double.NaN : ComputeDocumentWidth() + 12d;
            }
        }

        /// <summary>
        /// Adds up the run widths of each top-level paragraph and returns the largest sum, measured
        /// the same way as in CreateDocument.
        /// </summary>
        private double ComputeDocumentWidth()
        {
            var width = 0d;
            foreach (var paragraph in richTextBox!.Document.Blocks.OfType<Paragraph>())
            {
                var calculatedWith = 0d;
                foreach (var run in paragraph.Inlines.OfType<Run>())
                {
                    var t = CreateFormattedText(run);
                    calculatedWith += t.WidthIncludingTrailingWhitespace;
                }
                width = Math.Max(width, calculatedWith);
            }
            return width;
        }

        /// <summary>
        /// Always marks the wheel event handled. When the content is wider than the viewport, the
        /// wheel scrolls sideways, and a positive Delta of 120 moves 120 units left; otherwise a
        /// fresh MouseWheel event is raised on the scroll viewer's parent so surrounding scrollers
        /// still respond.
        /// </summary>
        private void ScrollViewer_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            e.Handled = true;
            if (scrollViewer!.ViewportWidth < scrollViewer.ExtentWidth) // 表示域幅<スクロール領域幅なら横スクロールに変更して本体のスクロールを抑止する
            {
                scrollViewer.ScrollToHorizontalOffset(scrollViewer.HorizontalOffset - e.Delta);
            }
            else
            {
                if (scrollViewer.Parent is FrameworkElement parent)
                {
                    var newEventArgs = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
                    {
                        RoutedEvent = MouseWheelEvent,
                        Source = e.Source
                    };
                    parent.RaiseEvent(newEventArgs);
                }
            }
        }

        /// <summary>
        /// Only the font visibility setting matters here; UpdateFont applies it.
        /// </summary>
        private void RichTextEditor_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ControlSettings.Default.RichTextEditor.IsFontFamilyVisible))
            {
                UpdateFont();
            }
        }
        /// <summary>
        /// Chooses TextFont when it is set and the shared setting shows it, otherwise the control's
        /// own FontFamily, and records the setting that was applied.
        /// </summary>
        private void UpdateFont()
        {
            if (this.textBox == null || this.richTextBox == null)
            {
                return;
            }
            appliedIsFontFamilyVisible = ControlSettings.Default.RichTextEditor.IsFontFamilyVisible;
            if (TextFont != null && ControlSettings.Default.RichTextEditor.IsFontFamilyVisible)
            {
                textBox.FontFamily = TextFont;
                richTextBox.FontFamily = TextFont;
            }
            else
            {
                textBox.FontFamily = this.FontFamily;
                richTextBox.FontFamily = this.FontFamily;
            }
            // Existing runs copied the old box font when they were made, so a visible rich box is
            // rebuilt to pick up the new one.
            if (richTextBox.Visibility == Visibility.Visible)
            {
                CreateDocument();
            }
        }

        /// <summary>
        /// Replaces the RTF of a rich-box copy with one rebuilt from the DecorationInfo of each
        /// run, so a later paste can restore the same decorations. Copies from the plain box, or
        /// with nothing selected, keep the default data and reset PastableStyle.
        /// </summary>
        private void OnCopying(object sender, DataObjectCopyingEventArgs e)
        {
            if (richTextBox!.Visibility != Visibility.Visible || richTextBox.Selection.IsEmpty)
            {
                PastableStyle = null;
                return;
            }
            var selection = richTextBox.Selection;
            // The selection is stored as plain offsets because it has to be found again in the
            // rebuilt document.
            var start = new TextRange(richTextBox.Document.ContentStart, selection.Start).Text.Length;
            var length = selection.Text.Length;
            // Document-level defaults match the rich box so unstyled runs are saved with the box's
            // own font, size, weight and color.
            var doc = new FlowDocument()
            {
                FontWeight = richTextBox.FontWeight,
                FontStyle = richTextBox.FontStyle,
                FontSize = richTextBox.FontSize,
                FontFamily = richTextBox.FontFamily,
                Foreground = richTextBox.Foreground,
            };
            foreach (var paragraph in richTextBox.Document.Blocks.OfType<Paragraph>())
            {
                var newP = new Paragraph();
                doc.Blocks.Add(newP);
                // Each run is split at the paragraph bounds and recreated from its DecorationInfo,
                // or from plain defaults when it has none.
                foreach (var tuple in FindRunAndRanges(new TextRange(paragraph.ContentStart, paragraph.ContentEnd)))
                {
                    var run = tuple.run;
                    var range = tuple.range;
                    var info = (run.Tag as DecorationInfo) ?? new DecorationInfo();
                    var newRun = info.CreateRun(range.Text, richTextBox);
                    newP.Inlines.Add(newRun);
                }
            }
            // Cuts the copied span out of the rebuilt document by mapping the same offsets again.
            var newRange = new TextRange(GetTextPointerFromTextOffset(doc, start), GetTextPointerFromTextOffset(doc, start + length));
            string rtf;
            using (var stream = new MemoryStream())
            {
                using (var sr = new StreamReader(stream))
                {
                    newRange.Save(stream, DataFormats.Rtf);
                    // Rewinds after saving so the reader starts at the beginning of the RTF.
                    stream.Seek(0, SeekOrigin.Begin);
                    rtf = sr.ReadToEnd();
                }
            }
            e.DataObject.SetData(DataFormats.Rtf, rtf);
            PastableStyle = rtf;
            e.Handled = true;
        }
        /// <summary>
        /// Picks the format a paste uses. Styled RTF paste needs pasteMode Styled, RTF on the
        /// clipboard, and either the setting that allows styled pasting from other applications or
        /// RTF equal to the last copy from an editor. Otherwise Unicode text, then ANSI text, is
        /// used, and any other data, or an exception, cancels the paste.
        /// </summary>
        private void OnPasting(object sender, DataObjectPastingEventArgs e)
        {
            try
            {
                var format = e.DataObject.GetFormats(true);
                var shouldOverrideRtfPaste = pasteMode == PasteMode.Styled && format.Contains(DataFormats.Rtf)
                && (ControlSettings.Default.RichTextEditor.AllowStyledPastingFromOtherApps || (e.DataObject.GetData(DataFormats.Rtf) as string) == PastableStyle);
                // In plain mode a styled paste first converts the content to a rich document,
                // selects the matching range, and pastes into the rich box; that inner paste
                // raises this handler again with the rich box visible and takes the branch below.
                if (shouldOverrideRtfPaste && richTextBox!.Visibility != Visibility.Visible)
                {
                    var selectionStart = textBox!.SelectionStart;
                    var selectionEnd = textBox!.SelectionStart + textBox.SelectionLength;
                    //textBoxからRichTextBoxに切り替えて貼り付け
                    textBox.Visibility = Visibility.Collapsed;
                    // Control makes RichTextBox_TextChanged ignore the rebuild done by
                    // CreateDocument.
                    valueChangedFrom = ValueChangedFrom.Control;
                    CreateDocument();
                    richTextBox.Visibility = Visibility.Visible;
                    richTextBox.Focus();
                    richTextBox.Selection.Select(GetTextPointerFromTextOffset(selectionStart), GetTextPointerFromTextOffset(selectionEnd));
                    richTextBox.Paste();
                    e.Handled = true;
                    return;
                }
                // Clipboard tells RichTextBox_TextChanged to normalize the pasted content into
                // decorated runs before it is published.
                if (shouldOverrideRtfPaste)
                {
                    e.FormatToApply = DataFormats.Rtf;
                    valueChangedFrom = ValueChangedFrom.Clipboard;
                    return;
                }
                if (format.Contains(DataFormats.UnicodeText))
                {
                    e.FormatToApply = DataFormats.UnicodeText;
                    return;
                }
                if (format.Contains(DataFormats.Text))
                {
                    e.FormatToApply = DataFormats.Text;
                    return;
                }
                e.CancelCommand();
            }
            catch
            {
                e.CancelCommand();
                return;
            }
        }

        /// <summary>
        /// Publishes user typing in the visible plain box: Text is written, then Decorations is
        /// cleared, both under Control, so OnSourceChanged only refreshes hasDecoration and the box
        /// is not rewritten.
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (textBox == null || valueChangedFrom != ValueChangedFrom.None || textBox.Visibility != Visibility.Visible)
            {
                return;
            }
            valueChangedFrom = ValueChangedFrom.Control;
            Text = textBox.Text;
            Decorations = ImmutableList.Create<TextDecoration>();
            valueChangedFrom = ValueChangedFrom.None;
        }

        /// <summary>
        /// Mirrors AddEvnet, also dropping both boxes' command bindings and the shared settings
        /// subscriptions.
        /// </summary>
        private void RemoveEvent()
        {
            if (textBox == null || richTextBox == null || scrollViewer is null)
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
            ControlSettings.Default.RichTextEditor.PropertyChanged -= RichTextEditor_PropertyChanged;
            ControlSettings.Default.TextEditor.PropertyChanged -= TextEditor_PropertyChanged;
        }
        /// <summary>
        /// Built-in formatting commands are made unavailable in the rich box so styling only
        /// changes through this control's commands, which also keep each run's DecorationInfo.
        /// EnterLineBreak is included, so breaks are always paragraphs, which is what the "\r\n"
        /// counting expects.
        /// </summary>
        private void DisableUnusedCommands()
        {
            void canExecute(object s, CanExecuteRoutedEventArgs h)
            {
                h.CanExecute = false;
                h.Handled = true;
            }
            foreach (var command in new RoutedUICommand[]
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
                EditingCommands.ToggleUnderline,
            })
            {
                richTextBox!.CommandBindings.Add(new CommandBinding(command, null, canExecute));
            }
        }
        /// <summary>
        /// Clears and rebuilds all command and input bindings of the rich box, so it can be called
        /// again when the line break mode changes. Each style command follows the same order: use
        /// the selection, or the whole document when it is empty; set Control; apply WPF properties
        /// and new Tags in one change block; reset to None; then call RichTextBox_TextChanged
        /// directly to publish Text and Decorations once.
        /// </summary>
        private void InitializeRichTextBoxCommands()
        {
            richTextBox!.CommandBindings.Clear();
            richTextBox!.InputBindings.Clear();
            // Puts back the box defaults for weight, style, size, color and font and gives every
            // touched run an empty DecorationInfo.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ResetStyle, (s, a) =>
            {
                var selection = richTextBox.Selection.IsEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    SafeApplyPropertyValue(selection, FontWeightProperty, richTextBox.FontWeight);
                    SafeApplyPropertyValue(selection, FontStyleProperty, richTextBox.FontStyle);
                    SafeApplyPropertyValue(selection, FontSizeProperty, richTextBox.FontSize);
                    SafeApplyPropertyValue(selection, ForegroundProperty, richTextBox.Foreground);
                    SafeApplyPropertyValue(selection, FontFamilyProperty, richTextBox.FontFamily);
                    foreach (var run in FindRuns(selection))
                    {
                        run.Tag = new DecorationInfo();
                    }
                }
                finally
                {
                    richTextBox.EndChange();
                }
                valueChangedFrom = ValueChangedFrom.None;
                // Called with null arguments; the handler reads neither.
                RichTextBox_TextChanged(null!, null!);
            }));
            // Opens the font and color dialog. The range is kept as plain offsets and turned back
            // into positions on each change, because every change republishes Decorations and can
            // switch the control to the plain box. Its starting values come from the run at the
            // selection start, then from FontColor and TextFont, and finally "Arial".
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ChangeFontAndColor, (s, a) =>
            {
                var isEmpty = richTextBox.Selection.IsEmpty;
                var selection = isEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                var start = new TextRange(richTextBox.Document.ContentStart, selection.Start).Text.Length;
                var length = selection.Text.Length;
                var info = FindRun(selection.Start)?.Tag as DecorationInfo;
                var color = info?.Color ?? FontColor;
                var font = info?.Font ?? TextFont?.Source ?? "Arial";
                bool isChanged = false;
                void ChangeDecorations(string? font, Color color)
                {
                    var selection = new TextRange(GetTextPointerFromTextOffset(start), GetTextPointerFromTextOffset(start + length));
                    valueChangedFrom = ValueChangedFrom.Control;
                    richTextBox.BeginChange();
                    try
                    {
                        SafeApplyPropertyValue(selection, ForegroundProperty, new SolidColorBrush(color));
                        SafeApplyPropertyValue(selection, FontFamilyProperty, new FontFamily(font ?? TextFont?.Source ?? "Arial"));
                        foreach (var run in FindRuns(selection))
                        {
                            var info = new DecorationInfo(run.Tag as DecorationInfo);
                            // Values equal to the defaults are stored as null, so picking the
                            // default color or font removes that part of the decoration.
                            info.Color = color == FontColor ? null : color;
                            info.Font = font == TextFont?.Source ? null : font;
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
                var fontAndColorDialog = new FontAndColorDialog(font, color, FontColor)
                {
                    Owner = Window.GetWindow(this),
                };
                // Each live change from the dialog is applied at once and marks isChanged; the
                // final Result is applied again when the dialog returns true or when any live
                // change occurred.
                fontAndColorDialog.ValueChanged += (s, e) =>
                {
                    isChanged = true;
                    ChangeDecorations(e.Result.Font, e.Result.Foreground);
                };
                if ((fontAndColorDialog.ShowDialog() ?? false) || isChanged)
                {
                    var result = fontAndColorDialog.Result;
                    ChangeDecorations(result.Font, result.Foreground);
                }
                // Focus goes to whichever box the published decorations selected, with the earlier
                // selection restored.
                if (Decorations != null && !Decorations.IsEmpty)
                {
                    richTextBox.Focus();
                    if (!isEmpty)
                    {
                        richTextBox.Selection.Select(GetTextPointerFromTextOffset(start), GetTextPointerFromTextOffset(start + length));
                    }
                }
                else
                {
                    textBox!.Focus();
                    if (!isEmpty)
                    {
                        textBox.Select(start, length);
                    }
                }
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            // Resizes each run piece separately: the new size is the box size times the run's
            // Scale plus 0.75, but never below 1, and that size divided by the box size becomes
            // the new Scale. Example: in a 12-point box, Scale 1 gives 12.75 and Scale 1.0625.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.IncreaseFontSize, (s, a) =>
            {
                var isEmpty = richTextBox.Selection.IsEmpty;
                var selection = isEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var (run, range) in FindRunAndRanges(selection))
                    {
                        var scale = (run.Tag as DecorationInfo)?.Scale ?? 1;
                        var fontSize = Math.Max(1, richTextBox.FontSize * scale + 0.75);
                        var newScale = fontSize / richTextBox.FontSize;
                        SafeApplyPropertyValue(range, FontSizeProperty, fontSize);
                        foreach (var item in FindRuns(range))
                        {
                            item.Tag = new DecorationInfo((item.Tag as DecorationInfo))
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
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            // Same as the increase step but subtracting 0.75: in a 12-point box, Scale 1 gives
            // 11.25 and Scale 0.9375, and tiny runs stop at size 1.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.DecreaseFontSize, (s, a) =>
            {
                var isEmpty = richTextBox.Selection.IsEmpty;
                var selection = isEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var (run, range) in FindRunAndRanges(selection))
                    {
                        var scale = (run.Tag as DecorationInfo)?.Scale ?? 1;
                        var fontSize = Math.Max(1, richTextBox.FontSize * scale - 0.75);
                        var newScale = fontSize / richTextBox.FontSize;
                        SafeApplyPropertyValue(range, FontSizeProperty, fontSize);
                        foreach (var item in FindRuns(range))
                        {
                            item.Tag = new DecorationInfo((item.Tag as DecorationInfo))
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
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            // Each run piece flips its own bold flag, so a selection that mixes bold and normal
            // text swaps both rather than making them match.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleBold, (s, a) =>
            {
                var isEmpty = richTextBox.Selection.IsEmpty;
                var selection = isEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var (run, range) in FindRunAndRanges(selection))
                    {
                        var newIsBold = !((run.Tag as DecorationInfo)?.IsBold ?? false);
                        SafeApplyPropertyValue(range, FontWeightProperty, newIsBold ? FontWeights.Bold : FontWeights.Normal);
                        foreach (var item in FindRuns(range))
                        {
                            item.Tag = new DecorationInfo((item.Tag as DecorationInfo))
                            {
                                IsBold = newIsBold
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
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            // Works like ToggleBold for the italic flag, flipping each run piece separately.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleItalic, (s, a) =>
            {
                var isEmpty = richTextBox.Selection.IsEmpty;
                var selection = isEmpty ? new TextRange(richTextBox.Document.ContentStart, richTextBox.Document.ContentEnd) : richTextBox.Selection;
                valueChangedFrom = ValueChangedFrom.Control;
                richTextBox.BeginChange();
                try
                {
                    foreach (var (run, range) in FindRunAndRanges(selection))
                    {
                        var newIsItalic = !((run.Tag as DecorationInfo)?.IsItalic ?? false);
                        SafeApplyPropertyValue(range, FontStyleProperty, newIsItalic ? FontStyles.Italic : FontStyles.Normal);
                        foreach (var item in FindRuns(range))
                        {
                            item.Tag = new DecorationInfo((item.Tag as DecorationInfo))
                            {
                                IsItalic = newIsItalic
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
            // Only flips the shared setting; RichTextEditor_PropertyChanged then calls UpdateFont
            // in every editor subscribed to the settings.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleFont, (s, a) =>
            {
                ControlSettings.Default.RichTextEditor.IsFontFamilyVisible = !ControlSettings.Default.RichTextEditor.IsFontFamilyVisible;
            }, (s, a) => a.CanExecute = true));
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, (s, a) =>
            {
                ControlSettings.Default.RichTextEditor.AllowStyledPastingFromOtherApps = !ControlSettings.Default.RichTextEditor.AllowStyledPastingFromOtherApps;
            }, (s, a) => a.CanExecute = true));
            // pasteMode is TextOnly only during this Paste call, which makes OnPasting choose a
            // text format.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.PasteWithoutStyle, (s, a) =>
            {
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
            // Ignores parameters that are not a line break mode. The settings handlers in this
            // class do not react to LineBreakMode, so Enter bindings are rebuilt only here and on
            // a new template, while IsSubmitKey reads the setting each time.
            richTextBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ChangeLineBreakMode, (s, a) =>
            {
                if (a.Parameter is not RichTextEditorLineBreakMode lineBreakMode)
                {
                    return;
                }
                ControlSettings.Default.RichTextEditor.LineBreakMode = lineBreakMode;
                InitializeRichTextBoxCommands();
                InitializeTextBoxCommands();
                a.Handled = true;
            }));
            // In Enter mode plain Enter adds a paragraph and modified Enter submits; in the other
            // mode Shift, Ctrl or Alt with Enter adds a paragraph and plain Enter submits.
            if (ControlSettings.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter)));
            }
            else
            {
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Shift)));
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Control)));
                richTextBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Alt)));
            }
            // Ctrl+R resets style; comma and period with Ctrl, with or without Shift, shrink and
            // grow text.
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ResetStyle, new KeyGesture(Key.R, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleFont, new KeyGesture(Key.T, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, new KeyGesture(Key.Q, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control | ModifierKeys.Shift)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control | ModifierKeys.Shift)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleBold, new KeyGesture(Key.B, ModifierKeys.Control)));
            richTextBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleItalic, new KeyGesture(Key.I, ModifierKeys.Control)));
            DisableUnusedCommands();
        }
        /// <summary>
        /// The plain box cannot style runs, so its commands turn the selection into a full
        /// Decorations list through CreateDecorations. OnSourceChanged then switches to the rich
        /// box once an entry is decorated. No ResetStyle gesture is bound here.
        /// </summary>
        private void InitializeTextBoxCommands()
        {
            textBox!.CommandBindings.Clear();
            textBox!.InputBindings.Clear();
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ChangeFontAndColor, (s, a) =>
            {
                // The selection is captured before the dialog opens, since each change can replace
                // the visible box.
                var selectFrom = textBox.SelectionStart;
                var selectLength = textBox.SelectionLength;
                var color = FontColor;
                var font = TextFont?.Source;
                bool isChanged = false;
                // Font and color equal to the defaults become null, so they add no decoration for
                // the selected range.
                void ChangeDecorations(string? font, Color? color)
                {
                    if (font == TextFont?.Source)
                    {
                        font = null;
                    }
                    if (color == FontColor)
                    {
                        color = null;
                    }
                    CreateDecorations(selectFrom, selectLength, false, false, 1, font, color);
                }
                var fontAndColorDialog = new FontAndColorDialog(font, color, FontColor)
                {
                    Owner = Window.GetWindow(this),
                };
                fontAndColorDialog.ValueChanged += (s, e) =>
                {
                    isChanged = true;
                    ChangeDecorations(e.Result.Font, e.Result.Foreground);
                };
                if ((fontAndColorDialog.ShowDialog() ?? false) || isChanged)
                {
                    var result = fontAndColorDialog.Result;
                    ChangeDecorations(result.Font, result.Foreground);
                }
                // After the dialog, a non-empty Decorations means the rich box is shown, so the
                // same offsets are selected there.
                if (Decorations != null && !Decorations.IsEmpty)
                {
                    richTextBox!.Focus();
                    richTextBox.Selection.Select(GetTextPointerFromTextOffset(selectFrom), GetTextPointerFromTextOffset(selectFrom + selectLength));
                }
                else
                {
                    textBox!.Focus();
                    textBox.Select(selectFrom, selectLength);
                }
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.IncreaseFontSize, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var length = textBox.SelectionLength;
                // The factor matches the rich box step of 0.75 points: for a 12-point box, 1 +
                // 0.75 / 12 = 1.0625.
                CreateDecorations(start, length, false, false, 1 + 0.75 / textBox.FontSize, null, null);
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.DecreaseFontSize, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var length = textBox.SelectionLength;
                CreateDecorations(start, length, false, false, 1 - 0.75 / textBox.FontSize, null, null);
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleBold, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var length = textBox.SelectionLength;
                // Plain text has no bold yet, so this always makes the range bold.
                CreateDecorations(start, length, true, false, 1, null, null);
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleItalic, (s, a) =>
            {
                var start = textBox.SelectionStart;
                var length = textBox.SelectionLength;
                CreateDecorations(start, length, false, true, 1, null, null);
            }, (s, a) =>
            {
                a.CanExecute = true;
            }));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleFont, (s, a) =>
            {
                ControlSettings.Default.RichTextEditor.IsFontFamilyVisible = !ControlSettings.Default.RichTextEditor.IsFontFamilyVisible;
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, (s, a) =>
            {
                ControlSettings.Default.RichTextEditor.AllowStyledPastingFromOtherApps = !ControlSettings.Default.RichTextEditor.AllowStyledPastingFromOtherApps;
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.PasteWithoutStyle, (s, a) =>
            {
                // Same as the rich box version: TextOnly only for the duration of this Paste.
                pasteMode = PasteMode.TextOnly;
                textBox.Paste();
                pasteMode = PasteMode.Styled;
            }, (s, a) => a.CanExecute = true));
            textBox.CommandBindings.Add(new CommandBinding(RichTextEditorCommands.ChangeLineBreakMode, (s, a) =>
            {
                if (a.Parameter is not RichTextEditorLineBreakMode lineBreakMode)
                {
                    return;
                }
                ControlSettings.Default.RichTextEditor.LineBreakMode = lineBreakMode;
                InitializeRichTextBoxCommands();
                InitializeTextBoxCommands();
                a.Handled = true;
            }));
            // Same Enter gestures as the rich box, so both boxes break lines the same way.
            if (ControlSettings.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter)));
            }
            else
            {
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Shift)));
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Control)));
                textBox.InputBindings.Add(new InputBinding(EditingCommands.EnterParagraphBreak, new KeyGesture(Key.Enter, ModifierKeys.Alt)));
            }
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleFont, new KeyGesture(Key.T, ModifierKeys.Control)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleAllowStyledPastingFromOtherApps, new KeyGesture(Key.Q, ModifierKeys.Control)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.DecreaseFontSize, new KeyGesture(Key.OemComma, ModifierKeys.Control | ModifierKeys.Shift)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.IncreaseFontSize, new KeyGesture(Key.OemPeriod, ModifierKeys.Control | ModifierKeys.Shift)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleBold, new KeyGesture(Key.B, ModifierKeys.Control)));
            textBox.InputBindings.Add(new InputBinding(RichTextEditorCommands.ToggleItalic, new KeyGesture(Key.I, ModifierKeys.Control)));
        }
        /// <summary>
        /// Escape always submits. In Enter mode Return submits only when a modifier is held, for
        /// example Shift+Enter; in the other mode only plain Return submits, and modified Enter
        /// breaks the paragraph.
        /// </summary>
        private static bool IsSubmitKey(ModifierKeys modifier, Key key)
        {
            if (key == Key.Escape)
            {
                return true;
            }
            if (ControlSettings.Default.RichTextEditor.LineBreakMode == RichTextEditorLineBreakMode.Enter)
            {
                return modifier != ModifierKeys.None && key == Key.Return;
            }
            return modifier == ModifierKeys.None && key == Key.Return;
        }
        /// <summary>
        /// Focus moves to the window content first, then InvokeEndEdit runs; its isEditing guard
        /// means EndEdit is raised only once even if the lost focus already ended the edit. Submit
        /// follows, and the key is handled so no line break is inserted.
        /// </summary>
        private void TextBox_PreviewKeyDown(object? sender, KeyEventArgs e)
        {
            if (IsEnterToClearFocusEnabled && IsSubmitKey(Keyboard.Modifiers, e.Key))
            {
                FocusHelper.FocusWindowContent(sender as DependencyObject);
                InvokeEndEdit();
                Submit?.Invoke(this, new(Text, Decorations));
                e.Handled = true;
            }
        }
        /// <summary>
        /// Shared by both boxes. When not already editing, enables the toolbar, raises BeginEdit,
        /// and subscribes to the window so an outside click, deactivation or visibility change ends
        /// the edit.
        /// </summary>
        private void TextBox_GotFocus(object? sender, RoutedEventArgs e)
        {
            if (isEditing)
            {
                return;
            }
            using (locker.EnterScope())
            {
                if (this.toolBarTray != null)
                {
                    this.toolBarTray.IsEnabled = true;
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
        /// Only the box that matches the current mode ends the edit; the other box loses focus
        /// while the control switches between modes, and that must not raise EndEdit.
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
            if (this.toolBarTray != null)
            {
                this.toolBarTray.IsEnabled = false;
            }
        }
        /// <summary>
        /// Empties both properties; OnSourceChanged then shows an empty plain box.
        /// </summary>
        public void Clear()
        {
            Text = string.Empty;
            Decorations = ImmutableList.Create<TextDecoration>();
        }
        /// <summary>
        /// Idempotent: it raises EndEdit only while isEditing is set, and it detaches from the
        /// window saved at the start of editing.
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
        /// Clicks whose hit test lands inside the control leave the edit running; clicks anywhere
        /// else in the window end it.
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

        private void Window_IsVisibleChanged(object? sender, DependencyPropertyChangedEventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        /// <summary>
        /// Does nothing unless focus is inside the control, so window events during other editors'
        /// edits are ignored.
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
        /// Serializes the rich box into Text and Decorations. Changes made by the control itself
        /// (Control, Source, Normalize) are skipped, and pasted content (Clipboard) is normalized
        /// first. Each paragraph after the first adds a line-break entry of length 2 and each run
        /// adds an entry at the current offset. Example: a bold "ab" paragraph followed by "c"
        /// gives "ab\r\nc" with entries (0,2,bold), (2,2,break) and (4,1).
        /// </summary>
        private void RichTextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (valueChangedFrom is ValueChangedFrom.Control or ValueChangedFrom.Source or ValueChangedFrom.Normalize)
            {
                return;
            }
            if (valueChangedFrom == ValueChangedFrom.Clipboard)
            {
                NormalizeDocument();
            }
            // Control here also ends the Clipboard state, so later edits are not normalized again.
            valueChangedFrom = ValueChangedFrom.Control;
            var decorations = new List<TextDecoration>();
            double width = 0;
            bool isFirstParagraph = true;
            string text = "";
            foreach (var paragraph in richTextBox.Document.Blocks.OfType<Paragraph>())
            {
                double calculatedWith = 0;
                if (isFirstParagraph)
                {
                    isFirstParagraph = false;
                }
                else
                {
                    var line = "\r\n";
                    var decoration = new TextDecoration(text.Length, line.Length, false, false, 1, null, null, true);
                    text += line;
                    decorations.Add(decoration);
                }
                foreach (var run in paragraph.Inlines.OfType<Run>())
                {
                    var info = (run.Tag as DecorationInfo) ?? new DecorationInfo();
                    var decoration = new TextDecoration(text.Length, run.Text.Length, info.IsBold, info.IsItalic, info.Scale, info.Font, info.Color);
                    text += run.Text;
                    decorations.Add(decoration);
                    var t = CreateFormattedText(run);
                    calculatedWith += t.WidthIncludingTrailingWhitespace;
                }
                width = Math.Max(width, calculatedWith);
            }
            // RichTextBoxText makes OnSourceChanged skip this write; Decorations is then set under
            // Control, so OnSourceChanged only refreshes hasDecoration and may switch to the plain
            // box.
            valueChangedFrom = ValueChangedFrom.RichTextBoxText;
            this.Text = text;
            valueChangedFrom = ValueChangedFrom.Control;
            // An empty text or a list with no decorated entry publishes an empty list, which sends
            // the control back to plain mode.
            var value = (Text.Length > 0 && decorations.Any(x => x.HasDecoration)) ? ImmutableList.Create<TextDecoration>(decorations.ToArray()) : ImmutableList.Create<TextDecoration>();
            this.Decorations = value;
            // Pasting or restyling can change line widths, so the fixed page width is measured
            // again from the runs.
            if (!ControlSettings.Default.TextEditor.IsTextWrapping)
            {
                richTextBox.Document.PageWidth = width + 12d;
            }
            valueChangedFrom = ValueChangedFrom.None;
        }
        /// <summary>
        /// Replaces the rich content with its normalized form under Normalize so the replacement is
        /// not serialized in the middle, and restores the caret by its plain offset.
        /// </summary>
        private void NormalizeDocument()
        {
            this.valueChangedFrom = ValueChangedFrom.Normalize;
            var normalizedDocument = NormalizeDocument(richTextBox.Document);
            var selectionStart = new TextRange(richTextBox.Document.ContentStart, richTextBox.CaretPosition).Text.Length;
            richTextBox.BeginChange();
            try
            {
                richTextBox.Document.Blocks.Clear();
                richTextBox.Document.Blocks.AddRange(normalizedDocument.Blocks.ToList());
                richTextBox.CaretPosition = GetTextPointerFromTextOffset(selectionStart);
            }
            finally
            {
                richTextBox.EndChange();
            }
            valueChangedFrom = ValueChangedFrom.None;
        }
        /// <summary>
        /// Flattens any flow document into a list of paragraphs holding only Runs that carry a
        /// DecorationInfo, keeping the document-level font defaults.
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
        /// Paragraphs are copied with their own defaults; lists, sections and table cells are
        /// flattened in order, so each nested paragraph becomes a top-level one. Block UI
        /// containers and any other block types add nothing.
        /// </summary>
        private void ParseBlock(FlowDocument normalizedDocument, Block block)
        {
            if (block is BlockUIContainer blockUIContainer)
            {
                return;
            }
            if (block is List list)
            {
                foreach (var listItem in list.ListItems)
                {
                    foreach (var listBlock in listItem.Blocks)
                    {
                        ParseBlock(normalizedDocument, listBlock);
                    }
                }
            }
            else if (block is Paragraph paragraph)
            {
                normalizedDocument.Blocks.Add(new Paragraph()
                {
                    FontWeight = paragraph.FontWeight,
                    FontSize = paragraph.FontSize,
                    FontFamily = paragraph.FontFamily,
                    FontStyle = paragraph.FontStyle,
                    Foreground = paragraph.Foreground,
                });
                foreach (var inline in paragraph.Inlines)
                {
                    ParseInline(normalizedDocument, inline);
                }
            }
            else if (block is Section section)
            {
                foreach (var sectionBlock in section.Blocks)
                {
                    ParseBlock(normalizedDocument, sectionBlock);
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
                            foreach (var cellBlock in cell.Blocks)
                            {
                                ParseBlock(normalizedDocument, cellBlock);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Each Run is added to the last paragraph of the normalized document. Runs without a
        /// DecorationInfo get one derived from their look: bold only for exactly FontWeights.Bold,
        /// Scale as run size over box size (18 in a 12-point box gives 1.5), and font or color set
        /// to null when IsDefaultFont or IsDefaultColor says they are defaults. Spans recurse,
        /// inline UI containers are dropped, figure and floater blocks become paragraphs, and a
        /// LineBreak starts a new paragraph.
        /// </summary>
        private void ParseInline(FlowDocument normalizedDocument, Inline inline)
        {
            if (inline is Run run)
            {
                var paragraph = (Paragraph)normalizedDocument.Blocks.Last();
                var info = run.Tag as DecorationInfo;
                if (info == null)
                {
                    var isBold = run.FontWeight == FontWeights.Bold;
                    var isitalic = run.FontStyle == FontStyles.Italic;
                    var scale = run.FontSize / this.richTextBox!.FontSize;
                    var font = IsDefaultFont(run.FontFamily) ? null : run.FontFamily.Source;
                    var color = IsDefaultColor(run.Foreground) ? (Color?)null : ((SolidColorBrush)run.Foreground).Color;
                    info = new DecorationInfo(isBold, isitalic, scale, font, color);
                }
                var newRun = info.CreateRun(run.Text, richTextBox);
                paragraph.Inlines.Add(newRun);
            }
            else if (inline is Span span)
            {
                foreach (var spanInline in span.Inlines)
                {
                    ParseInline(normalizedDocument, spanInline);
                }
            }
            else if (inline is InlineUIContainer)
            {
            }
            else if (inline is AnchoredBlock anchoredBlock)
            {
                // Blocks of an anchored block are appended as paragraphs, so later runs of the
                // enclosing paragraph land in the last of them.
                foreach (var block in anchoredBlock.Blocks)
                {
                    ParseBlock(normalizedDocument, block);
                }
            }
            else if (inline is LineBreak lineBreak)
            {
                var paragraph = (Paragraph)normalizedDocument.Blocks.Last();
                normalizedDocument.Blocks.Add(new Paragraph()
                {
                    FontWeight = paragraph.FontWeight,
                    FontSize = paragraph.FontSize,
                    FontFamily = paragraph.FontFamily,
                    FontStyle = paragraph.FontStyle,
                    Foreground = paragraph.Foreground,
                });
            }
        }
        /// <summary>
        /// Any brush other than a solid color counts as default, so gradient or image foregrounds
        /// turn into no color.
        /// </summary>
        private bool IsDefaultColor(Brush brush)
        {
            if (brush is not SolidColorBrush solidColorBrush)
            {
                return true;
            }
            return IsDefaultColor(solidColorBrush.Color);
        }
        /// <summary>
        /// A color is default when it equals the rich box foreground or FontColor; a non-solid box
        /// foreground makes every color count as default.
        /// </summary>
        private bool IsDefaultColor(Color color)
        {
            if (richTextBox!.Foreground is not SolidColorBrush originalBrush)
            {
                return true;
            }
            return color == originalBrush.Color || color == this.FontColor;
        }
        private bool IsDefaultFont(FontFamily fontFamily)
        {
            if (!IsDefaultFont(fontFamily?.Source))
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Null or empty, the TextFont source, and the rich box's font source all count as no font
        /// decoration.
        /// </summary>
        private bool IsDefaultFont(string? fontFamily)
        {
            if (fontFamily is null or "")
            {
                return true;
            }
            if (fontFamily == TextFont?.Source)
            {
                return true;
            }
            if (fontFamily == richTextBox!.FontFamily.Source)
            {
                return true;
            }
            return false;
        }
        private IEnumerable<Run> FindRuns(TextRange range)
        {
            return FindRunAndRanges(range).Select(x => x.run);
        }
        /// <summary>
        /// Splits a range into pieces that each lie within one run. It walks plain offsets from the
        /// range start, finds the run at each position, yields the part from there to the earlier
        /// of the range end and the run end, and advances by that part's length, at least 1.
        /// Example: runs "ab" and "cd" with offsets 1 to 3 give a piece of "ab" and then a piece of
        /// "cd". Offsets on a paragraph break have no run and are stepped over one by one.
        /// </summary>
        private IEnumerable<(Run run, TextRange range)> FindRunAndRanges(TextRange range)
        {
            int start = new TextRange(richTextBox!.Document.ContentStart, range.Start).Text.Length;
            int end = new TextRange(richTextBox.Document.ContentStart, range.End).Text.Length;
            int current = start;
            while (current < end)
            {
                var pointer = GetTextPointerFromTextOffset(current);
                var run = FindRun(pointer);
                if (run is null)
                {
                    current++;
                    continue;
                }
                var newEnd = range.End.CompareTo(run.ElementEnd) <= 0 ? range.End : run.ElementEnd;
                var newRange = new TextRange(pointer, newEnd);
                var length = newRange.Text.Length;
                // Advancing at least 1 keeps the loop moving when a piece's text is empty.
                current += Math.Max(1, length);
                // Pieces are produced lazily, so a caller that styles each piece sees the document
                // as changed by the previous one.
                yield return (run, newRange);
            }
        }
        /// <summary>
        /// Searches every run of every top-level paragraph for the one whose element start is at or
        /// before the position and whose element end is after it, returning null when none matches.
        /// </summary>
        private Run? FindRun(TextPointer? pointer)
        {
            if (pointer == null)
            {
                return null;
            }
            return richTextBox!.Document.Blocks.OfType<Paragraph>().SelectMany(p => p.Inlines.OfType<Run>()).Where(run => run.ElementStart.CompareTo(pointer) <= 0 && pointer.CompareTo(run.ElementEnd) < 0).FirstOrDefault();
        }
        /// <summary>
        /// Builds a full Decorations list for the plain text: it splits the text at start and start
        /// + length and at every line break, gives the requested style to segments that begin
        /// inside the range and no style to the rest. An empty selection means the whole text.
        /// Example: "abc\r\nde" with start 1, length 1 and bold gives (0,1), (1,1,bold), (2,1),
        /// break (3,2) and (5,2).
        /// </summary>
        private void CreateDecorations(int start, int length, bool isBold, bool isItalic, double scale, string? font, Color? color)
        {
            var decorations = new List<TextDecoration>();
            start = Math.Max(0, start);
            length = Math.Min(length, textBox!.Text.Length - start);
            if (length == 0)
            {
                start = 0;
                length = textBox.Text.Length;
            }
            // Walks by rune so a surrogate pair is never split, while index still counts UTF-16
            // units to match TextBox offsets.
            var enumerator = textBox.Text.EnumerateRunes();
            int index = 0;
            int currentDecorationPosition = 0;
            string currentDecoration = "";
            TextDecoration CreateTextDecoration()
            {
                // Only a segment's start is checked, which works because segments are cut at both
                // range bounds.
                var isValidDecoration = start <= currentDecorationPosition && currentDecorationPosition < start + length;
                if (!isValidDecoration)
                {
                    return new TextDecoration(currentDecorationPosition, currentDecoration.Length);
                }
                var newDecoration = new TextDecoration(currentDecorationPosition, currentDecoration.Length, isBold, isItalic, scale, font, color);
                return newDecoration;
            }
            var characters = enumerator.Select(x => x.ToString()).ToArray();
            for (var i = 0; i < characters.Length; i++)
            {
                var str = characters[i];
                try
                {
                    if (str is "\r" or "\n")
                    {
                        // "\r\n" is joined into one break entry of length 2, while a lone "\r" or
                        // "\n" gives an entry of length 1.
                        if (str is "\r" && i + 1 < characters.Length && characters[i + 1] == "\n")
                        {
                            str += "\n";
                            i++;
                        }
                        decorations.Add(CreateTextDecoration());
                        decorations.Add(new TextDecoration(currentDecorationPosition + currentDecoration.Length, str.Length, false, false, 1, null, null, true));
                        currentDecorationPosition = currentDecorationPosition + (currentDecoration.Length + str.Length);
                        currentDecoration = "";
                        continue;
                    }
                    if (index == start || index == start + length)
                    {
                        if (currentDecoration.Length > 0)
                        {
                            decorations.Add(CreateTextDecoration());
                            currentDecorationPosition = currentDecorationPosition + currentDecoration.Length;
                            currentDecoration = "";
                        }
                    }
                    currentDecoration += str;
                }
                finally
                {
                    // Runs in finally so the index also advances past characters consumed by the
                    // continue for line breaks.
                    index += str.Length;
                }
            }
            if (currentDecoration.Length > 0)
            {
                decorations.Add(CreateTextDecoration());
            }
            // If no entry ends up decorated, the empty list is published so the control stays in
            // plain mode.
            var value = decorations.Any(x => x.HasDecoration) ? ImmutableList.Create(decorations.ToArray()) : ImmutableList.Create<TextDecoration>();
            Decorations = value;
        }
        /// <summary>
        /// Null values are ignored and failures are logged and swallowed, so one property that
        /// cannot be applied does not stop the remaining steps of a command.
        /// </summary>
        private static void SafeApplyPropertyValue(TextRange range, DependencyProperty property, object value)
        {
            if (value is null)
            {
                return;
            }
            try
            {
                range.ApplyPropertyValue(property, value);
                return;
            }
            catch (Exception ex)
            {
                Log.Default.Write($"装飾の変更に失敗しました。 / {property.Name} / {value}", ex);
                return;
            }
        }
        /// <summary>
        /// Styled unless a PasteWithoutStyle command is pasting right now.
        /// </summary>
        private PasteMode pasteMode = PasteMode.Styled;
        enum PasteMode
        {
            Styled,
            TextOnly,
        }
        /// <summary>
        /// Origin of the change in progress: Control for edits and commands inside the control,
        /// Source for writes coming from the bound properties, Clipboard for a styled paste
        /// awaiting normalization, Normalize while the document is replaced, and RichTextBoxText
        /// while serialized text is written to the Text property.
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
        /// Style of one run, kept in its Tag. Scale 1, a null Font and a null Color mean the run
        /// uses the rich box's size, font and foreground.
        /// </summary>
        class DecorationInfo
        {
            public bool IsBold { get; set; }
            public bool IsItalic { get; set; }
            public double Scale { get; set; } = 1;
            public string? Font { get; set; }
            public Color? Color { get; set; }

            public DecorationInfo() { }
            public DecorationInfo(TextDecoration decoration) : this(decoration.IsBold, decoration.IsItalic, decoration.Scale, decoration.Font, decoration.Foreground)
            {
            }
            /// <summary>
            /// Copies another instance, falling back to the plain defaults when it is null;
            /// commands build new instances this way instead of changing a run's existing one.
            /// </summary>
            public DecorationInfo(DecorationInfo? decorationInfo) : this(decorationInfo?.IsBold ?? false, decorationInfo?.IsItalic ?? false, decorationInfo?.Scale ?? 1, decorationInfo?.Font, decorationInfo?.Color)
            {
            }
            public DecorationInfo(bool isBold, bool isItalic, double scale, string? font, Color? color)
            {
                IsBold = isBold;
                IsItalic = isItalic;
                Scale = scale;
                Font = font;
                Color = color;
            }
            public Run CreateRun(string line, RichTextBox targetRichTextBox)
            {
                return CreateRun(line, targetRichTextBox.FontWeight, targetRichTextBox.FontStyle, targetRichTextBox.FontSize, targetRichTextBox.FontFamily, targetRichTextBox.Foreground);
            }
            /// <summary>
            /// Makes a run whose size is the default size times Scale and whose other settings fall
            /// back to the given defaults, tagging it with this instance so its style can be read
            /// back when serializing, copying or normalizing.
            /// </summary>
            public Run CreateRun(string line, FontWeight defaultFontWeight, FontStyle defaultFontStyle, double defaultFontSize, FontFamily defaultFontFamily, Brush defaultForeground)
            {
                var run = new Run()
                {
                    Text = line,
                    FontWeight = IsBold ? FontWeights.Bold : defaultFontWeight,
                    FontStyle = IsItalic ? FontStyles.Italic : defaultFontStyle,
                    FontSize = defaultFontSize * Scale,
                    FontFamily = string.IsNullOrEmpty(Font) ? defaultFontFamily : new FontFamily(Font),
                    Foreground = Color == null ? defaultForeground : new SolidColorBrush(Color.Value),
                    Tag = this,
                };
                return run;
            }
        }
    }
}
