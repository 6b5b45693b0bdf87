// Stand-in for AvalonDock: DockingManager, a plain WPF control that shows its LayoutRoot as nested grids with
// splitters, tab controls for panes and small windows for floating panes (LayoutFloatingWindowControl, logical
// children of the manager, so they find its resources and styles); it keeps the layout in step with
// DocumentsSource and AnchorablesSource and raises the closing events. Written from the project's callers.
using System.Collections;
using System.Collections.Specialized;
using System.Windows.Controls.Primitives;
using System.Windows.Media;
using System.Windows.Threading;
using AvalonDock.Controls;
using AvalonDock.Layout;
using AvalonDock.Themes;

namespace AvalonDock
{
    public class DockingManager : Control
    {
        public static readonly DependencyProperty LayoutProperty = DependencyProperty.Register(nameof(Layout), typeof(LayoutRoot), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, (d, e) => ((DockingManager)d).OnLayoutChanged((LayoutRoot?)e.OldValue, (LayoutRoot?)e.NewValue)));
        public static readonly DependencyProperty DocumentsSourceProperty = DependencyProperty.Register(nameof(DocumentsSource), typeof(IEnumerable), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, (d, e) => ((DockingManager)d).OnSourceChanged(e)));
        public static readonly DependencyProperty AnchorablesSourceProperty = DependencyProperty.Register(nameof(AnchorablesSource), typeof(IEnumerable), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, (d, e) => ((DockingManager)d).OnSourceChanged(e)));
        public static readonly DependencyProperty ActiveContentProperty = DependencyProperty.Register(nameof(ActiveContent), typeof(object), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DockingManager)d).OnActiveContentChanged(e.NewValue)));
        public static readonly DependencyProperty LayoutUpdateStrategyProperty = DependencyProperty.Register(nameof(LayoutUpdateStrategy), typeof(ILayoutUpdateStrategy), typeof(DockingManager));
        public static readonly DependencyProperty LayoutItemTemplateProperty = DependencyProperty.Register(nameof(LayoutItemTemplate), typeof(DataTemplate), typeof(DockingManager), new FrameworkPropertyMetadata(null, Rebuild));
        public static readonly DependencyProperty LayoutItemContainerStyleSelectorProperty = DependencyProperty.Register(nameof(LayoutItemContainerStyleSelector), typeof(StyleSelector), typeof(DockingManager), new FrameworkPropertyMetadata(null, Rebuild));
        public static readonly DependencyProperty ThemeProperty = DependencyProperty.Register(nameof(Theme), typeof(Theme), typeof(DockingManager),
            new FrameworkPropertyMetadata(null, (d, e) => ((DockingManager)d).OnThemeChanged((Theme?)e.OldValue, (Theme?)e.NewValue)));

        private readonly Border host = new();
        private readonly Dictionary<LayoutContent, LayoutItem> items = [];
        private readonly HashSet<object> fromSources = new(ReferenceEqualityComparer.Instance);
        private readonly List<LayoutFloatingWindowControl> floatingWindows = [];
        private readonly List<TabItem> tabs = [];
        private ResourceDictionary? themeDictionary;
        private bool rebuildQueued;

        public DockingManager()
        {
            AddVisualChild(host);
            AddLogicalChild(host);
            Loaded += (s, e) => QueueRebuild();
            Unloaded += (s, e) => CloseFloatingWindows();
            Layout = new LayoutRoot();
        }

        public event EventHandler<DocumentClosingEventArgs>? DocumentClosing;
        public event EventHandler<AnchorableClosedEventArgs>? AnchorableClosed;

        public LayoutRoot Layout { get => (LayoutRoot)GetValue(LayoutProperty); set => SetValue(LayoutProperty, value); }
        public IEnumerable? DocumentsSource { get => (IEnumerable?)GetValue(DocumentsSourceProperty); set => SetValue(DocumentsSourceProperty, value); }
        public IEnumerable? AnchorablesSource { get => (IEnumerable?)GetValue(AnchorablesSourceProperty); set => SetValue(AnchorablesSourceProperty, value); }
        public object? ActiveContent { get => GetValue(ActiveContentProperty); set => SetValue(ActiveContentProperty, value); }
        public ILayoutUpdateStrategy? LayoutUpdateStrategy { get => (ILayoutUpdateStrategy?)GetValue(LayoutUpdateStrategyProperty); set => SetValue(LayoutUpdateStrategyProperty, value); }
        public DataTemplate? LayoutItemTemplate { get => (DataTemplate?)GetValue(LayoutItemTemplateProperty); set => SetValue(LayoutItemTemplateProperty, value); }
        public StyleSelector? LayoutItemContainerStyleSelector { get => (StyleSelector?)GetValue(LayoutItemContainerStyleSelectorProperty); set => SetValue(LayoutItemContainerStyleSelectorProperty, value); }
        public Theme? Theme { get => (Theme?)GetValue(ThemeProperty); set => SetValue(ThemeProperty, value); }

        // ---- layout and sources -------------------------------------------------------------------

        private void OnLayoutChanged(LayoutRoot? oldLayout, LayoutRoot? newLayout)
        {
            if (oldLayout is not null) { oldLayout.Updated -= Layout_Updated; oldLayout.Manager = null; }
            foreach (var item in items.Values.ToList()) DropItem(item);
            if (newLayout is not null)
            {
                newLayout.Manager = this;
                newLayout.Updated += Layout_Updated;
                SyncSource(DocumentsSource, isDocument: true);
                SyncSource(AnchorablesSource, isDocument: false);
            }
            QueueRebuild();
        }

        private void Layout_Updated(object? sender, EventArgs e) => QueueRebuild();

        private void OnSourceChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is INotifyCollectionChanged oldNotify) oldNotify.CollectionChanged -= Source_CollectionChanged;
            if (e.NewValue is INotifyCollectionChanged newNotify) newNotify.CollectionChanged += Source_CollectionChanged;
            bool isDocument = e.Property == DocumentsSourceProperty;
            if (e.OldValue is IEnumerable old && Layout is not null)
            {
                var kept = (e.NewValue as IEnumerable)?.Cast<object>().ToHashSet(ReferenceEqualityComparer.Instance) ?? [];
                foreach (var content in Contents(isDocument).Where(c => c.Content is not null && !kept.Contains(c.Content) && old.Cast<object>().Contains(c.Content)))
                    content.Parent?.RemoveChild(content);
            }
            SyncSource((IEnumerable?)e.NewValue, isDocument);
        }

        private void Source_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            bool isDocument = ReferenceEquals(sender, DocumentsSource);
            var source = (IEnumerable)sender!;
            var present = source.Cast<object>().ToHashSet(ReferenceEqualityComparer.Instance);
            foreach (var content in Contents(isDocument).Where(c => c.Content is not null && fromSources.Contains(c.Content) && !present.Contains(c.Content)).ToList())
            {
                fromSources.Remove(content.Content!);
                content.Parent?.RemoveChild(content);
            }
            SyncSource(source, isDocument);
        }

        private IEnumerable<LayoutContent> Contents(bool isDocument)
            => Layout?.Descendents().OfType<LayoutContent>().Where(c => c is LayoutDocument == isDocument).ToList() ?? [];

        /// <summary>Adds a layout content for each source item the layout does not hold yet.</summary>
        private void SyncSource(IEnumerable? source, bool isDocument)
        {
            if (source is null || Layout is null) return;
            var existing = Contents(isDocument).Select(c => c.Content).Where(c => c is not null).ToHashSet(ReferenceEqualityComparer.Instance);
            foreach (var model in source.Cast<object>().ToList())
            {
                fromSources.Add(model);
                if (existing.Contains(model)) continue;
                LayoutContent content = isDocument ? new LayoutDocument { Content = model } : new LayoutAnchorable { Content = model };
                GetItem(content); // applies the container style, which fills ContentId and Title
                InsertContent(content, null);
            }
        }

        /// <summary>Puts a new or re-shown content into the layout through LayoutUpdateStrategy, else into the first pane of its kind.</summary>
        internal void InsertContent(LayoutContent content, ILayoutContainer? destination)
        {
            var root = Layout;
            var strategy = LayoutUpdateStrategy;
            if (content is LayoutAnchorable anchorable)
            {
                if (strategy?.BeforeInsertAnchorable(root, anchorable, destination) != true)
                {
                    var pane = root.Descendents().OfType<LayoutAnchorablePane>().FirstOrDefault(p => !p.IsHostedInFloatingWindow);
                    if (pane is null)
                    {
                        pane = new LayoutAnchorablePane { DockWidth = new GridLength(300) };
                        (root.RootPanel ??= new LayoutPanel()).Children.Add(pane);
                    }
                    pane.Children.Add(anchorable);
                }
                strategy?.AfterInsertAnchorable(root, anchorable);
            }
            else if (content is LayoutDocument document)
            {
                if (strategy?.BeforeInsertDocument(root, document, destination) != true)
                {
                    var pane = root.Descendents().OfType<LayoutDocumentPane>().FirstOrDefault(p => !p.IsHostedInFloatingWindow);
                    if (pane is null)
                    {
                        pane = new LayoutDocumentPane();
                        (root.RootPanel ??= new LayoutPanel()).Children.Add(pane);
                    }
                    pane.Children.Add(document);
                }
                strategy?.AfterInsertDocument(root, document);
            }
        }

        // ---- closing and activation ---------------------------------------------------------------

        /// <summary>The default close: raise the closing event (documents), remove the content (and its source item), raise the closed event (anchorables).</summary>
        internal void CloseContent(LayoutContent content)
        {
            if (content is LayoutDocument document)
            {
                // Only DocumentClosing is raised here; AvalonDock's DockingManager also has a
                // DocumentClosed event, raised after the document is closed, which this stub does
                // not declare or raise.
                var closing = new DocumentClosingEventArgs(document);
                DocumentClosing?.Invoke(this, closing);
                if (closing.Cancel) return;
                RemoveFromSource(DocumentsSource, document);
                document.Close();
            }
            else if (content is LayoutAnchorable anchorable)
            {
                RemoveFromSource(AnchorablesSource, anchorable);
                anchorable.Close();
                AnchorableClosed?.Invoke(this, new AnchorableClosedEventArgs(anchorable));
            }
        }

        private void RemoveFromSource(IEnumerable? source, LayoutContent content)
        {
            if (content.Content is null || !fromSources.Remove(content.Content)) return;
            if (source is IList list && !list.IsReadOnly && !list.IsFixedSize) list.Remove(content.Content);
        }

        internal void OnContentActivated(LayoutContent content)
        {
            SetCurrentValue(ActiveContentProperty, content.Content);
        }

        private void OnActiveContentChanged(object? model)
        {
            var content = Layout?.Descendents().OfType<LayoutContent>().FirstOrDefault(c => ReferenceEquals(c.Content, model) && model is not null);
            if (content is not null) content.IsActive = true;
        }

        private void OnThemeChanged(Theme? oldTheme, Theme? newTheme)
        {
            if (themeDictionary is not null) Resources.MergedDictionaries.Remove(themeDictionary);
            themeDictionary = newTheme?.GetDictionary();
            if (themeDictionary is not null) Resources.MergedDictionaries.Add(themeDictionary);
        }

        // ---- items --------------------------------------------------------------------------------

        private LayoutItem GetItem(LayoutContent content)
        {
            if (items.TryGetValue(content, out var item)) return item;
            item = content is LayoutAnchorable a ? new LayoutAnchorableItem(a, this) : new LayoutDocumentItem((LayoutDocument)content, this);
            items[content] = item;
            // Added as a logical child first, so the style's resource and DataContext lookups reach this manager.
            AddLogicalChild(item);
            var style = LayoutItemContainerStyleSelector?.SelectStyle(content.Content, item);
            if (style is not null) item.Style = style;
            item.ContentTemplate = LayoutItemTemplate;
            RemoveLogicalChild(item);
            return item;
        }

        private void DropItem(LayoutItem item)
        {
            items.Remove(item.LayoutElement);
            if (item.Parent is TabItem tab) tab.Content = null;
        }

        // ---- view ---------------------------------------------------------------------------------

        private static void Rebuild(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var manager = (DockingManager)d;
            foreach (var item in manager.items.Values.ToList()) manager.DropItem(item);
            manager.QueueRebuild();
        }

        private void QueueRebuild()
        {
            if (rebuildQueued) return;
            rebuildQueued = true;
            Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => { rebuildQueued = false; BuildView(); }));
        }

        private void BuildView()
        {
            foreach (var tab in tabs) tab.Content = null;
            tabs.Clear();
            CloseFloatingWindows();
            var root = Layout;
            if (root is null) { host.Child = null; return; }
            // Items of contents no longer in the layout are let go.
            var contents = root.Descendents().OfType<LayoutContent>().ToHashSet();
            foreach (var stale in items.Keys.Where(c => !contents.Contains(c)).ToList()) DropItem(items[stale]);
            foreach (var c in contents) GetItem(c);
            host.Child = root.RootPanel is null ? null : BuildElement(root.RootPanel);
            if (IsLoaded) foreach (var fw in root.FloatingWindows) OpenFloatingWindow(fw);
        }

        private static bool IsShown(ILayoutElement element) => element switch
        {
            LayoutDocumentPane => true,
            LayoutAnchorablePane pane => pane.ChildrenCount > 0,
            ILayoutContainer container => container.Children.Any(IsShown),
            _ => true,
        };

        /// <summary>
        /// Panes become plain TabControls and panels become plain Grids with GridSplitters in this
        /// stub. AvalonDock builds its own controls instead, such as LayoutDocumentPaneControl,
        /// LayoutAnchorablePaneControl and LayoutPanelControl. Styles or templates keyed to those
        /// types therefore have nothing to apply to here.
        /// </summary>
        private UIElement BuildElement(ILayoutElement element)
        {
            switch (element)
            {
                case LayoutAnchorablePane pane: return BuildPane(pane, pane.Children, Dock.Bottom);
                case LayoutDocumentPane pane: return BuildPane(pane, pane.Children, Dock.Top);
                case LayoutPanel panel: return BuildGroup(panel.Orientation, panel.Children);
                case LayoutAnchorablePaneGroup group: return BuildGroup(group.Orientation, group.Children);
                case LayoutDocumentPaneGroup group: return BuildGroup(group.Orientation, group.Children);
                default: return new Grid();
            }
        }

        private Grid BuildGroup<T>(Orientation orientation, IList<T> children) where T : class, ILayoutElement
        {
            var grid = new Grid();
            bool horizontal = orientation == Orientation.Horizontal;
            var shown = children.Where(c => IsShown(c)).ToList();
            for (int i = 0; i < shown.Count; i++)
            {
                if (i > 0)
                {
                    var splitter = new GridSplitter
                    {
                        ResizeBehavior = GridResizeBehavior.PreviousAndNext,
                        HorizontalAlignment = HorizontalAlignment.Stretch,
                        VerticalAlignment = VerticalAlignment.Stretch,
                        Background = Brushes.Transparent,
                    };
                    AddCell(grid, horizontal, new GridLength(horizontal ? 4 : 4), splitter);
                    splitter.DragCompleted += (s, e) => StoreSizes(grid, horizontal, shown);
                }
                AddCell(grid, horizontal, GetDockSize(shown[i], horizontal), BuildElement(shown[i]));
            }
            return grid;
        }

        private static void AddCell(Grid grid, bool horizontal, GridLength size, UIElement child)
        {
            if (horizontal)
            {
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = size });
                Grid.SetColumn(child, grid.ColumnDefinitions.Count - 1);
            }
            else
            {
                grid.RowDefinitions.Add(new RowDefinition { Height = size });
                Grid.SetRow(child, grid.RowDefinitions.Count - 1);
            }
            grid.Children.Add(child);
        }

        private static GridLength GetDockSize(ILayoutElement element, bool horizontal)
        {
            return element is IPositionable p ? (horizontal ? p.DockWidth : p.DockHeight) : new GridLength(1, GridUnitType.Star);
        }

        /// <summary>Sizes set by dragging a splitter go back into the layout, so they are saved.</summary>
        private static void StoreSizes<T>(Grid grid, bool horizontal, List<T> shown) where T : class, ILayoutElement
        {
            for (int i = 0; i < shown.Count; i++)
            {
                var size = horizontal ? grid.ColumnDefinitions[i * 2].Width : grid.RowDefinitions[i * 2].Height;
                if (shown[i] is not IPositionable p) continue;
                if (horizontal) p.DockWidth = size; else p.DockHeight = size;
            }
        }

        private TabControl BuildPane<T>(LayoutPane<T> pane, IList<T> contents, Dock tabPlacement) where T : LayoutContent
        {
            var tabControl = new TabControl { TabStripPlacement = tabPlacement, Padding = new Thickness(0) };
            foreach (var content in contents)
            {
                var item = GetItem(content);
                var tab = new TabItem { Content = item, Header = BuildHeader(item) };
                tabs.Add(tab);
                tabControl.Items.Add(tab);
            }
            tabControl.SetBinding(Selector.SelectedIndexProperty, new Binding(nameof(pane.SelectedContentIndex)) { Source = pane, Mode = BindingMode.TwoWay });
            return tabControl;
        }

        private UIElement BuildHeader(LayoutItem item)
        {
            var panel = new StackPanel { Orientation = Orientation.Horizontal };
            panel.Children.Add(new TextBlock { Text = item.Title, VerticalAlignment = VerticalAlignment.Center }.WithBinding(TextBlock.TextProperty, new Binding(nameof(LayoutItem.Title)) { Source = item }));
            var close = new Button { Content = "×", Padding = new Thickness(3, 0, 3, 0), Margin = new Thickness(4, 0, 0, 0), Focusable = false, Background = Brushes.Transparent, BorderThickness = new Thickness(0) };
            close.SetBinding(VisibilityProperty, new Binding(nameof(LayoutItem.CanClose)) { Source = item, Converter = new BooleanToVisibilityConverter() });
            close.Click += (s, e) => item.ExecuteClose();
            panel.Children.Add(close);
            panel.MouseDown += (s, e) =>
            {
                if (e.ChangedButton == System.Windows.Input.MouseButton.Middle && item.CanClose) item.ExecuteClose();
                else if (e.ClickCount == 2) item.LayoutElement.Float();
            };
            return panel;
        }

        private void OpenFloatingWindow(LayoutFloatingWindow layoutWindow)
        {
            if (layoutWindow.Children.FirstOrDefault() is not { } rootElement || !IsShown(rootElement)) return;
            var p = layoutWindow.Descendents().OfType<ILayoutPane>().OfType<IPositionable>().FirstOrDefault();
            var content = layoutWindow.Descendents().OfType<LayoutContent>().FirstOrDefault();
            double Size(double paneValue, double contentValue, double fallback) => paneValue > 0 ? paneValue : contentValue > 0 ? contentValue : fallback;
            var window = new LayoutFloatingWindowControl
            {
                Owner = Window.GetWindow(this),
                ShowInTaskbar = false,
                WindowStyle = WindowStyle.ToolWindow,
                Title = content?.Title ?? string.Empty,
                Width = Size(p?.FloatingWidth ?? 0, content?.FloatingWidth ?? 0, 600),
                Height = Size(p?.FloatingHeight ?? 0, content?.FloatingHeight ?? 0, 400),
                Content = BuildElement(rootElement),
            };
            if (themeDictionary is not null) window.Resources.MergedDictionaries.Add(themeDictionary);
            double left = p?.FloatingLeft ?? double.NaN, top = p?.FloatingTop ?? double.NaN;
            if (double.IsNaN(left) || double.IsNaN(top)) window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            else (window.Left, window.Top) = (left, top);
            window.Closing += (s, e) =>
            {
                if (!floatingWindows.Contains(window)) return;
                // Closing a floating window by its frame hides its tool panes and closes its documents.
                e.Cancel = true;
                foreach (var c in layoutWindow.Descendents().OfType<LayoutContent>().ToList())
                {
                    if (c is LayoutAnchorable a) a.Hide();
                    else if (items.TryGetValue(c, out var item)) item.ExecuteClose();
                }
            };
            window.LocationChanged += (s, e) => { if (p is not null) { p.FloatingLeft = window.Left; p.FloatingTop = window.Top; } };
            window.SizeChanged += (s, e) => { if (p is not null) { p.FloatingWidth = window.Width; p.FloatingHeight = window.Height; } };
            floatingWindows.Add(window);
            AddLogicalChild(window);
            window.Show();
        }

        private void CloseFloatingWindows()
        {
            var windows = floatingWindows.ToList();
            floatingWindows.Clear();
            foreach (var w in windows) { w.Content = null; RemoveLogicalChild(w); w.Close(); }
        }

        /// <summary>
        /// Only the Border host is a visual child in this stub, so a control template set on this
        /// manager is never shown. AvalonDock's DockingManager instead draws through the template
        /// its theme supplies.
        /// </summary>
        protected override int VisualChildrenCount => 1;
        protected override Visual GetVisualChild(int index) => index == 0 ? host : throw new ArgumentOutOfRangeException(nameof(index));
        protected override IEnumerator LogicalChildren => new object[] { host }.Concat(floatingWindows).GetEnumerator();
        protected override Size MeasureOverride(Size constraint) { host.Measure(constraint); return host.DesiredSize; }
        protected override Size ArrangeOverride(Size arrangeBounds) { host.Arrange(new Rect(arrangeBounds)); return arrangeBounds; }
    }

    internal static class ElementExtensions
    {
        public static T WithBinding<T>(this T element, DependencyProperty property, BindingBase binding) where T : FrameworkElement
        {
            element.SetBinding(property, binding);
            return element;
        }
    }
}

namespace AvalonDock.Controls
{
    /// <summary>The window of a floating pane, owned by the manager's window.</summary>
    public class LayoutFloatingWindowControl : Window { }
}
