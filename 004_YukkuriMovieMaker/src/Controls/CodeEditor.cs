/*
 * Wraps the AvalonEdit editor found in the control template so that code can be edited as a bound
 * property, adding folding, a completion popup, a toolbar and syntax highlighting that depends on
 * the current theme. Text moves in one direction at a time, decided by isEditing. Outside an edit
 * session, new Text values are written into the editor. Inside a session, which starts when the
 * editor gets focus, editor changes are copied back into Text. A session ends on Escape, on lost
 * focus, on window deactivation or hiding, or on a click outside the control; the end pushes the
 * binding source and raises EndEdit. Template parts are re-hooked on every OnApplyTemplate, and
 * the theme subscription is held only while the control is loaded.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shell;

using ICSharpCode.AvalonEdit;
using ICSharpCode.AvalonEdit.CodeCompletion;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Folding;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;

using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls.AvalonEdit.AutoCompletionStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.FoldingStrategy;
using YukkuriMovieMaker.Controls.AvalonEdit.ToolBarStrategy;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Controls
{
    internal class CodeEditor : Control, IPropertyEditorControl
    {
        /// <summary>
        /// Raised at most once per session, guarded by isEditing; EndEdit fires only after the
        /// binding source has received the final text.
        /// </summary>
        public event EventHandler? BeginEdit;
        public event EventHandler? EndEdit;

        /// <summary>
        /// The callback writes the new value into the editor only outside a session, so values
        /// copied back from Editor_TextChanged while typing don't reset the editor's text and
        /// caret; before the template is applied it does nothing, and AddEvents copies Text in
        /// later.
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(CodeEditor),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (s, a) =>
            {
                if (s is CodeEditor textBox && !textBox.isEditing && textBox.editor is not null)
                {
                    textBox.editor.Text = (string)a.NewValue;
                    textBox.FoldingStrategy?.UpdateFoldings(textBox.manager, textBox.editor.Document);
                }
            }));
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
        public static readonly DependencyProperty ShowLineNumbersProperty = DependencyProperty.Register(
            nameof(ShowLineNumbers),
            typeof(bool),
            typeof(CodeEditor),
            new PropertyMetadata(false));

        public bool ShowLineNumbers
        {
            get => (bool)GetValue(ShowLineNumbersProperty);
            set => SetValue(ShowLineNumbersProperty, value);
        }
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty = DependencyProperty.Register(
            nameof(HorizontalScrollBarVisibility),
            typeof(ScrollBarVisibility),
            typeof(CodeEditor),
            new PropertyMetadata(ScrollBarVisibility.Hidden));

        public ScrollBarVisibility HorizontalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty);
            set => SetValue(HorizontalScrollBarVisibilityProperty, value);
        }
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty = DependencyProperty.Register(
            nameof(VerticalScrollBarVisibility),
            typeof(ScrollBarVisibility),
            typeof(CodeEditor),
            new PropertyMetadata(ScrollBarVisibility.Hidden));

        public ScrollBarVisibility VerticalScrollBarVisibility
        {
            get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty);
            set => SetValue(VerticalScrollBarVisibilityProperty, value);
        }
        /// <summary>
        /// Written by ThemeManager_ThemeChanged; no default metadata is given.
        /// </summary>
        public static readonly DependencyProperty SyntaxHighlightingProperty = DependencyProperty.Register(
            nameof(SyntaxHighlighting),
            typeof(IHighlightingDefinition),
            typeof(CodeEditor),
            null);

        public IHighlightingDefinition? SyntaxHighlighting
        {
            get => (IHighlightingDefinition?)GetValue(SyntaxHighlightingProperty);
            set => SetValue(SyntaxHighlightingProperty, value);
        }
        /// <summary>
        /// Defaults to "C#"; each change reloads the highlighting at once, and any load exception
        /// propagates out of the setter, unlike the caught reapply in CodeEditor_Loaded.
        /// </summary>
        public static readonly DependencyProperty CodeLanguageProperty = DependencyProperty.Register(
            nameof(CodeLanguage),
            typeof(string),
            typeof(CodeEditor),
            new PropertyMetadata("C#", (s, a) =>
            {
                if (s is not CodeEditor editor)
                {
                    return;
                }

                editor.ThemeManager_ThemeChanged(null, null);
            }));

        public string CodeLanguage
        {
            get => (string)GetValue(CodeLanguageProperty);
            set => SetValue(CodeLanguageProperty, value);
        }
        public static readonly DependencyProperty EditorMaxHeightProperty = DependencyProperty.Register(
            nameof(EditorMaxHeight),
            typeof(double),
            typeof(CodeEditor),
            new PropertyMetadata(500.0));

        public double EditorMaxHeight
        {
            get => (double)GetValue(EditorMaxHeightProperty);
            set => SetValue(EditorMaxHeightProperty, value);
        }
        /// <summary>
        /// A new strategy recomputes folds only once the template is applied; setting null leaves
        /// the existing folds as they are, since the null-conditional call does nothing.
        /// </summary>
        public static readonly DependencyProperty FoldingStrategyProperty = DependencyProperty.Register(
            nameof(FoldingStrategy),
            typeof(IFoldingStrategy),
            typeof(CodeEditor),
            new PropertyMetadata(null, (s, a) =>
            {
                if (s is not CodeEditor editor || editor.editor is null || editor.manager is null)
                {
                    return;
                }
                editor.FoldingStrategy?.UpdateFoldings(editor.manager, editor.editor.Document);
            }));

        public IFoldingStrategy? FoldingStrategy
        {
            get => (IFoldingStrategy?)GetValue(FoldingStrategyProperty);
            set => SetValue(FoldingStrategyProperty, value);
        }
        /// <summary>
        /// Queried on each entered character; null means no popup ever opens.
        /// </summary>
        public static readonly DependencyProperty AutoCompletionStrategyProperty = DependencyProperty.Register(
            nameof(AutoCompletionStrategy),
            typeof(IAutoCompletionStrategy),
            typeof(CodeEditor),
            null);

        public IAutoCompletionStrategy? AutoCompletionStrategy
        {
            get => (IAutoCompletionStrategy?)GetValue(AutoCompletionStrategyProperty);
            set => SetValue(AutoCompletionStrategyProperty, value);
        }
        /// <summary>
        /// Every change rebuilds the toolbar from scratch through InitToolBar.
        /// </summary>
        public static readonly DependencyProperty ToolBarStrategyProperty = DependencyProperty.Register(
            nameof(ToolBarStrategy),
            typeof(IToolBarStrategy),
            typeof(CodeEditor),
            new PropertyMetadata(null, (s, a) =>
            {
                if (s is not CodeEditor editor)
                {
                    return;
                }

                editor.InitToolBar();
            }));

        public IToolBarStrategy? ToolBarStrategy
        {
            get => (IToolBarStrategy?)GetValue(ToolBarStrategyProperty);
            set => SetValue(ToolBarStrategyProperty, value);
        }
        /// <summary>
        /// Window whose events were hooked when the session began, kept so that InvokeEndEdit
        /// unhooks that same instance.
        /// </summary>
        private Window? window;
        private ICSharpCode.AvalonEdit.TextEditor? editor;
        private ToolBarTray? toolBarTray;
        /// <summary>
        /// Installed on the current TextArea by AddEvents and uninstalled by RemoveEvents before
        /// the template parts are swapped.
        /// </summary>
        private FoldingManager? manager;
        /// <summary>
        /// The only completion popup; null when none is open, so at most one exists at a time.
        /// </summary>
        private CompletionWindow? completionWindow;
        /// <summary>
        /// True between InvokeBeginEdit and InvokeEndEdit; both Text-change paths read it to decide
        /// which way text flows.
        /// </summary>
        private bool isEditing = false;
        /// <summary>
        /// Theme name of the last highlighting that loaded without error; CodeEditor_Loaded
        /// compares it to skip needless reloads.
        /// </summary>
        private string? appliedTheme;
        /// <summary>
        /// Theme of the last logged reapply failure, so repeated Loaded events under the same
        /// failing theme log only once.
        /// </summary>
        private string? loggedReapplyFailureTheme;

        /// <summary>
        /// Held around the isEditing transitions; BeginEdit and EndEdit handlers run while it is
        /// held.
        /// </summary>
        private readonly Lock locker = new();

        static CodeEditor()
        {
            // Points the control at its own default style, whose template has to supply the
            // PART_Editor and PART_ToolBar parts.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CodeEditor), new FrameworkPropertyMetadata(typeof(CodeEditor)));
        }

        public CodeEditor()
        {
            Loaded += CodeEditor_Loaded;
            Unloaded += CodeEditor_Unloaded;
        }

        /// <summary>
        /// Removing the handler before adding it keeps a repeated Loaded from subscribing twice. A
        /// theme change missed while the control was unloaded is caught up here. A failure is
        /// logged and swallowed, and because appliedTheme then keeps its old value, the next Loaded
        /// tries again.
        /// </summary>
        private void CodeEditor_Loaded(object sender, RoutedEventArgs e)
        {
            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
            ThemeManager.Instance.ThemeChanged += ThemeManager_ThemeChanged;

            if (appliedTheme != ThemeManager.Instance.CurrentThemeName)
            {
                try
                {
                    ThemeManager_ThemeChanged(null, null);
                }
                catch (Exception ex)
                {
                    if (loggedReapplyFailureTheme != ThemeManager.Instance.CurrentThemeName)
                    {
                        loggedReapplyFailureTheme = ThemeManager.Instance.CurrentThemeName;
                        Log.Default.Write("CodeEditorのテーマ再適用に失敗しました", ex);
                    }
                }
            }
        }

        private void CodeEditor_Unloaded(object sender, RoutedEventArgs e)
        {
            // ThemeManager.Instance is shared, so staying subscribed would keep this control
            // referenced and reacting after it leaves the tree.
            ThemeManager.Instance.ThemeChanged -= ThemeManager_ThemeChanged;
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // Must run before GetControls, because it detaches handlers and the folding manager
            // from the parts that the fields still hold.
            RemoveEvents();

            GetControls();

            AddEvents();
        }

        private void RemoveEvents()
        {
            if (editor is null)
            {
                return;
            }

            editor.GotFocus -= Editor_GotFocus;
            editor.LostFocus -= Editor_LostFocus;
            editor.PreviewKeyDown -= Editor_PreviewKeyDown;
            editor.TextChanged -= Editor_TextChanged;
            editor.TextArea.TextEntering -= TextArea_TextEntering;
            editor.TextArea.TextEntered -= TextArea_TextEntered;
            editor.PreviewMouseWheel -= Editor_PreviewMouseWheel;

            FoldingManager.Uninstall(manager);
        }

        private void GetControls()
        {
            // A missing or mistyped part yields null, and AddEvents then leaves the control
            // unwired.
            editor = GetTemplateChild("PART_Editor") as ICSharpCode.AvalonEdit.TextEditor;
            toolBarTray = GetTemplateChild("PART_ToolBar") as ToolBarTray;
        }


        private void AddEvents()
        {
            if (editor is null)
            {
                return;
            }

            editor.GotFocus += Editor_GotFocus;
            editor.LostFocus += Editor_LostFocus;
            editor.PreviewKeyDown += Editor_PreviewKeyDown;
            editor.TextChanged += Editor_TextChanged;
            editor.TextArea.TextEntering += TextArea_TextEntering;
            editor.TextArea.TextEntered += TextArea_TextEntered;
            editor.PreviewMouseWheel += Editor_PreviewMouseWheel;

            // Done after the handlers are attached: the current Text is copied into the editor
            // outside a session, so Editor_TextChanged ignores it, and folds are then computed for
            // that text.
            manager = FoldingManager.Install(editor.TextArea);
            editor.Text = Text;
            FoldingStrategy?.UpdateFoldings(manager, editor.Document);

            InitToolBar();
        }

        private void InitToolBar()
        {
            if (toolBarTray is null)
            {
                return;
            }

            // The tray is emptied on every call, so rebuilding never duplicates buttons; without a
            // template there is no tray and nothing happens.
            toolBarTray.ToolBars.Clear();
            if (ToolBarStrategy is null)
            {
                toolBarTray.Visibility = Visibility.Collapsed;
            }
            else
            {
                toolBarTray.Visibility = Visibility.Visible;
                foreach (var toolBarGroup in ToolBarStrategy.GetToolBarGroups())
                {
                    // One ToolBar of height 28 for each group the strategy returns.
                    var toolBar = new ToolBar { Height = 28 };
                    toolBarTray.ToolBars.Add(toolBar);
                    foreach (var item in toolBarGroup.Items)
                    {
                        // CanExecute sees the bound Text, while Execute works on the editor's live
                        // text. The command may replace parameter.Text, and a changed result
                        // becomes its own begin/end edit pair.
                        var button = new Button
                        {
                            Content = item.Icon,
                            ToolTip = item.ToolTip,
                            Command = new ActionCommand(
                                _ => item.Command.CanExecute(new ToolBarCommandParameter() { Text = Text }),
                                _ =>
                                {
                                    // Ends any open session first, so text typed before the click
                                    // is committed as a separate edit before the command's change.
                                    if (isEditing)
                                    {
                                        InvokeEndEdit();
                                    }
                                    var originalText = editor.Text;
                                    var parameter = new ToolBarCommandParameter()
                                    {
                                        Text = originalText,
                                    };
                                    item.Command.Execute(parameter);
                                    // An unchanged result makes no edit of its own; a focused
                                    // editor only gets its typing session back.
                                    if (originalText == parameter.Text)
                                    {
                                        if (editor.IsKeyboardFocusWithin)
                                        {
                                            InvokeBeginEdit();
                                        }
                                        return;
                                    }
                                    InvokeBeginEdit();
                                    // Inside the new session Editor_TextChanged copies this into
                                    // Text, and InvokeEndEdit then pushes it to the source.
                                    editor.Text = parameter.Text;
                                    InvokeEndEdit();
                                    // The editor may still hold focus, so typing continues in a new
                                    // session.
                                    if (editor.IsKeyboardFocusWithin)
                                    {
                                        InvokeBeginEdit();
                                    }
                                })
                        };
                        toolBar.Items.Add(button);
                    }
                }
            }
        }

        /// <summary>
        /// Expects the editor's first visual child to contain a ScrollViewer as its own first
        /// child. When the view is already at the top and the wheel turns up, or at the bottom and
        /// it turns down, the event is passed outward. For example, with ExtentHeight 800 and
        /// ViewportHeight 300, an offset of 500 counts as the bottom.
        /// </summary>
        private void Editor_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            var scrollViewerContainer = VisualTreeHelper.GetChild(editor, 0);
            if (scrollViewerContainer is null)
            {
                return;
            }
            var scrollViewer = (ScrollViewer?)VisualTreeHelper.GetChild(scrollViewerContainer, 0);
            if (scrollViewer is null)
            {
                return;
            }
            if ((e.Delta > 0 && scrollViewer.VerticalOffset == 0) ||
                (e.Delta < 0 && scrollViewer.VerticalOffset >= scrollViewer.ExtentHeight - scrollViewer.ViewportHeight))
            { //マウスホイールイベントを親コントロールへバブルアップ
                e.Handled = true;
                // A MouseWheel event, not the preview one, is raised, so this handler doesn't run
                // again for it.
                MouseWheelEventArgs eventArg = new(e.MouseDevice, e.Timestamp, e.Delta)
                {
                    RoutedEvent = MouseWheelEvent,
                    Source = sender
                };
                editor.RaiseEvent(eventArg); //バブルアップ
            } //そうでないならスクロールバーのスクロール
        }

        private void TextArea_TextEntered(object? sender, TextCompositionEventArgs e)
        {
            var textArea = editor.TextArea;
            var caret = editor.TextArea.Caret;
            var line = textArea.Document.GetLineByNumber(caret.Line);
            // For a line starting at offset 40 with the caret at offset 50, this takes the 10
            // characters before the caret on that line.
            var textToCaret = textArea.Document.GetText(line.Offset, caret.Offset - line.Offset);
            // The strategy receives the typed characters, the line up to the caret and the whole
            // bound text; a null or empty result closes any open popup.
            var completionItems = AutoCompletionStrategy?.GetCompletionItems(e.Text, textToCaret, Text).ToList();
            if (completionItems?.Count > 0)
            {
                // An open popup keeps its first list; new items are added only when a new popup is
                // created.
                if (completionWindow is null)
                {
                    completionWindow = new(textArea)
                    {
                        AllowsTransparency = true,
                        MaxHeight = 100,
                    };
                    // A caption height of 0 removes the title area from the popup window.
                    WindowChrome.SetWindowChrome(completionWindow, new()
                    {
                        UseAeroCaptionButtons = false,
                        CaptionHeight = 0,
                    });
                    var data = completionWindow.CompletionList.CompletionData;
                    foreach (var item in completionItems)
                    {
                        data.Add(new CodeEditorCompletionData(item));
                    }
                    completionWindow.Show();
                    // Clearing the field on close lets the next entered text open a fresh popup.
                    completionWindow.Closed += CompletionWindow_Closed;
                }
            }
            else
            {
                completionWindow?.Close();
                completionWindow = null;
            }
        }

        private void CompletionWindow_Closed(object? sender, EventArgs e)
        {
            // Resets the field so that TextArea_TextEntered may create a new popup.
            completionWindow!.Closed -= CompletionWindow_Closed;
            completionWindow = null;
        }

        private void TextArea_TextEntering(object? sender, TextCompositionEventArgs e)
        {
            //insert the selected suggestion when a delimiter is typed
            if (e.Text.Length > 0 && completionWindow is not null)
            {
                // Letters, digits and underscore are not in this set, so typing them doesn't
                // insert the suggestion.
                if (e.Text[0] is '\t' or ' ' or '!' or '&' or '(' or ')' or '*' or '+' or ',' or '-' or '.' or '/'
                    or ':' or ';' or '<' or '=' or '>' or '[' or ']' or '{' or '|' or '}')
                {
                    completionWindow.CompletionList.RequestInsertion(e);
                }
            }
        }


        /// <summary>
        /// A definition registered under the language name is used as is, regardless of theme.
        /// Otherwise an XSHD file is loaded for each call; for language HLSL and theme T the
        /// built-in resource is HLSL-T.xshd. A language containing a slash or backslash is taken as
        /// a URI with {theme} replaced by the theme name. appliedTheme is updated only after
        /// success, and exceptions propagate to the caller.
        /// </summary>
        private void ThemeManager_ThemeChanged(object? sender, ThemeManager.ThemeChangedEventArgs? e)
        {
            var language = CodeLanguage;
            var applyingThemeName = ThemeManager.Instance.CurrentThemeName;
            var highlighting = HighlightingManager.Instance.GetDefinition(language);
            if (highlighting is not null)
            {
                SyntaxHighlighting = highlighting;
                appliedTheme = applyingThemeName;
                return;
            }

            var xshdPath = language.Contains('/') || language.Contains('\\')
                ? language.Replace("{theme}", applyingThemeName)
                : $"pack://application:,,,/YukkuriMovieMaker.Plugin;component/Controls/AvalonEdit/SyntaxDefinitions/{language}-{applyingThemeName}.xshd";
            // After substitution the string has to form an absolute URI that
            // Application.GetResourceStream can resolve.
            using var s = Application.GetResourceStream(new(xshdPath, UriKind.Absolute)).Stream;
            using var reader = new System.Xml.XmlTextReader(s);
            // The loaded definition is not registered with HighlightingManager, so the next theme
            // change loads it again.
            highlighting = HighlightingLoader.Load(reader, HighlightingManager.Instance);
            SyntaxHighlighting = highlighting;
            appliedTheme = applyingThemeName;
        }

        private void Editor_TextChanged(object? sender, EventArgs e)
        {
            // Outside a session the change came from Text itself (the property callback or
            // AddEvents), so copying it back is skipped.
            if (!isEditing)
            {
                return;
            }

            // isEditing is true here, so the TextProperty callback does not write this value back
            // into the editor.
            Text = editor.Text;
            FoldingStrategy?.UpdateFoldings(manager, editor.Document);
        }

        private void Editor_PreviewKeyDown(object? sender, KeyEventArgs e)
        {
            if (e.Key is Key.Escape)
            {
                ClearFocusAndEndEdit();
                // Marked handled so Escape stops here after ending the session.
                e.Handled = true;
            }
        }

        private void Editor_GotFocus(object? sender, RoutedEventArgs e)
        {
            InvokeBeginEdit();
        }

        private void Window_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        private void Window_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // A hit inside this control keeps the session; only clicks elsewhere in the window end
            // it.
            if (VisualTreeHelper.HitTest(this, e.GetPosition(this)) is not null)
            {
                return;
            }
            ClearFocusAndEndEdit();
        }

        private void Editor_LostFocus(object sender, RoutedEventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        private void Window_Deactivated(object? sender, EventArgs e)
        {
            ClearFocusAndEndEdit();
        }

        private void ClearFocusAndEndEdit()
        {
            // Does nothing unless keyboard focus is inside the control; moving focus to the window
            // content may trigger LostFocus again, but InvokeEndEdit returns early when no session
            // is open.
            if (IsKeyboardFocusWithin)
            {
                FocusHelper.FocusWindowContent(this);
                InvokeEndEdit();
            }
        }

        private void InvokeBeginEdit()
        {
            // Returns early when a session is already open. Otherwise it raises BeginEdit and
            // hooks the window that holds the control at this moment. Those hooks end the session
            // on outside clicks, deactivation or hiding.
            using (locker.EnterScope())
            {
                if (isEditing)
                {
                    return;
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

        private void InvokeEndEdit()
        {
            // The flag is cleared before UpdateSource, and the source receives the final text
            // before EndEdit is raised. The hooked window is released even if the control has
            // since moved.
            using (locker.EnterScope())
            {
                if (!isEditing)
                {
                    return;
                }
                isEditing = false;
                // Null when Text has no binding, in which case only the event is raised.
                GetBindingExpression(TextProperty)?.UpdateSource();
                EndEdit?.Invoke(this, EventArgs.Empty);
                if (this.window is not null)
                {
                    this.window.PreviewMouseDown -= Window_PreviewMouseDown;
                    this.window.Deactivated -= Window_Deactivated;
                    this.window.IsVisibleChanged -= Window_IsVisibleChanged;
                }
                this.window = null;
            }
        }
    }
    /// <summary>
    /// Wraps one suggestion string, used as insert text, list content and description, with no
    /// image and priority 0.
    /// </summary>
    class CodeEditorCompletionData(string text) : ICompletionData
    {
        public ImageSource? Image => null;

        public string Text { get; } = text;

        public object Content { get; } = text;

        public object Description { get; } = text;

        public double Priority { get; }

        /// <summary>
        /// If the typed word is a case-insensitive prefix of the suggestion, only that word is
        /// replaced. Otherwise the segment is widened by one character to the left, so in "a.xy"
        /// with "xy" at offset 2 and length 2, offset 1 and length 3 cover ".xy", and the
        /// suggestion Foo yields "aFoo".
        /// </summary>
        public void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs)
        {
            var word = textArea.Document.GetText(completionSegment);
            if (!Text.StartsWith(word, StringComparison.OrdinalIgnoreCase))
            {
                // Method not found への変更の場合、'.METHOD'の'.'が残ってしまう対応
                var replaceUpdatedSegment = new EditableSegment(completionSegment);
                replaceUpdatedSegment.Offset--;
                replaceUpdatedSegment.Length++;
                textArea.Document.Replace(replaceUpdatedSegment, Text);
            }
            else
            {
                textArea.Document.Replace(completionSegment, Text);
            }
        }
    }

    /// <summary>
    /// Copies a segment into settable fields; Complete adjusts only Offset and Length, so EndOffset
    /// keeps its copied value.
    /// </summary>
    class EditableSegment(ISegment segment) : ISegment
    {
        public int Offset { get; set; } = segment.Offset;

        public int Length { get; set; } = segment.Length;

        public int EndOffset { get; set; } = segment.EndOffset;
    }
}
