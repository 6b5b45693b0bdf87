// Stand-in for AvalonEdit: folding (ICSharpCode.AvalonEdit.Folding). The manager keeps the folding sections of
// a document and their folded state; this stand-in draws no folding margin. Written from the project's callers.
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.Folding
{
    public class NewFolding : ISegment
    {
        public NewFolding() { }
        public NewFolding(int start, int end)
        {
            if (end < start) throw new ArgumentException("end must be at least start");
            (StartOffset, EndOffset) = (start, end);
        }
        public int StartOffset { get; set; }
        public int EndOffset { get; set; }
        public string? Name { get; set; }
        public bool DefaultClosed { get; set; }
        public bool IsDefinition { get; set; }
        int ISegment.Offset => StartOffset;
        int ISegment.Length => EndOffset - StartOffset;
    }

    public sealed class FoldingSection : ISegment
    {
        internal FoldingSection(FoldingManager manager, int start, int end) => (Manager, StartOffset, EndOffset) = (manager, start, end);
        internal FoldingManager Manager { get; }
        public int StartOffset { get; internal set; }
        public int EndOffset { get; internal set; }
        public int Length => EndOffset - StartOffset;
        public bool IsFolded { get; set; }
        public string? Title { get; set; }
        public object? Tag { get; set; }
        public string TextContent => Manager.Document.GetText(StartOffset, Length);
        int ISegment.Offset => StartOffset;
    }

    public class FoldingManager
    {
        private readonly List<FoldingSection> foldings = [];

        public FoldingManager(TextDocument document)
        {
            Document = document ?? throw new ArgumentNullException(nameof(document));
            Document.Changed += Document_Changed;
        }

        public TextDocument Document { get; }
        public IEnumerable<FoldingSection> AllFoldings => foldings;

        public static FoldingManager Install(TextArea textArea) => new(textArea.Document);

        public static void Uninstall(FoldingManager? manager)
        {
            if (manager is null) return;
            manager.Document.Changed -= manager.Document_Changed;
            manager.Clear();
        }

        public FoldingSection CreateFolding(int startOffset, int endOffset)
        {
            var section = new FoldingSection(this, startOffset, endOffset);
            int index = foldings.FindIndex(f => f.StartOffset > startOffset);
            foldings.Insert(index < 0 ? foldings.Count : index, section);
            return section;
        }

        public void RemoveFolding(FoldingSection fs) => foldings.Remove(fs);
        public void Clear() => foldings.Clear();

        public IEnumerable<FoldingSection> GetFoldingsAt(int startOffset) => foldings.Where(f => f.StartOffset == startOffset);
        public IEnumerable<FoldingSection> GetFoldingsContaining(int offset) => foldings.Where(f => f.StartOffset < offset && offset < f.EndOffset);

        /// <summary>Replaces the sections with new ones (sorted by start); a section at the same place keeps its folded state.</summary>
        public void UpdateFoldings(IEnumerable<NewFolding> newFoldings, int firstErrorOffset)
        {
            ArgumentNullException.ThrowIfNull(newFoldings);
            if (firstErrorOffset < 0) firstErrorOffset = int.MaxValue;
            var old = foldings.ToList();
            foldings.Clear();
            foreach (var nf in newFoldings)
            {
                var kept = old.FirstOrDefault(f => f.StartOffset == nf.StartOffset && f.EndOffset == nf.EndOffset);
                if (kept is null && nf.StartOffset >= firstErrorOffset)
                    kept = old.FirstOrDefault(f => f.StartOffset == nf.StartOffset);
                var section = new FoldingSection(this, nf.StartOffset, nf.EndOffset)
                {
                    Title = nf.Name,
                    IsFolded = kept?.IsFolded ?? nf.DefaultClosed,
                };
                foldings.Add(section);
            }
            // Past the first error, old sections not re-created are kept so folds do not jump while typing.
            foldings.AddRange(old.Where(f => f.StartOffset >= firstErrorOffset && !foldings.Any(n => n.StartOffset == f.StartOffset)));
            foldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
        }

        private void Document_Changed(object? sender, DocumentChangeEventArgs e)
        {
            // Offsets after the edit move with the text; sections whose text was removed go away.
            int delta = e.InsertionLength - e.RemovalLength;
            int removedEnd = e.Offset + e.RemovalLength;
            foldings.RemoveAll(f => f.StartOffset >= e.Offset && f.EndOffset <= removedEnd && e.RemovalLength > 0);
            foreach (var f in foldings)
            {
                if (f.StartOffset >= removedEnd) f.StartOffset += delta;
                else if (f.StartOffset > e.Offset) f.StartOffset = e.Offset;
                if (f.EndOffset >= removedEnd) f.EndOffset += delta;
                else if (f.EndOffset > e.Offset) f.EndOffset = e.Offset + e.InsertionLength;
            }
        }
    }
}
