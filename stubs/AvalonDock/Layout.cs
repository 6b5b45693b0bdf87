// Stand-in for AvalonDock: the layout model (AvalonDock.Layout). A tree of panels, panes and contents that the
// DockingManager shows and XmlLayoutSerializer saves. Written from the project's callers; only what they use.
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Runtime.CompilerServices;

namespace AvalonDock.Layout
{
    public interface ILayoutElement
    {
        ILayoutContainer? Parent { get; }
        /// <summary>
        /// Typed as LayoutRoot in this stub, while AvalonDock declares it as the ILayoutRoot
        /// interface.
        /// </summary>
        LayoutRoot? Root { get; }
    }

    /// <summary>
    /// This stub declares only Children and RemoveChild, while AvalonDock's container interface
    /// also has members such as ReplaceChild and ChildrenCount.
    /// </summary>
    public interface ILayoutContainer : ILayoutElement
    {
        IEnumerable<ILayoutElement> Children { get; }
        void RemoveChild(ILayoutElement element);
    }

    public interface ILayoutPanelElement : ILayoutElement { }
    public interface ILayoutPane : ILayoutContainer, ILayoutPanelElement { }
    public interface ILayoutAnchorablePane : ILayoutPane { }
    public interface ILayoutDocumentPane : ILayoutPane { }

