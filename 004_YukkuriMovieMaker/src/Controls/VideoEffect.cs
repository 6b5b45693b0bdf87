/*
 * Provides the property editor that binds an effect list to VideoEffectSelector, selector items
 * that wrap effect and template factories, and two layout helpers for item lists. An attached
 * behavior binds a virtualized list's panel and realized containers to the viewport width and
 * keeps doing so as containers are generated or the viewport resizes. VirtualizingWrapPanel lays
 * fixed-size items out in rows and scrolls only vertically. Measure recomputes viewport and
 * extent, rescales the offset, removes containers outside the visible rows plus cache rows and
 * then realizes the missing ones. Arrange places each realized child from its item index. The
 * shared _offset, _extent and _viewport are changed by measure, item changes and
 * SetVerticalOffset, and SetVerticalOffset triggers a new measure.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Controls;

public class VideoEffectSelectorAttribute : PropertyEditorAttribute2
{
    public bool IsEffectItem { get; set; }

    public override System.Windows.FrameworkElement Create()
    {
        return new VideoEffectSelector();
    }

    /// <summary>
    /// Binds to only the first ItemProperty, but hands the whole array to the selector.
    /// </summary>
    public override void SetBindings(System.Windows.FrameworkElement control, ItemProperty[] itemProperties)
    {
        if (control is not VideoEffectSelector videoEffectSelector)
        {
            return;
        }

        var item = itemProperties[0];
        var propertyInfo = item.PropertyInfo;
        var itemOwner = item.PropertyOwner;
        // The two-way binding lets edits made in the selector write the effect list back to the
        // owner's property.
        videoEffectSelector.SetBinding(
            VideoEffectSelector.EffectsProperty,
            new Binding(propertyInfo.Name)
            {
                Source = itemOwner,
                Mode = BindingMode.TwoWay
            }
        );
        videoEffectSelector.IsEffectItem = IsEffectItem;
        videoEffectSelector.ItemProperties = itemProperties;
        // Runs after ItemProperties and IsEffectItem are set, so the selection is made with the
        // final configuration.
        videoEffectSelector.SelectFirstItem();
    }

    public override void ClearBindings(FrameworkElement control)
    {
        if (control is not VideoEffectSelector videoEffectSelector)
        {
            return;
        }
        videoEffectSelector.ItemProperties = null;

        // Removing the binding detaches the selector from the previous owner's effect list before
        // the control is reused.
        BindingOperations.ClearBinding(control, VideoEffectSelector.EffectsProperty);
    }

    public override PropertyEditorSize PropertyEditorSize { get; set; } = PropertyEditorSize.FullWidth;
}

public class VideoEffectSelectorItem : EffectSelectorItemBase<IVideoEffect>
{
    private readonly VideoEffectFactory factory;

    /// <summary>
    /// The display name is the factory name, a space, and the remark with CR and LF removed. A null
    /// remark concatenates as empty, which leaves the name followed by a space.
    /// </summary>
    public VideoEffectSelectorItem(VideoEffectFactory factory) : base(factory.Name + " " + factory.DisplayRemark?.Replace("\r", "").Replace("\n", ""), factory.Categories, factory.Keywords, factory.Id, factory.IsAviUtlSupported, factory.IsUserEffect)
    {
        // Factories with no category are filed under the localized miscellaneous group, so every
        // item appears in at least one category.
        if (Categories.Count == 0)
        {
            Categories.Add(Texts.EffectEtcGroupName);
        }
        this.factory = factory;
    }

    public override IEnumerable<IVideoEffect> CreateEffects()
    {
        // Each call asks the factory for a new effect, returning a single-element sequence.
        return [factory.Create()];
    }
}

public class VideoEffectTemplateSelectorItem : EffectSelectorItemBase<IVideoEffect>
{
    private readonly VideoEffectTemplateFactory factory;

    public ICommand DeleteCommand { get; }

    public event EventHandler Deleted;

    public VideoEffectTemplateSelectorItem(VideoEffectTemplateFactory factory) : base(factory.Name, factory.Categories, factory.Keywords, factory.Id, factory.IsAviUtlSupported, factory.IsUserEffect)
    {
        this.factory = factory;
        // Deletes the first stored template whose Name matches this factory's name, treating a
        // null Name as empty, and saves settings at once.
        DeleteCommand = new ActionCommand(
            a => true,
            a =>
            {
                var template = SettingsBase<EffectSettings>.Default.EffectTemplate.Where(x => (x.Name ?? string.Empty) == factory.Name)
                    .FirstOrDefault();
                if (template is not null)
                {
                    SettingsBase<EffectSettings>.Default.EffectTemplate.Remove(template);
                    SettingsBase<EffectSettings>.Default.Save();
                }

                // Raised even when no template matched, so listeners can still drop this item.
                Deleted?.Invoke(this, EventArgs.Empty);
            });
    }

    public override IEnumerable<IVideoEffect> CreateEffects()
    {
        return factory.Create();
    }
}

#nullable enable

public static class VirtualizedItemsViewportClamp
{
    /// <summary>
    /// When set true on an ItemsControl, the behavior waits for Loaded because the template's
    /// presenter and panel exist only after the visual tree is built.
    /// </summary>
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(VirtualizedItemsViewportClamp),
            new PropertyMetadata(false, OnChanged));

    public static void SetIsEnabled(DependencyObject d, bool v) => d.SetValue(IsEnabledProperty, v);
    public static bool GetIsEnabled(DependencyObject d) => (bool)d.GetValue(IsEnabledProperty);

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ItemsControl { } ic) return;
        // Setting the value to false changes nothing here.
        if (e.NewValue is not bool b || !b) return;
        ic.Loaded += Ic_Loaded;
    }

    private static void Ic_Loaded(object sender, RoutedEventArgs e)
    {
        if (sender is not ItemsControl ic) return;

        // Both lookups are depth-first over the control's template and take the first match;
        // without both parts, the behavior does nothing.
        var scp = FindDescendant<ScrollContentPresenter>(ic);
        var vsp = FindDescendant<VirtualizingStackPanel>(ic);
        if (scp is null || vsp is null) return;

        // スクロールできる幅 = 表示域の幅
        BindingOperations.SetBinding(vsp, FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = scp });
        vsp.HorizontalAlignment = HorizontalAlignment.Left;

        // 先に生成/リサイクル済みのコンテナにも適用
        ApplyWidthBindingToRealizedContainers(ic, scp);

        EventHandler generated = (_, _) =>
        {
            // Containers exist once the status reaches ContainersGenerated; Error is included so
            // that any containers that were realized still get the binding.
            if (ic.ItemContainerGenerator.Status is GeneratorStatus.ContainersGenerated or GeneratorStatus.Error)
            {
                ApplyWidthBindingToRealizedContainers(ic, scp);
            }
        };

        // When the viewport resizes, the panel is remeasured and rearranged and the scroll owner
        // refreshes its bars, so the new width takes effect.
        SizeChangedEventHandler viewportChanged = (_, _) =>
        {
            vsp?.InvalidateMeasure();
            vsp?.InvalidateArrange();
            vsp?.ScrollOwner?.InvalidateScrollInfo();

            ApplyWidthBindingToRealizedContainers(ic, scp);
        };

        // これ以降に生成/リサイクルされるコンテナにも適用
        ic.ItemContainerGenerator.StatusChanged += generated;

        scp.SizeChanged += viewportChanged;
        // Unhooks the generator and size handlers; a later Loaded hooks them up again.
        ic.Unloaded += (_, __) =>
        {
            ic.ItemContainerGenerator.StatusChanged -= generated;
            scp.SizeChanged -= viewportChanged;
        };
    }

    private static void ApplyWidthBindingToRealizedContainers(ItemsControl ic, ScrollContentPresenter scp)
    {
        // The container type expected for ListBox, ListView or any other ItemsControl, which uses
        // ContentPresenter.
        var expectedType =
            ic is ListBox ? typeof(ListBoxItem) :
            ic is ListView ? typeof(ListViewItem) :
            typeof(ContentPresenter);

        // Walks every item index, but ContainerFromIndex returns null for unrealized items, so
        // only live containers are changed.
        int count = ic.Items.Count;
        for (int i = 0; i < count; i++)
        {
            var container = ic.ItemContainerGenerator.ContainerFromIndex(i);
            if (container is not FrameworkElement fe) continue;

            // 念のため期待型か確認（テンプレの組み方によって異なる場合がある）
            if (!expectedType.IsInstanceOfType(container)) continue;

            // コンテナ自身の幅をビューポートに追従
            fe.HorizontalAlignment = HorizontalAlignment.Left;
            BindingOperations.SetBinding(fe, FrameworkElement.WidthProperty, new Binding("ActualWidth") { Source = scp });

            // 内側の ItemsPresenter/ContentControl にも拡張
            if (FindDescendant<FrameworkElement>(fe) is { } inner)
            {
                inner.HorizontalAlignment = HorizontalAlignment.Left;
                // NaN means the inner element has no explicit Width, so a width set in a template
                // is left alone.
                if (double.IsNaN(inner.Width))
                    BindingOperations.SetBinding(inner, FrameworkElement.WidthProperty,
                        new Binding("ActualWidth") { Source = scp });
            }
        }
    }

    /// <summary>
    /// A pre-order depth-first search that tests a child before that child's own descendants, then
    /// moves to the next sibling. The root itself is never tested, and null is returned if nothing
    /// matches.
    /// </summary>
    private static T? FindDescendant<T>(DependencyObject root) where T : DependencyObject
    {
        int c = VisualTreeHelper.GetChildrenCount(root);
        for (int i = 0; i < c; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            if (child is T hit) return hit;
            if (FindDescendant<T>(child) is { } inner) return inner;
        }
        return null;
    }
}

public sealed class VirtualizingWrapPanel : VirtualizingPanel, IScrollInfo
{
    public static readonly DependencyProperty ItemWidthProperty;
    public static readonly DependencyProperty ItemHeightProperty;
    public static readonly DependencyProperty CacheRowsProperty;

    static VirtualizingWrapPanel()
    {
        // Changing any of these three properties invalidates measure, through the metadata flag
        // and through the callback.
        ItemWidthProperty =
            DependencyProperty.Register(
                nameof(ItemWidth),
                typeof(double),
                typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata(
                    0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnLayoutPropertyChanged));

        ItemHeightProperty =
            DependencyProperty.Register(
                nameof(ItemHeight),
                typeof(double),
                typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata(
                    0.0,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnLayoutPropertyChanged));

        CacheRowsProperty =
            DependencyProperty.Register(
                nameof(CacheRows),
                typeof(int),
                typeof(VirtualizingWrapPanel),
                new FrameworkPropertyMetadata(
                    2,
                    FrameworkPropertyMetadataOptions.AffectsMeasure,
                    OnLayoutPropertyChanged));

        // Defaults the panel to virtualizing with container recycling, and CacheRows defaults to
        // two rows before and after the visible ones.
        IsVirtualizingProperty.OverrideMetadata(typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(true));

        VirtualizationModeProperty.OverrideMetadata(typeof(VirtualizingWrapPanel),
            new FrameworkPropertyMetadata(VirtualizationMode.Recycling));
    }

    public double ItemWidth
    {
        get => (double)GetValue(ItemWidthProperty);
        set => SetValue(ItemWidthProperty, value);
    }

    public double ItemHeight
    {
        get => (double)GetValue(ItemHeightProperty);
        set => SetValue(ItemHeightProperty, value);
    }

    public int CacheRows
    {
        get => (int)GetValue(CacheRowsProperty);
        set => SetValue(CacheRowsProperty, value);
    }

    private static void OnLayoutPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is VirtualizingWrapPanel panel)
        {
            panel.InvalidateMeasure();
        }
    }

    private ItemsControl? GetItemsOwner()
    {
        return ItemsControl.GetItemsOwner(this);
    }

    private int GetItemCount()
    {
        return GetItemsOwner()?.Items.Count ?? 0;
    }

    /// <summary>
    /// Gives whole items per row, at least one. For example, width 350 with ItemWidth 100 gives 3;
    /// width below one item, or ItemWidth 0, gives 1.
    /// </summary>
    private int GetItemsPerRow(double viewportWidth)
    {
        if (ItemWidth <= 0)
        {
            return 1;
        }

        int count = (int)Math.Floor(viewportWidth / ItemWidth);
        return Math.Max(1, count);
    }

    private void PreserveAnchorOnItemsPerRowChanged(int oldItemsPerRow, int newItemsPerRow)
    {
        if (ItemHeight <= 0)
        {
            return;
        }

        // 現在のスクロールが floor して見せている「先頭の行」は
        // _offset.Y / ItemHeight の切り捨てで決まる。
        int anchorRow = (int)Math.Floor(_offset.Y / ItemHeight);

        int oldStartIndex = anchorRow * oldItemsPerRow;
        double fraction = _offset.Y - (anchorRow * ItemHeight);
        if (fraction < 0)
        {
            fraction = 0;
        }

        int newAnchorRow = oldStartIndex / newItemsPerRow;
        double newOffsetY = (newAnchorRow * ItemHeight) + fraction;

        SetVerticalOffset(newOffsetY);
    }

    protected override void OnItemsChanged(object sender, System.Windows.Controls.Primitives.ItemsChangedEventArgs args)
    {
        base.OnItemsChanged(sender, args);

        // On Reset the offset returns to the top and every child is removed, because no old
        // generator position can still be trusted.
        if (args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Reset)
        {
            _offset = new Point(0, 0);

            if (InternalChildren.Count > 0)
            {
                RemoveInternalChildRange(0, InternalChildren.Count);
            }

            InvalidateMeasure();
            ScrollOwner?.InvalidateScrollInfo();
            return;
        }

        // Removing the affected realized children keeps InternalChildren aligned with the
        // generator's positions; measure then realizes whatever is needed.
        if ((args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove
            || args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Replace
            || args.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Move)
            && args.ItemUICount > 0)
        {
            RemoveInternalChildRange(args.Position.Index, args.ItemUICount);
        }

        InvalidateMeasure();
    }

    protected override Size MeasureOverride(Size availableSize)
    {
        // Without a positive item size nothing is realized; extent becomes zero and infinite sizes
        // are reported as 0.
        if (ItemWidth <= 0 || ItemHeight <= 0)
        {
            _extent = new Size(0, 0);
            _viewport = new Size(double.IsInfinity(availableSize.Width) ? 0 : availableSize.Width,
                double.IsInfinity(availableSize.Height) ? 0 : availableSize.Height);
            ScrollOwner?.InvalidateScrollInfo();
            return _viewport;
        }

        // 変更前の値を保存
        double oldExtentHeight = _extent.Height;
        double oldViewportHeight = _viewport.Height;
        // Keeps the scroll position as a fraction of the scrollable range. For example, extent
        // 1000, viewport 200 and offset 400 give ratio 0.5; if the extent grows to 1400, the
        // offset becomes 0.5 × 1200 = 600.
        double oldOffsetY = _offset.Y;

        // 拡張前のスクロール可能量
        double oldMaxScroll = Math.Max(0, oldExtentHeight - oldViewportHeight);

        // ratio (0.0 ～ 1.0)
        double ratio = oldMaxScroll <= 0 ? 0 : oldOffsetY / oldMaxScroll;

        // With unbounded space, the previous viewport size is reused.
        double majorMaxSize = double.IsInfinity(availableSize.Width) ? _viewport.Width : availableSize.Width;
        double minorMaxSize = double.IsInfinity(availableSize.Height) ? _viewport.Height : availableSize.Height;

        if (majorMaxSize < 0) majorMaxSize = 0;
        if (minorMaxSize < 0) minorMaxSize = 0;

        int itemCount = GetItemCount();
        int itemsPerRow = GetItemsPerRow(majorMaxSize);

        // For example, 10 items at 3 per row give 4 rows, and with ItemHeight 50 the extent is 200
        // high.
        int rowCount = itemCount == 0 ? 0 : (int)Math.Ceiling(itemCount / (double)itemsPerRow);

        _viewport = new Size(majorMaxSize, minorMaxSize);
        _extent = new Size(
            majorMaxSize,
            rowCount * ItemHeight);

        // 拡張後のスクロール可能量
        double newMaxScroll = Math.Max(0, _extent.Height - _viewport.Height);

        // 保存した比率から、拡張後のオフセットを計算
        _offset = new Point(0, ratio * newMaxScroll);

        // 拡張後のオフセットを適用
        CoerceOffsets();
        ScrollOwner?.InvalidateScrollInfo();

        if (itemCount == 0)
        {
            return _viewport;
        }

        // Realizes the visible rows plus CacheRows on each side. For example, with offset 0,
        // viewport height 100, ItemHeight 50 and CacheRows 2: the visible rows are 0 to 1, the
        // last row is min(3, 0+2+2)=3, and items 0 to min(9, 11)=9 are realized.
        int firstVisibleRow = (int)Math.Floor(_offset.Y / ItemHeight);
        if (firstVisibleRow < 0)
        {
            firstVisibleRow = 0;
        }

        int visibleRowCount = (int)Math.Ceiling(_viewport.Height / ItemHeight);
        if (visibleRowCount < 1)
        {
            visibleRowCount = 1;
        }

        int cachedRowCount = Math.Max(0, CacheRows);

        int realizeStartRow = Math.Max(0, firstVisibleRow - cachedRowCount);
        int realizeLastRow = Math.Min(rowCount - 1, firstVisibleRow + visibleRowCount + cachedRowCount);

        int firstIndex = realizeStartRow * itemsPerRow;
        int lastIndex = Math.Min(itemCount - 1, ((realizeLastRow + 1) * itemsPerRow) - 1);

        // Out-of-range children are removed first, so the generator positions used for insertion
        // refer only to children that stay.
        CleanUpItems(firstIndex, lastIndex);
        GenerateAndMeasureChildren(firstIndex, lastIndex);

        return _viewport;
    }

    private void GenerateAndMeasureChildren(int firstIndex, int lastIndex)
    {
        var generator = ItemContainerGenerator;

        // Offset 0 means the first item is already realized at child Index; otherwise it lies
        // after that child and new children are inserted from Index + 1.
        var startPos = generator.GeneratorPositionFromIndex(firstIndex);
        int childIndex = startPos.Offset == 0 ? startPos.Index : startPos.Index + 1;

        using (generator.StartAt(startPos, GeneratorDirection.Forward, true))
        {
            for (int itemIndex = firstIndex; itemIndex <= lastIndex; itemIndex++, childIndex++)
            {
                bool newlyRealized;

                // GenerateNext returns an already realized container with newlyRealized false;
                // only new ones are inserted and prepared.
                UIElement child = (UIElement)generator.GenerateNext(out newlyRealized);

                if (newlyRealized)
                {
                    if (childIndex >= InternalChildren.Count)
                    {
                        AddInternalChild(child);
                    }
                    else
                    {
                        int insertIndex = childIndex;
                        if (childIndex < 0)
                        {
                            throw new System.InvalidOperationException();
                        }
                        else
                        {
                            InsertInternalChild(insertIndex, child);
                        }
                    }

                    generator.PrepareItemContainer(child);
                }

                // Every realized child is measured at exactly one item cell, whatever its own
                // desired size.
                child.Measure(new Size(ItemWidth, ItemHeight));
            }
        }
    }

    private void CleanUpItems(int firstIndex, int lastIndex)
    {
        var generator = ItemContainerGenerator;

        // Iterates backward so removing a child does not shift the indices still to be visited.
        for (int childIndex = InternalChildren.Count - 1; childIndex >= 0; childIndex--)
        {
            var pos = new System.Windows.Controls.Primitives.GeneratorPosition(childIndex, 0);
            int itemIndex = generator.IndexFromGeneratorPosition(pos);

            if (itemIndex < firstIndex || itemIndex > lastIndex)
            {
                generator.Remove(pos, 1);
                RemoveInternalChildRange(childIndex, 1);
            }
        }
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        if (ItemWidth <= 0 || ItemHeight <= 0 || InternalChildren.Count == 0)
        {
            return finalSize;
        }

        int itemsPerRow = GetItemsPerRow(finalSize.Width);

        var generator = ItemContainerGenerator;

        for (int childIndex = 0; childIndex < InternalChildren.Count; childIndex++)
        {
            var child = InternalChildren[childIndex];

            var pos = new System.Windows.Controls.Primitives.GeneratorPosition(childIndex, 0);
            int itemIndex = generator.IndexFromGeneratorPosition(pos);

            if (itemIndex < 0)
            {
                continue;
            }

            // The position comes only from the item index. For example, at 3 per row, item 7 goes
            // to row 2, column 1, at (100, 100 - offset) with 100x50 cells.
            int rowIndex = itemIndex / itemsPerRow;
            int columnIndex = itemIndex % itemsPerRow;

            double x = (columnIndex * ItemWidth) - _offset.X;
            double y = (rowIndex * ItemHeight) - _offset.Y;

            child.Arrange(new Rect(x, y, ItemWidth, ItemHeight));
        }

        return finalSize;
    }

    /// <summary>
    /// Clamps the offset to between 0 and extent minus viewport; X stays 0 because horizontal
    /// scrolling is not supported.
    /// </summary>
    private void CoerceOffsets()
    {
        double maxOffsetY = Math.Max(0, _extent.Height - _viewport.Height);

        double y = _offset.Y;

        if (y < 0)
        {
            y = 0;
        }
        if (y > maxOffsetY)
        {
            y = maxOffsetY;
        }

        _offset = new Point(0, y);
    }

    public ScrollViewer? ScrollOwner { get; set; }

    public bool CanHorizontallyScroll { get => false; set { } }
    public bool CanVerticallyScroll { get => true; set { } }

    public double ExtentWidth => _extent.Width;
    public double ExtentHeight => _extent.Height;
    public double ViewportWidth => _viewport.Width;
    public double ViewportHeight => _viewport.Height;
    public double HorizontalOffset => 0;
    public double VerticalOffset => _offset.Y;

    /// <summary>
    /// Line steps are 16 px and wheel steps 48 px; page steps use the viewport height.
    /// </summary>
    public void LineUp() => SetVerticalOffset(VerticalOffset - 16);
    public void LineDown() => SetVerticalOffset(VerticalOffset + 16);
    public void PageUp() => SetVerticalOffset(VerticalOffset - ViewportHeight);
    public void PageDown() => SetVerticalOffset(VerticalOffset + ViewportHeight);
    public void MouseWheelUp() => SetVerticalOffset(VerticalOffset - 48);
    public void MouseWheelDown() => SetVerticalOffset(VerticalOffset + 48);

    /// <summary>
    /// Horizontal requests are ignored, and CanHorizontallyScroll always reports false whatever is
    /// assigned.
    /// </summary>
    public void LineLeft() { }
    public void LineRight() { }
    public void PageLeft() { }
    public void PageRight() { }
    public void MouseWheelLeft() { }
    public void MouseWheelRight() { }
    public void SetHorizontalOffset(double offset) { }

    public void SetVerticalOffset(double offset)
    {
        double maxOffsetY = Math.Max(0, _extent.Height - _viewport.Height);

        double y = offset;
        if (y < 0)
        {
            y = 0;
        }
        if (y > maxOffsetY)
        {
            y = maxOffsetY;
        }

        // Changes under half a pixel are dropped, which avoids an extra measure pass. For example,
        // with extent 200 and viewport 100, a request of 150 clamps to 100.
        if (Math.Abs(y - _offset.Y) < 0.5)
        {
            return;
        }

        _offset = new Point(0, y);

        ScrollOwner?.InvalidateScrollInfo();
        InvalidateMeasure();
    }

    public Rect MakeVisible(Visual visual, Rect rectangle)
    {
        var itemsControl = GetItemsOwner();
        if (itemsControl == null)
        {
            return rectangle;
        }

        DependencyObject? current = visual;

        // Walks up from the visual until it finds a container the generator knows, then scrolls
        // that item's row into view. The rectangle is returned unchanged.
        while (current != null && current != itemsControl)
        {
            int itemIndex = itemsControl.ItemContainerGenerator.IndexFromContainer(current);
            if (itemIndex >= 0)
            {
                EnsureIndexVisible(itemIndex);
                break;
            }

            current = VisualTreeHelper.GetParent(current);
        }

        return rectangle;
    }

    private void EnsureIndexVisible(int itemIndex)
    {
        if (ItemHeight <= 0)
        {
            return;
        }

        // For example, at 3 per row with ItemHeight 50, item 7 spans 100 to 150. With the view at
        // 0 to 100, the offset becomes 50, the smallest move that shows it.
        int itemsPerRow = GetItemsPerRow(_viewport.Width);
        double childTop = (itemIndex / itemsPerRow) * ItemHeight;
        double childBottom = childTop + ItemHeight;

        double viewTop = VerticalOffset;
        double viewBottom = viewTop + ViewportHeight;

        if (childTop < viewTop)
        {
            SetVerticalOffset(childTop);
            return;
        }

        if (childBottom > viewBottom)
        {
            SetVerticalOffset(childBottom - ViewportHeight);
        }
    }

    private Size _extent;
    private Size _viewport;
    private Point _offset;
}
