// Stand-in for AvalonEdit: the text model (ICSharpCode.AvalonEdit.Document).
// Written from the project's callers; only the members they use. The text is one string; lines are found on demand.
namespace ICSharpCode.AvalonEdit.Document
{
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
        int EndOffset { get; }
    }

    public interface ITextSource
    {
        string Text { get; }
        int TextLength { get; }
        char GetCharAt(int offset);
        string GetText(int offset, int length);
        string GetText(ISegment segment);
    }

    public sealed class TextSegment : ISegment
    {
        public int StartOffset { get; set; }
        public int Length { get; set; }
        public int EndOffset { get => StartOffset + Length; set => Length = value - StartOffset; }
        int ISegment.Offset => StartOffset;
    }

    public sealed class DocumentLine : ISegment
    {
        internal DocumentLine(int lineNumber, int offset, int length, int delimiterLength)
            => (LineNumber, Offset, Length, DelimiterLength) = (lineNumber, offset, length, delimiterLength);
        public int LineNumber { get; }
        public int Offset { get; }
        /// <summary>Length without the line break.</summary>
        public int Length { get; }
        public int EndOffset => Offset + Length;
        public int DelimiterLength { get; }
    }

    public sealed class DocumentChangeEventArgs(int offset, string removedText, string insertedText) : EventArgs
    {
        public int Offset { get; } = offset;
        public string RemovedText { get; } = removedText;
        public string InsertedText { get; } = insertedText;
        public int RemovalLength => RemovedText.Length;
        public int InsertionLength => InsertedText.Length;
    }

    public sealed class TextDocument : ITextSource
    {
        private string text;

        public TextDocument() : this(string.Empty) { }
        public TextDocument(string initialText) => text = initialText ?? string.Empty;

        public event EventHandler<DocumentChangeEventArgs>? Changed;
        public event EventHandler? TextChanged;

        public string Text
        {
            get => text;
            // A null value gives empty text here, where AvalonEdit throws ArgumentNullException.
            set
            {
                // Only the changed middle is replaced, so offsets (foldings, caret) around an edit survive.
                var newText = value ?? string.Empty;
                int prefix = 0, max = Math.Min(text.Length, newText.Length);
                while (prefix < max && text[prefix] == newText[prefix]) prefix++;
                int suffix = 0;
                while (suffix < max - prefix && text[text.Length - 1 - suffix] == newText[newText.Length - 1 - suffix]) suffix++;
                Replace(prefix, text.Length - prefix - suffix, newText.Substring(prefix, newText.Length - prefix - suffix));
            }
        }
        public int TextLength => text.Length;
        public char GetCharAt(int offset) => text[offset];
        public string GetText(int offset, int length) => text.Substring(offset, length);
        public string GetText(ISegment segment) => GetText(segment.Offset, segment.Length);

        public void Remove(int offset, int length) => Replace(offset, length, string.Empty);
        public void Replace(ISegment segment, string newText) => Replace(segment.Offset, segment.Length, newText);
        public void Replace(int offset, int length, string newText)
        {
            if (offset < 0 || length < 0 || offset + length > text.Length) throw new ArgumentOutOfRangeException(nameof(offset));
            var removed = text.Substring(offset, length);
            if (removed == newText) return;
            text = string.Concat(text.AsSpan(0, offset), newText, text.AsSpan(offset + length));
            Changed?.Invoke(this, new DocumentChangeEventArgs(offset, removed, newText));
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The list is rebuilt from the whole text on each read, so every call gives new
        /// DocumentLine objects, while AvalonEdit keeps its line objects and updates them as the
        /// text changes.
        /// </summary>
        public IReadOnlyList<DocumentLine> Lines
        {
            get
            {
                var lines = new List<DocumentLine>();
                int start = 0;
                for (int i = 0; i < text.Length; i++)
                {
                    if (text[i] is not ('\r' or '\n')) continue;
                    int delimiter = text[i] == '\r' && i + 1 < text.Length && text[i + 1] == '\n' ? 2 : 1;
                    lines.Add(new DocumentLine(lines.Count + 1, start, i - start, delimiter));
                    i += delimiter - 1;
                    start = i + 1;
                }
                lines.Add(new DocumentLine(lines.Count + 1, start, text.Length - start, 0));
                return lines;
            }
        }
        public DocumentLine GetLineByNumber(int number)
        {
            var lines = Lines;
            if (number < 1 || number > lines.Count) throw new ArgumentOutOfRangeException(nameof(number));
            return lines[number - 1];
        }
        public DocumentLine GetLineByOffset(int offset)
            => Lines.First(l => offset <= l.EndOffset + (l.DelimiterLength > 0 ? l.DelimiterLength - 1 : 0));
    }
}
