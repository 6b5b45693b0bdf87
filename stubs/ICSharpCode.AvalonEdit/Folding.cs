// Stand-in for AvalonEdit: folding (ICSharpCode.AvalonEdit.Folding). The manager keeps the folding sections of
// a document and their folded state; the TextEditor shows them in a margin (FoldingMargin) where a click folds or
// unfolds a section. Folded text stays visible (the TextBox underneath cannot hide lines). Written from the project's callers.
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;
using System.Windows.Media;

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
        private bool isFolded;
        public bool IsFolded { get => isFolded; set { isFolded = value; Manager.OnChanged(); } }
        public string? Title { get; set; }
        public object? Tag { get; set; }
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

        private TextArea? textArea;
        /// <summary>Raised when the sections or their folded state change (the folding margin redraws).</summary>
        internal event EventHandler? Changed;
        internal void OnChanged() => Changed?.Invoke(this, EventArgs.Empty);

        public static FoldingManager Install(TextArea textArea)
        {
            var manager = new FoldingManager(textArea.Document) { textArea = textArea };
            textArea.FoldingManager = manager;
            return manager;
        }

        public static void Uninstall(FoldingManager? manager)
        {
            if (manager is null) return;
            manager.Document.Changed -= manager.Document_Changed;
            manager.Clear();
            if (manager.textArea?.FoldingManager == manager) manager.textArea.FoldingManager = null;
        }

        public void Clear() { foldings.Clear(); OnChanged(); }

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
                var section = new FoldingSection(this, nf.StartOffset, nf.EndOffset) { Title = nf.Name };
                section.IsFolded = kept?.IsFolded ?? false;
                foldings.Add(section);
            }
            // Past the first error, old sections not re-created are kept so folds do not jump while typing.
            foldings.AddRange(old.Where(f => f.StartOffset >= firstErrorOffset && !foldings.Any(n => n.StartOffset == f.StartOffset)));
            // Unsorted input is sorted here, where AvalonEdit's UpdateFoldings throws
            // ArgumentException when the new foldings are not sorted by start offset.
            foldings.Sort((a, b) => a.StartOffset.CompareTo(b.StartOffset));
            OnChanged();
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
            OnChanged();
        }
    }

    /// <summary>The margin left of the text: a box at the first line of each folding section, "+" when folded,
    /// "−" when open; a click on a box folds or unfolds its section.</summary>
    internal sealed class FoldingMargin : FrameworkElement
    {
        private const double BoxSize = 9;
        private static readonly Pen BoxPen = CreatePen();
        private readonly TextArea textArea;
        private FoldingManager? manager;

        public FoldingMargin(TextArea textArea)
        {
            this.textArea = textArea;
            Width = BoxSize + 5;
            textArea.FoldingManagerChanged += (s, e) => Hook();
            textArea.TextChanged += (s, e) => InvalidateVisual();
            textArea.SizeChanged += (s, e) => InvalidateVisual();
            Hook();
        }

        private static Pen CreatePen()
        {
            var pen = new Pen(Brushes.Gray, 1);
            pen.Freeze();
            return pen;
        }

        private void Hook()
        {
            if (manager is not null) manager.Changed -= Manager_Changed;
            manager = textArea.FoldingManager;
            if (manager is not null) manager.Changed += Manager_Changed;
            InvalidateVisual();
        }

        private void Manager_Changed(object? sender, EventArgs e) => InvalidateVisual();

        private IEnumerable<(FoldingSection section, Rect box)> Boxes()
        {
            if (manager is null) yield break;
            foreach (var section in manager.AllFoldings.ToList())
            {
                if (section.StartOffset > textArea.Text.Length) continue;
                var line = textArea.GetRectFromCharacterIndex(section.StartOffset);
                if (line.IsEmpty) continue;
                var top = textArea.TranslatePoint(line.TopLeft, this).Y + (line.Height - BoxSize) / 2;
                yield return (section, new Rect(2, Math.Round(top) + 0.5, BoxSize, BoxSize));
            }
        }

        protected override void OnRender(DrawingContext dc)
        {
            dc.DrawRectangle(Brushes.Transparent, null, new Rect(RenderSize));
            foreach (var (section, box) in Boxes())
            {
                dc.DrawRectangle(Brushes.White, BoxPen, box);
                var middle = box.Top + BoxSize / 2;
                dc.DrawLine(BoxPen, new Point(box.Left + 2, middle), new Point(box.Right - 2, middle));
                if (section.IsFolded)
                {
                    var centre = box.Left + BoxSize / 2;
                    dc.DrawLine(BoxPen, new Point(centre, box.Top + 2), new Point(centre, box.Bottom - 2));
                }
            }
        }

        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);
            var point = e.GetPosition(this);
            foreach (var (section, box) in Boxes())
            {
                if (!box.Contains(point)) continue;
                section.IsFolded = !section.IsFolded;
                e.Handled = true;
                return;
            }
        }
    }
}