    public interface ILayoutUpdateStrategy
    {
        bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer? destinationContainer);
        void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown);
        bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow, ILayoutContainer? destinationContainer);
        void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown);
    }

    public abstract class LayoutElement : ILayoutElement, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler? PropertyChanged;
        public ILayoutContainer? Parent { get; internal set; }
        public LayoutRoot? Root
        {
            get
            {
                ILayoutElement? e = this;
                while (e?.Parent is not null) e = e.Parent;
                return e as LayoutRoot;
            }
        }

        /// <summary>This element's descendants, depth first (the element itself excluded).</summary>
        public IEnumerable<ILayoutElement> Descendents()
        {
            if (this is not ILayoutContainer container) yield break;
            foreach (var child in container.Children)
            {
                yield return child;
                if (child is LayoutElement le)
                    foreach (var d in le.Descendents()) yield return d;
            }
        }

        protected bool Set<T>(ref T field, T value, [CallerMemberName] string? name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            RaisePropertyChanged(name!);
            return true;
        }
        protected void RaisePropertyChanged(string name) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        internal void NotifyStructureChanged() => Root?.RaiseUpdated();
    }

    public abstract class LayoutGroup<T> : LayoutElement, ILayoutContainer, IChildList where T : class, ILayoutElement
    {
        System.Collections.IList IChildList.Items => Children;
        protected LayoutGroup() => Children.CollectionChanged += Children_CollectionChanged;

        public ObservableCollection<T> Children { get; } = [];
        IEnumerable<ILayoutElement> ILayoutContainer.Children => Children;
        public int ChildrenCount => Children.Count;
        public void RemoveChild(ILayoutElement element) { if (element is T t) Children.Remove(t); }

        private void Children_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var old in e.OldItems?.OfType<LayoutElement>() ?? [])
                if (old.Parent == this) old.Parent = null;
            foreach (var added in e.NewItems?.OfType<LayoutElement>() ?? [])
            {
                // An element lives in one container only: adding it elsewhere moves it.
                if (added.Parent is not null && added.Parent != this) added.Parent.RemoveChild(added);
                added.Parent = this;
            }
            OnChildrenChanged();
            NotifyStructureChanged();
        }
        protected virtual void OnChildrenChanged() { }
    }

    /// <summary>A group with a docked size and a floating size.</summary>
    internal interface IPositionable
    {
        GridLength DockWidth { get; set; }
        GridLength DockHeight { get; set; }
        double FloatingWidth { get; set; }
        double FloatingHeight { get; set; }
        double FloatingLeft { get; set; }
        double FloatingTop { get; set; }
    }

    public abstract class LayoutPositionableGroup<T> : LayoutGroup<T>, IPositionable where T : class, ILayoutElement
    {
        private GridLength dockWidth = new(1, GridUnitType.Star), dockHeight = new(1, GridUnitType.Star);
        private double floatingWidth, floatingHeight, floatingLeft, floatingTop;
        public GridLength DockWidth { get => dockWidth; set => Set(ref dockWidth, value); }
        public GridLength DockHeight { get => dockHeight; set => Set(ref dockHeight, value); }
        public double FloatingWidth { get => floatingWidth; set => Set(ref floatingWidth, value); }
        public double FloatingHeight { get => floatingHeight; set => Set(ref floatingHeight, value); }
        public double FloatingLeft { get => floatingLeft; set => Set(ref floatingLeft, value); }
        public double FloatingTop { get => floatingTop; set => Set(ref floatingTop, value); }
        public bool IsHostedInFloatingWindow => this.Ancestors().OfType<LayoutFloatingWindow>().Any();
    }

    public abstract class LayoutOrientableGroup<T> : LayoutPositionableGroup<T> where T : class, ILayoutElement
    {
        private Orientation orientation;
        public Orientation Orientation { get => orientation; set { if (Set(ref orientation, value)) NotifyStructureChanged(); } }
    }

    public class LayoutPanel : LayoutOrientableGroup<ILayoutPanelElement>, ILayoutPanelElement
    {
        public LayoutPanel() { }
        public LayoutPanel(ILayoutPanelElement firstChild) => Children.Add(firstChild);
    }

    public class LayoutAnchorablePaneGroup : LayoutOrientableGroup<ILayoutAnchorablePane>, ILayoutAnchorablePane { }
    public class LayoutDocumentPaneGroup : LayoutOrientableGroup<ILayoutDocumentPane>, ILayoutDocumentPane { }

    public abstract class LayoutPane<T> : LayoutPositionableGroup<T>, ILayoutPane, IPaneState where T : LayoutContent
    {
        private int selectedContentIndex = -1;
        public string? Id { get; set; }
        public string? Name { get; set; }
        public int SelectedContentIndex
        {
            get => selectedContentIndex;
            // In this stub an index outside the children is stored as given and leaves every child
            // deselected, and setting the same index again still rewrites each child's IsSelected.
            // AvalonDock turns an out-of-range index into -1 and returns early when the index does
            // not change.
            set
            {
                Set(ref selectedContentIndex, value);
                for (int i = 0; i < Children.Count; i++) Children[i].IsSelected = i == value;
            }
        }

        protected override void OnChildrenChanged()
        {
            // The last content marked selected wins (a pane read from XML, a content shown again).
            int selected = Children.ToList().FindLastIndex(c => c.IsSelected);
            SelectedContentIndex = Children.Count == 0 ? -1 : selected >= 0 ? selected : Math.Clamp(selectedContentIndex, 0, Children.Count - 1);
        }
    }

    public class LayoutAnchorablePane : LayoutPane<LayoutAnchorable>, ILayoutAnchorablePane
    {
        public LayoutAnchorablePane() { }
        public LayoutAnchorablePane(LayoutAnchorable anchorable) => Children.Add(anchorable);
    }

    public class LayoutDocumentPane : LayoutPane<LayoutContent>, ILayoutDocumentPane
    {
        public LayoutDocumentPane() { }
        public LayoutDocumentPane(LayoutContent content) => Children.Add(content);
    }

    /// <summary>Auto-hidden anchorables at one side of the root.</summary>
    public class LayoutAnchorGroup : LayoutGroup<LayoutAnchorable>
    {
        public string? Id { get; set; }
        public string? PreviousContainerId { get; set; }
    }
    public class LayoutAnchorSide : LayoutGroup<LayoutAnchorGroup> { }

    public abstract class LayoutFloatingWindow : LayoutElement, ILayoutContainer
    {
        public abstract IEnumerable<ILayoutElement> Children { get; }
        public abstract void RemoveChild(ILayoutElement element);
    }

    public class LayoutAnchorableFloatingWindow : LayoutFloatingWindow
    {
        private LayoutAnchorablePaneGroup? rootPanel;
        public LayoutAnchorablePaneGroup? RootPanel
        {
            get => rootPanel;
            set
            {
                if (rootPanel is not null) rootPanel.Parent = null;
                rootPanel = value;
                if (value is not null) { value.Parent?.RemoveChild(value); value.Parent = this; }
                NotifyStructureChanged();
            }
        }
        public override IEnumerable<ILayoutElement> Children => rootPanel is null ? [] : [rootPanel];
        public override void RemoveChild(ILayoutElement element) { if (element == rootPanel) RootPanel = null; }
    }

    public class LayoutDocumentFloatingWindow : LayoutFloatingWindow
    {
        private LayoutDocumentPaneGroup? rootPanel;
        public LayoutDocumentPaneGroup? RootPanel
        {
            get => rootPanel;
            set
            {
                if (rootPanel is not null) rootPanel.Parent = null;
                rootPanel = value;
                if (value is not null) { value.Parent?.RemoveChild(value); value.Parent = this; }
                NotifyStructureChanged();
            }
        }
        public override IEnumerable<ILayoutElement> Children => rootPanel is null ? [] : [rootPanel];
        public override void RemoveChild(ILayoutElement element) { if (element == rootPanel) RootPanel = null; }
    }

    public static class LayoutElementExtensions
    {
        public static IEnumerable<ILayoutContainer> Ancestors(this ILayoutElement element)
        {
            for (var p = element.Parent; p is not null; p = p.Parent) yield return p;
        }
    }
}
