// Stand-in for AvalonEdit: the editing surface (ICSharpCode.AvalonEdit.Editing), built on a WPF TextBox
// that stays in step with its TextDocument. Written from the project's callers; only the members they use.
using System.Windows.Input;
using ICSharpCode.AvalonEdit.Document;

namespace ICSharpCode.AvalonEdit
{
    /// <summary>Marks the parts of the editor (used to recognise a text editor that has focus).</summary>
    public interface ITextEditorComponent : IServiceProvider
    {
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    public sealed class TextArea : TextBox, ITextEditorComponent
    {
        private TextDocument document = new();
        private bool syncing;

        public TextArea()
        {
            AcceptsReturn = true;
            AcceptsTab = true;
            BorderThickness = new Thickness(0);
            Caret = new Caret(this);
            document.Changed += Document_Changed;
            // TextBox handles TextInput itself, so the "entered" notice listens to handled events too.
            AddHandler(TextInputEvent, new TextCompositionEventHandler((s, e) => TextEntered?.Invoke(this, e)), true);
        }

        public event TextCompositionEventHandler? TextEntering;
        public event TextCompositionEventHandler? TextEntered;

        public Caret Caret { get; }

        public TextDocument Document
        {
            get => document;
            set
            {
                ArgumentNullException.ThrowIfNull(value);
                document.Changed -= Document_Changed;
                document = value;
                document.Changed += Document_Changed;
                SyncFromDocument();
                DocumentChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        public event EventHandler? DocumentChanged;

        private Folding.FoldingManager? foldingManager;
        /// <summary>The manager FoldingManager.Install put on this text area (shown by the folding margin).</summary>
        internal Folding.FoldingManager? FoldingManager
        {
            get => foldingManager;
            set { foldingManager = value; FoldingManagerChanged?.Invoke(this, EventArgs.Empty); }
        }
        internal event EventHandler? FoldingManagerChanged;

        object? IServiceProvider.GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            TextEntering?.Invoke(this, e);
            base.OnPreviewTextInput(e);
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (syncing) return;
            syncing = true;
            try { document.Text = Text; }
            finally { syncing = false; }
        }

        private void Document_Changed(object? sender, DocumentChangeEventArgs e)
        {
            if (syncing) return;
            var caret = CaretIndex;
            SyncFromDocument();
            // The caret follows an edit made before it, as in the editor proper.
            CaretIndex = caret <= e.Offset ? caret : Math.Min(Text.Length, Math.Max(e.Offset, caret - e.RemovalLength) + e.InsertionLength);
        }

        private void SyncFromDocument()
        {
            syncing = true;
            try { Text = document.Text; }
            finally { syncing = false; }
        }
    }

    public sealed class Caret
    {
        private readonly TextArea textArea;
        internal Caret(TextArea textArea) => this.textArea = textArea;

        public int Offset
        {
            get => textArea.CaretIndex;
            set => textArea.CaretIndex = value;
        }
        /// <summary>1-based line of the caret.</summary>
        public int Line => textArea.Document.GetLineByOffset(Offset).LineNumber;
        /// <summary>1-based column of the caret.</summary>
        public int Column => Offset - textArea.Document.GetLineByOffset(Offset).Offset + 1;
    }
}
