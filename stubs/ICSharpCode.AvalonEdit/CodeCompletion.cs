// Stand-in for AvalonEdit: the completion popup (ICSharpCode.AvalonEdit.CodeCompletion), a small window with a
// list under the caret. Written from the project's callers; only the members they use.
using System.Windows.Input;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    public interface ICompletionData
    {
        ImageSource? Image { get; }
        string Text { get; }
        object Content { get; }
        object Description { get; }
        double Priority { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    public class CompletionList : Control
    {
        private readonly ListBox listBox = new() { DisplayMemberPath = nameof(ICompletionData.Content), MaxHeight = 300 };

        public CompletionList()
        {
            listBox.ItemsSource = CompletionData;
            listBox.MouseDoubleClick += (s, e) => RequestInsertion(e);
            AddVisualChild(listBox);
            AddLogicalChild(listBox);
        }

        public System.Collections.ObjectModel.ObservableCollection<ICompletionData> CompletionData { get; } = [];
        public ListBox ListBox => listBox;
        public ICompletionData? SelectedItem
        {
            get => listBox.SelectedItem as ICompletionData;
            set => listBox.SelectedItem = value;
        }

        public event EventHandler? InsertionRequested;
        public void RequestInsertion(EventArgs e) => InsertionRequested?.Invoke(this, e);

        /// <summary>Selects the best entry for the typed word: exact, then prefix, then contains.</summary>
        public void SelectItem(string text)
        {
            // By default, AvalonEdit's own list also filters the shown entries down to the
            // matching ones, and it uses Priority to choose among equally good matches. This stub
            // keeps every entry visible, moves only the selection, and never reads Priority.
            var best = CompletionData.FirstOrDefault(d => string.Equals(d.Text, text, StringComparison.OrdinalIgnoreCase))
                ?? CompletionData.FirstOrDefault(d => d.Text.StartsWith(text, StringComparison.OrdinalIgnoreCase))
                ?? CompletionData.FirstOrDefault(d => d.Text.Contains(text, StringComparison.OrdinalIgnoreCase));
            SelectedItem = best;
            if (best is not null) listBox.ScrollIntoView(best);
        }

        internal void Move(int delta)
        {
            if (CompletionData.Count == 0) return;
            listBox.SelectedIndex = Math.Clamp(listBox.SelectedIndex + delta, 0, CompletionData.Count - 1);
            listBox.ScrollIntoView(listBox.SelectedItem);
        }

        protected override int VisualChildrenCount => 1;
        protected override Visual GetVisualChild(int index) => listBox;
        protected override Size MeasureOverride(Size constraint) { listBox.Measure(constraint); return listBox.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { listBox.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }
    }

    public class CompletionWindow : Window
    {
        public CompletionWindow(TextArea textArea)
        {
            TextArea = textArea ?? throw new ArgumentNullException(nameof(textArea));
            WindowStyle = WindowStyle.None;
            ResizeMode = ResizeMode.NoResize;
            ShowInTaskbar = false;
            ShowActivated = false;
            SizeToContent = SizeToContent.WidthAndHeight;
            Owner = Window.GetWindow(textArea);
            Content = CompletionList;
            StartOffset = EndOffset = textArea.Caret.Offset;
            CompletionList.InsertionRequested += CompletionList_InsertionRequested;
            textArea.PreviewKeyDown += TextArea_PreviewKeyDown;
            textArea.TextChanged += TextArea_TextChanged;
            textArea.LostKeyboardFocus += TextArea_LostKeyboardFocus;
            PlaceAtCaret();
        }

        public TextArea TextArea { get; }
        public CompletionList CompletionList { get; } = new();
        public int StartOffset { get; set; }
        public int EndOffset { get; set; }

        private void PlaceAtCaret()
        {
            if (PresentationSource.FromVisual(TextArea) is null) return;
            var rect = TextArea.GetRectFromCharacterIndex(TextArea.CaretIndex);
            var screen = TextArea.PointToScreen(rect.BottomLeft);
            Left = screen.X;
            Top = screen.Y;
        }

        private void CompletionList_InsertionRequested(object? sender, EventArgs e)
        {
            var item = CompletionList.SelectedItem;
            Close();
            item?.Complete(TextArea, new TextSegment { StartOffset = StartOffset, EndOffset = EndOffset }, e);
        }

        private void TextArea_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // AvalonEdit's completion list also handles PageUp, PageDown, Home and End to move the
            // selection. This stub reacts only to Up, Down, Enter, Tab and Escape, so any other
            // key reaches the text area.
            switch (e.Key)
            {
                case Key.Up: CompletionList.Move(-1); e.Handled = true; break;
                case Key.Down: CompletionList.Move(1); e.Handled = true; break;
                case Key.Enter or Key.Tab: CompletionList.RequestInsertion(e); e.Handled = true; break;
                case Key.Escape: Close(); e.Handled = true; break;
            }
        }

        private void TextArea_TextChanged(object sender, TextChangedEventArgs e)
        {
            var caret = TextArea.Caret.Offset;
            if (caret < StartOffset) { Close(); return; }
            EndOffset = caret;
            CompletionList.SelectItem(TextArea.Document.GetText(StartOffset, EndOffset - StartOffset));
        }

        private void TextArea_LostKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
        {
            if (e.NewFocus is DependencyObject d && (d == this || IsAncestorOf(d))) return;
            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            TextArea.PreviewKeyDown -= TextArea_PreviewKeyDown;
            TextArea.TextChanged -= TextArea_TextChanged;
            TextArea.LostKeyboardFocus -= TextArea_LostKeyboardFocus;
            base.OnClosed(e);
        }
    }
}
