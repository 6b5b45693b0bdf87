// Stand-in for AvalonEdit: the TextEditor control. It hosts a TextArea (a WPF TextBox kept in step with a
// TextDocument) beside a folding margin, inside Border > ScrollViewer. Written from the project's callers; only the members they use.
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using ICSharpCode.AvalonEdit.Highlighting;

namespace ICSharpCode.AvalonEdit
{
    public class TextEditor : Control, ITextEditorComponent
    {
        public static readonly DependencyProperty IsReadOnlyProperty =
            DependencyProperty.Register(nameof(IsReadOnly), typeof(bool), typeof(TextEditor), new FrameworkPropertyMetadata(false,
                (d, e) => ((TextEditor)d).TextArea.IsReadOnly = (bool)e.NewValue));
        public static readonly DependencyProperty HorizontalScrollBarVisibilityProperty =
            ScrollViewer.HorizontalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor), new FrameworkPropertyMetadata(ScrollBarVisibility.Visible));
        public static readonly DependencyProperty VerticalScrollBarVisibilityProperty =
            ScrollViewer.VerticalScrollBarVisibilityProperty.AddOwner(typeof(TextEditor), new FrameworkPropertyMetadata(ScrollBarVisibility.Visible));

        private readonly Border border;
        private readonly ScrollViewer scrollViewer;

        public TextEditor()
        {
            TextArea = new TextArea();
            var content = new DockPanel();
            // Always docks a folding margin at the left; in AvalonEdit a folding margin appears
            // only once FoldingManager.Install adds one to the TextArea's left margins.
            var foldingMargin = new Folding.FoldingMargin(TextArea);
            DockPanel.SetDock(foldingMargin, Dock.Left);
            content.Children.Add(foldingMargin);
            content.Children.Add(TextArea);
            scrollViewer = new ScrollViewer { Content = content, Focusable = false };
            scrollViewer.SetBinding(ScrollViewer.HorizontalScrollBarVisibilityProperty, new Binding(nameof(HorizontalScrollBarVisibility)) { Source = this });
            scrollViewer.SetBinding(ScrollViewer.VerticalScrollBarVisibilityProperty, new Binding(nameof(VerticalScrollBarVisibility)) { Source = this });
            border = new Border { Child = scrollViewer };
            border.SetBinding(Border.BackgroundProperty, new Binding(nameof(Background)) { Source = this });
            border.SetBinding(Border.BorderBrushProperty, new Binding(nameof(BorderBrush)) { Source = this });
            border.SetBinding(Border.BorderThicknessProperty, new Binding(nameof(BorderThickness)) { Source = this });
            border.SetBinding(Border.PaddingProperty, new Binding(nameof(Padding)) { Source = this });
            TextArea.Background = Brushes.Transparent;
            AddVisualChild(border);
            AddLogicalChild(border);
            Focusable = false;
            TextArea.DocumentChanged += (s, e) => HookDocument();
            HookDocument();
        }

        private TextDocument? hookedDocument;
        private void HookDocument()
        {
            if (hookedDocument is not null) hookedDocument.TextChanged -= Document_TextChanged;
            hookedDocument = TextArea.Document;
            hookedDocument.TextChanged += Document_TextChanged;
        }
        private void Document_TextChanged(object? sender, EventArgs e) => OnTextChanged(e);
        protected virtual void OnTextChanged(EventArgs e) => TextChanged?.Invoke(this, e);

        public event EventHandler? TextChanged;

        public TextArea TextArea { get; }
        public TextDocument Document
        {
            get => TextArea.Document;
            set => TextArea.Document = value;
        }
        public string Text
        {
            get => Document.Text;
            // Only replaces the document text; AvalonEdit's setter also moves the caret to offset
            // 0 and clears the document's undo stack.
            set => Document.Text = value ?? string.Empty;
        }

        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public ScrollBarVisibility HorizontalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(HorizontalScrollBarVisibilityProperty); set => SetValue(HorizontalScrollBarVisibilityProperty, value); }
        public ScrollBarVisibility VerticalScrollBarVisibility { get => (ScrollBarVisibility)GetValue(VerticalScrollBarVisibilityProperty); set => SetValue(VerticalScrollBarVisibilityProperty, value); }

        /// <summary>
        /// Returns this editor or null; AvalonEdit's TextEditor passes the request on to its
        /// TextArea's services instead.
        /// </summary>
        object? IServiceProvider.GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        protected override int VisualChildrenCount => 1;
        protected override Visual GetVisualChild(int index) => index == 0 ? border : throw new ArgumentOutOfRangeException(nameof(index));
        protected override System.Collections.IEnumerator LogicalChildren => new[] { border }.GetEnumerator();
        protected override Size MeasureOverride(Size constraint)
        {
            border.Measure(constraint);
            return border.DesiredSize;
        }
        protected override Size ArrangeOverride(Size arrangeBounds)
        {
            border.Arrange(new Rect(arrangeBounds));
            return arrangeBounds;
        }
        protected override void OnGotKeyboardFocus(System.Windows.Input.KeyboardFocusChangedEventArgs e)
        {
            base.OnGotKeyboardFocus(e);
            if (ReferenceEquals(e.NewFocus, this)) TextArea.Focus();
        }
    }
}
