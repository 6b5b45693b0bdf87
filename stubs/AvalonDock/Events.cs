// Stand-in for AvalonDock: the closing events of DockingManager and the themes (AvalonDock, AvalonDock.Themes).
// Written from the project's callers; only what they use.
using AvalonDock.Layout;

namespace AvalonDock
{
    public class DocumentClosingEventArgs(LayoutDocument document) : CancelEventArgs
    {
        public LayoutDocument Document { get; } = document;
    }

    public class AnchorableClosedEventArgs(LayoutAnchorable anchorable) : EventArgs
    {
        public LayoutAnchorable Anchorable { get; } = anchorable;
    }
}

namespace AvalonDock.Themes
{
    /// <summary>A look for the DockingManager: a resource dictionary merged into its resources.</summary>
    public abstract class Theme : DependencyObject
    {
        public abstract Uri? GetResourceUri();
        internal virtual ResourceDictionary? GetDictionary()
            => GetResourceUri() is { } uri ? new ResourceDictionary { Source = uri } : null;
    }

    public class DictionaryTheme : Theme
    {
        public DictionaryTheme() { }
        public DictionaryTheme(ResourceDictionary themeResourceDictionary) => ThemeResourceDictionary = themeResourceDictionary;
        public ResourceDictionary? ThemeResourceDictionary { get; private set; }
        public override Uri? GetResourceUri() => null;
        internal override ResourceDictionary? GetDictionary() => ThemeResourceDictionary;
    }
}
