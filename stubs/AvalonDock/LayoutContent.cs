// Stand-in for AvalonDock: the layout root and the contents (AvalonDock.Layout): documents and anchorable tool
// panes, with show, hide, float and close. Written from the project's callers; only what they use.
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace AvalonDock.Layout
{
    /// <summary>Non-generic access to a group's children, for the serializer and moves.</summary>
    internal interface IChildList
    {
        System.Collections.IList Items { get; }
    }

    /// <summary>What a pane of either kind holds besides its children.</summary>
    internal interface IPaneState
    {
        string? Id { get; set; }
        int SelectedContentIndex { get; set; }
    }

    public class LayoutRoot : LayoutElement, ILayoutContainer
    {
        private LayoutPanel? rootPanel;
        private LayoutAnchorSide? topSide, rightSide, leftSide, bottomSide;

        public LayoutRoot()
        {
            RootPanel = new LayoutPanel(new LayoutDocumentPane());
            TopSide = new(); RightSide = new(); LeftSide = new(); BottomSide = new();
            FloatingWindows.CollectionChanged += OwnedChanged;
            Hidden.CollectionChanged += OwnedChanged;
        }

        /// <summary>Raised after any change of the tree's structure (children, orientation).</summary>
        public event EventHandler? Updated;
        internal void RaiseUpdated() => Updated?.Invoke(this, EventArgs.Empty);

        public DockingManager? Manager { get; internal set; }

        public LayoutPanel? RootPanel { get => rootPanel; set => Own(ref rootPanel, value); }
        public LayoutAnchorSide? TopSide { get => topSide; set => Own(ref topSide, value); }
        public LayoutAnchorSide? RightSide { get => rightSide; set => Own(ref rightSide, value); }
        public LayoutAnchorSide? LeftSide { get => leftSide; set => Own(ref leftSide, value); }
        public LayoutAnchorSide? BottomSide { get => bottomSide; set => Own(ref bottomSide, value); }
        public ObservableCollection<LayoutFloatingWindow> FloatingWindows { get; } = [];
        /// <summary>Anchorables hidden by the user; Show puts them back where they were.</summary>
        public ObservableCollection<LayoutAnchorable> Hidden { get; } = [];

        public IEnumerable<ILayoutElement> Children
        {
            get
            {
                if (rootPanel is not null) yield return rootPanel;
                foreach (var side in new[] { topSide, rightSide, leftSide, bottomSide }) if (side is not null) yield return side;
                foreach (var fw in FloatingWindows) yield return fw;
                foreach (var h in Hidden) yield return h;
            }
        }

        public void RemoveChild(ILayoutElement element)
        {
            if (element == rootPanel) RootPanel = null;
            else if (element is LayoutFloatingWindow fw) FloatingWindows.Remove(fw);
            else if (element is LayoutAnchorable a) Hidden.Remove(a);
            else if (element == topSide) TopSide = null;
            else if (element == rightSide) RightSide = null;
            else if (element == leftSide) LeftSide = null;
            else if (element == bottomSide) BottomSide = null;
        }

        private void Own<T>(ref T? field, T? value) where T : LayoutElement
        {
            if (field == value) return;
            if (field is not null && field.Parent == this) field.Parent = null;
            field = value;
            if (value is not null) { if (value.Parent != this) value.Parent?.RemoveChild(value); value.Parent = this; }
            RaiseUpdated();
        }

        private void OwnedChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var old in e.OldItems?.OfType<LayoutElement>() ?? []) if (old.Parent == this) old.Parent = null;
            foreach (var added in e.NewItems?.OfType<LayoutElement>() ?? [])
            {
                if (added.Parent is not null && added.Parent != this) added.Parent.RemoveChild(added);
                added.Parent = this;
            }
            RaiseUpdated();
        }
    }

    public abstract class LayoutContent : LayoutElement
    {
        private string? title, contentId;
        private object? content;
        private bool isSelected, isActive, canClose = true;
        private double floatingWidth, floatingHeight, floatingLeft, floatingTop;

        public string? Title { get => title; set => Set(ref title, value); }
        public string? ContentId { get => contentId; set => Set(ref contentId, value); }
        public object? Content { get => content; set => Set(ref content, value); }
        public object? ToolTip { get; set; }
        public bool CanClose { get => canClose; set => Set(ref canClose, value); }
        public double FloatingWidth { get => floatingWidth; set => Set(ref floatingWidth, value); }
        public double FloatingHeight { get => floatingHeight; set => Set(ref floatingHeight, value); }
        public double FloatingLeft { get => floatingLeft; set => Set(ref floatingLeft, value); }
        public double FloatingTop { get => floatingTop; set => Set(ref floatingTop, value); }
        public string? PreviousContainerId { get; set; }
        public int PreviousContainerIndex { get; set; } = -1;
        public bool IsFloating => this.Ancestors().OfType<LayoutFloatingWindow>().Any();

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                if (!Set(ref isSelected, value) || !value) return;
                if (Parent is IChildList list && Parent is IPaneState pane)
                    pane.SelectedContentIndex = list.Items.IndexOf(this);
            }
        }

        public bool IsActive
        {
            get => isActive;
            set
            {
                if (value) IsSelected = true;
                if (!Set(ref isActive, value) || !value) return;
                foreach (var other in Root?.Descendents().OfType<LayoutContent>() ?? [])
                    if (other != this) other.IsActive = false;
                Root?.Manager?.OnContentActivated(this);
            }
        }

        public event EventHandler? Closed;

        /// <summary>Removes the content from the layout.</summary>
        public virtual void Close()
        {
            // AvalonDock raises a cancellable Closing event before it removes a content. This stub
            // has no Closing event: it removes the content at once and only raises Closed
            // afterwards.
            Parent?.RemoveChild(this);
            Closed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>Moves the content into a new floating window.</summary>
        public void Float()
        {
            var root = Root;
            if (root is null || IsFloating) return;
            RememberContainer();
            Parent?.RemoveChild(this);
            LayoutFloatingWindow window;
            if (this is LayoutAnchorable anchorable)
            {
                var pane = new LayoutAnchorablePane(anchorable) { FloatingWidth = FloatingWidth, FloatingHeight = FloatingHeight, FloatingLeft = FloatingLeft, FloatingTop = FloatingTop };
                var group = new LayoutAnchorablePaneGroup();
                group.Children.Add(pane);
                window = new LayoutAnchorableFloatingWindow { RootPanel = group };
            }
            else
            {
                var pane = new LayoutDocumentPane(this) { FloatingWidth = FloatingWidth, FloatingHeight = FloatingHeight, FloatingLeft = FloatingLeft, FloatingTop = FloatingTop };
                var group = new LayoutDocumentPaneGroup();
                group.Children.Add(pane);
                window = new LayoutDocumentFloatingWindow { RootPanel = group };
            }
            root.FloatingWindows.Add(window);
            IsSelected = true;
        }

        /// <summary>Docks a floating content back into its previous pane, or the first docked pane of its kind.</summary>
        public void Dock()
        {
            var root = Root;
            if (root is null || !IsFloating) return;
            Parent?.RemoveChild(this);
            InsertIntoPreviousContainer(root);
        }

        internal void RememberContainer()
        {
            if (Parent is IPaneState pane && pane is IChildList list)
            {
                pane.Id ??= Guid.NewGuid().ToString();
                PreviousContainerId = pane.Id;
                PreviousContainerIndex = list.Items.IndexOf(this);
            }
        }

        private static bool Accepts(IChildList list, LayoutContent content) => list.Items.GetType().GetGenericArguments()[0].IsInstanceOfType(content);

        internal void InsertIntoPreviousContainer(LayoutRoot root)
        {
            var previous = PreviousContainerId is null ? null : root.Descendents().OfType<IPaneState>()
                .FirstOrDefault(p => p.Id == PreviousContainerId);
            if (previous is IChildList list && Accepts(list, this))
            {
                list.Items.Insert(Math.Clamp(PreviousContainerIndex, 0, list.Items.Count), this);
                return;
            }
            if (root.Manager is { } manager) manager.InsertContent(this, null);
            else root.Descendents().OfType<IChildList>().FirstOrDefault(l => l is IPaneState && Accepts(l, this))?.Items.Add(this);
        }
    }

    public class LayoutDocument : LayoutContent
    {
        public string? Description { get; set; }
    }

    public class LayoutAnchorable : LayoutContent
    {
        private bool canHide = true;
        public double AutoHideWidth { get; set; }
        public double AutoHideHeight { get; set; }
        public bool CanHide { get => canHide; set => Set(ref canHide, value); }
        public bool CanShowOnHover { get; set; } = true;
        public bool IsHidden => Parent is LayoutRoot;
        public bool IsVisible => Parent is not null && !IsHidden;

        public event EventHandler? IsVisibleChanged;

        /// <summary>Puts a hidden anchorable back into the pane it was hidden from.</summary>
        public void Show()
        {
            var root = Root;
            if (root is null || !IsHidden) return;
            root.Hidden.Remove(this);
            InsertIntoPreviousContainer(root);
            IsSelected = true;
            RaiseVisibility();
        }

        /// <summary>Moves the anchorable to the root's Hidden list, remembering where it was.</summary>
        public void Hide()
        {
            // AvalonDock's Hide first raises a cancellable Hiding event and returns without hiding
            // if a handler cancels. This stub has no such event and always hides at once.
            var root = Root;
            if (root is null || IsHidden) return;
            RememberContainer();
            Parent?.RemoveChild(this);
            root.Hidden.Add(this);
            RaiseVisibility();
        }

        private void RaiseVisibility()
        {
            RaisePropertyChanged(nameof(IsVisible));
            RaisePropertyChanged(nameof(IsHidden));
            IsVisibleChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
