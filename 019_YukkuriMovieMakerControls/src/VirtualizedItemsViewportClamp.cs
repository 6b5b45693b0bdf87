/*
 * Attached behaviour that keeps an ItemsControl's items from growing wider than its visible
 * viewport. Turning IsEnabled on hooks Loaded. On load, the code finds the ScrollContentPresenter
 * and the VirtualizingStackPanel in the template. It binds the Width of the panel and of every
 * realized container to the presenter's ActualWidth, and left-aligns them. A per-control
 * ViewportClampState then reapplies the container bindings whenever the generator finishes or the
 * viewport resizes, and it detaches those two handlers on Unloaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Media;

namespace YukkuriMovieMaker.Controls;

public static class VirtualizedItemsViewportClamp
{
    // ON/OFF のアタッチドプロパティ
    public static readonly DependencyProperty IsEnabledProperty =
        DependencyProperty.RegisterAttached(
            "IsEnabled", typeof(bool), typeof(VirtualizedItemsViewportClamp),
            new PropertyMetadata(false, OnChanged));

    public static void SetIsEnabled(DependencyObject d, bool v)
        => d.SetValue(IsEnabledProperty, v);
    public static bool GetIsEnabled(DependencyObject d)
        => (bool)d.GetValue(IsEnabledProperty);

    // ItemsControl が Loaded になったらフックを付ける
    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Only a change to true on an ItemsControl does anything. Setting false neither attaches
        // nor removes handlers.
        if (d is not ItemsControl ic || e.NewValue is not bool on || !on) return;

        // The template's visual tree does not exist until the control loads, so the search waits
        // for Loaded.
        ic.Loaded += Ic_Loaded;
    }

    private static void Ic_Loaded(object sender, RoutedEventArgs e)
    {
        // 内部要素を一度だけ解決しておく
        var ic = sender as ItemsControl;
        if (ic is null) return;

        // ScrollViewer の内部: ScrollContentPresenter, VirtualizingStackPanel を見つける
        var scp = FindDescendant<ScrollContentPresenter>(ic);
        var vsp = FindDescendant<VirtualizingStackPanel>(ic);
        // If the template lacks either part, the control is left unclamped.
        if (scp is null || vsp is null) return;

        // 子の Width を Viewport 幅にバインドする
        var widthBinding = new Binding("ActualWidth") { Source = scp };
        // Binding to the presenter's ActualWidth makes the panel exactly as wide as the visible
        // area and keeps it matched when that area resizes.
        BindingOperations.SetBinding(vsp, FrameworkElement.WidthProperty, widthBinding);

        vsp.HorizontalAlignment = HorizontalAlignment.Left;

        // 既に Realize 済みのコンテナにも反映
        ApplyWidthBindingToRealizedContainers(ic, scp);

        var state = new ViewportClampState(ic, scp, vsp);
        ic.ItemContainerGenerator.StatusChanged += state.OnGeneratorStatusChanged;
        scp.SizeChanged += state.OnScrollSizeChanged;

        ic.Unloaded += state.OnHostUnloaded;
    }

    private static void ApplyWidthBindingToRealizedContainers(ItemsControl ic, ScrollContentPresenter scp)
    {
        var containerType =
            ic is ListBox ? typeof(ListBoxItem) :
            ic is ListView ? typeof(ListViewItem) :
            typeof(ContentPresenter);

        // ContainerFromIndex returns null for items that virtualization has not realized, so only
        // live containers get bound here. Containers created later are handled by the state's
        // handlers.
        int count = ic.Items.Count;
        for (int i = 0; i < count; i++)
        {
            var container = ic.ItemContainerGenerator.ContainerFromIndex(i) as DependencyObject;
            if (container is null) continue;

            if (container is not FrameworkElement fe || !containerType.IsInstanceOfType(container)) continue;

            // コンテナの実幅を Viewport 幅にバインド
            fe.HorizontalAlignment = HorizontalAlignment.Left;
            var wb = new Binding("ActualWidth") { Source = scp };
            BindingOperations.SetBinding(fe, FrameworkElement.WidthProperty, wb);

            // 念のため内部テンプレートの首振りも抑止（子要素の HorizontalAlignment が Center のときの揺れ対策）
            if (FindDescendant<FrameworkElement>(fe) is { } inner)
            {
                inner.HorizontalAlignment = HorizontalAlignment.Left;
                // NaN means Width is unset (Auto), so an explicit width on the inner element is
                // kept.
                if (double.IsNaN(inner.Width))
                {
                    BindingOperations.SetBinding(inner, FrameworkElement.WidthProperty,
                        new Binding("ActualWidth") { Source = scp });
                }
            }
        }
    }

    /// <summary>
    /// Depth-first search that returns the first descendant of type T in child order, or null. With
    /// T = FrameworkElement, the result is the first visual descendant that is a FrameworkElement.
    /// </summary>
    private static T? FindDescendant<T>(DependencyObject root) where T : DependencyObject
    {
        int n = VisualTreeHelper.GetChildrenCount(root);
        for (int i = 0; i < n; i++)
        {
            var child = VisualTreeHelper.GetChild(root, i);
            if (child is T t) return t;
            var hit = FindDescendant<T>(child);
            if (hit is not null) return hit;
        }
        return null;
    }

    private sealed class ViewportClampState
    {
        private readonly ItemsControl ItemsHost;
        private readonly ScrollContentPresenter ScrollPresenter;
        private readonly VirtualizingStackPanel VirtualStack;

        public ViewportClampState(ItemsControl itemsHost, ScrollContentPresenter scrollPresenter, VirtualizingStackPanel virtualStack)
        {
            ItemsHost = itemsHost;
            ScrollPresenter = scrollPresenter;
            VirtualStack = virtualStack;
        }

        internal void OnGeneratorStatusChanged(object? s, EventArgs args)
        {
            // Reapplies the bindings once generation finishes, including when it ends in Error.
            if (ItemsHost.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated ||
                ItemsHost.ItemContainerGenerator.Status == GeneratorStatus.Error)
            {
                ApplyWidthBindingToRealizedContainers(ItemsHost, ScrollPresenter);
            }
        }

        // レイアウト依存の再適用（タブ表示、スクロールバー表示/非表示、アイテム増減 etc）
        internal void OnScrollSizeChanged(object? s, SizeChangedEventArgs args)
        {
            // VirtualizingStackPanel の Mesasure/Arrange を促す
            VirtualStack?.InvalidateMeasure();
            VirtualStack?.InvalidateArrange();

            // スクロールバー表示分を再反映
            VirtualStack?.ScrollOwner?.InvalidateScrollInfo();

            // 新たに生成されたコンテナも最新幅を参照できるように再バインド
            ApplyWidthBindingToRealizedContainers(ItemsHost, ScrollPresenter);
        }

        /// <summary>
        /// Detaches the generator and size handlers. A later Loaded builds a fresh state, so these
        /// handlers do not pile up across reloads.
        /// </summary>
        internal void OnHostUnloaded(object a, RoutedEventArgs _)
        {
            ItemsHost.ItemContainerGenerator.StatusChanged -= OnGeneratorStatusChanged;
            ScrollPresenter.SizeChanged -= OnScrollSizeChanged;
        }
    }
}
