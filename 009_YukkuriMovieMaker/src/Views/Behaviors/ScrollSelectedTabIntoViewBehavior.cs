/*
 * Keeps the selected tab of the nearest ancestor TabControl horizontally visible inside the
 * attached ScrollViewer. Attaching and each Loaded event look up that TabControl and move the
 * SelectionChanged subscription to it. Loaded and selection changes call RequestScroll, which
 * merges repeated requests into one dispatcher callback at Loaded priority. That callback measures
 * the selected item's container against the scroll content and shifts HorizontalOffset just enough
 * to reveal it, treating the width of an optional overlay element from the templated parent's
 * template as hidden. The overlay element is cached, and that cache is dropped when
 * OverlayElementName changes or on detach.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Xaml.Behaviors;

namespace YukkuriMovieMaker.Views.Behaviors
{
    internal class ScrollSelectedTabIntoViewBehavior : Behavior<ScrollViewer>
    {
        /// <summary>
        /// Changing the name clears the cached overlay so GetOverlayWidth looks it up again on next
        /// use.
        /// </summary>
        public static readonly DependencyProperty OverlayElementNameProperty =
            DependencyProperty.Register(nameof(OverlayElementName), typeof(string), typeof(ScrollSelectedTabIntoViewBehavior), new PropertyMetadata(null, (d, e) =>
            {
                var self = (ScrollSelectedTabIntoViewBehavior)d;
                self.overlayElement = null;
            }));

        public string OverlayElementName
        {
            get => (string)GetValue(OverlayElementNameProperty);
            set => SetValue(OverlayElementNameProperty, value);
        }

        /// <summary>
        /// The TabControl currently subscribed to; null when no ancestor TabControl was found.
        /// </summary>
        private TabControl? tabControl;
        private FrameworkElement? overlayElement;
        /// <summary>
        /// True while a scroll callback is queued but has not run yet; further requests are ignored
        /// until it clears.
        /// </summary>
        private bool isScrollRequested;

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.Loaded += AssociatedObject_Loaded;
            // If the ScrollViewer has no visual parent yet, nothing is found here and the lookup
            // is retried on Loaded.
            UpdateTabControl();
        }

        protected override void OnDetaching()
        {
            AssociatedObject.Loaded -= AssociatedObject_Loaded;
            if (tabControl is not null)
            {
                tabControl.SelectionChanged -= TabControl_SelectionChanged;
            }
            tabControl = null;
            overlayElement = null;
            base.OnDetaching();
        }

        private void AssociatedObject_Loaded(object sender, RoutedEventArgs e)
        {
            UpdateTabControl();
            RequestScroll();
        }

        private void TabControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // SelectionChanged is a bubbling routed event, so selections in nested selectors
            // inside a tab also reach this handler; only the TabControl's own change triggers a
            // scroll.
            if (e.OriginalSource != tabControl)
            {
                return;
            }
            RequestScroll();
        }

        private void UpdateTabControl()
        {
            var found = FindVisualAncestor<TabControl>(AssociatedObject);
            // The same control, including both being null, leaves the subscription alone, so
            // repeated Loaded events do not add duplicate handlers.
            if (found == tabControl)
            {
                return;
            }
            if (tabControl is not null)
            {
                tabControl.SelectionChanged -= TabControl_SelectionChanged;
            }
            tabControl = found;
            if (tabControl is not null)
            {
                tabControl.SelectionChanged += TabControl_SelectionChanged;
            }
        }

        private void RequestScroll()
        {
            if (isScrollRequested)
            {
                return;
            }
            isScrollRequested = true;
            // Loaded priority runs after pending layout and render work, so sizes and positions
            // read in the callback reflect the new selection.
            AssociatedObject.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, () =>
            {
                // Cleared before scrolling so a request made while scrolling queues a fresh
                // callback.
                isScrollRequested = false;
                ScrollSelectedTabIntoView();
            });
        }

        private void ScrollSelectedTabIntoView()
        {
            var scrollViewer = AssociatedObject;
            if (scrollViewer is null || tabControl is null)
            {
                return;
            }

            var selectedItem = tabControl.SelectedItem;
            if (selectedItem is null)
            {
                return;
            }

            if (scrollViewer.Content is not FrameworkElement contentElement)
            {
                return;
            }

            // ScrollableWidthやレイアウト情報が最新でないケース（初回Loaded直後など）のため、
            // スクロールビューア内部のレイアウトを先に確定させる。
            scrollViewer.UpdateLayout();

            if (tabControl.ItemContainerGenerator.ContainerFromItem(selectedItem) is not FrameworkElement item)
            {
                return;
            }

            // A zero width means the container has not been laid out yet, so its position cannot
            // be used.
            if (item.ActualWidth <= 0)
            {
                return;
            }

            // ネストしたTabControl等で別のItemContainerが見つかった場合に備え、
            // アイテムが本当に自分のスクロールビューアの内容物に含まれているかを確認する。
            if (!contentElement.IsAncestorOf(item))
            {
                return;
            }

            // Item edges in the content element's coordinates, the same space that
            // HorizontalOffset measures.
            var itemLeft = item.TranslatePoint(new Point(0, 0), contentElement).X;
            var itemRight = itemLeft + item.ActualWidth;

            var pointerWidth = GetOverlayWidth();
            // オーバーレイ幅を除いた「実質の可視幅」を基準にスクロール範囲を計算する。
            var visibleContentWidth = Math.Max(0, scrollViewer.ViewportWidth - pointerWidth);

            // Example: offset 100, viewport 300 and overlay 40 give a visible width of 260; an
            // item spanning 380 to 420 ends past 360, so the offset becomes 420 - 260 = 160. For
            // an item wider than the visible width, the left check runs second and aligns its left
            // edge.
            var newOffset = scrollViewer.HorizontalOffset;
            if (itemRight > newOffset + visibleContentWidth)
            {
                newOffset = itemRight - visibleContentWidth;
            }
            if (itemLeft < newOffset)
            {
                newOffset = itemLeft;
            }

            // Clamped to the real scroll range so no offset below zero or past the end is
            // requested.
            newOffset = Math.Clamp(newOffset, 0, Math.Max(0, scrollViewer.ScrollableWidth));

            // Differences under half a pixel are ignored to avoid redundant scrolls caused by
            // rounding.
            if (Math.Abs(newOffset - scrollViewer.HorizontalOffset) < 0.5)
            {
                return;
            }

            scrollViewer.ScrollToHorizontalOffset(newOffset);
        }

        private double GetOverlayWidth()
        {
            // A found element is cached, but a null result is not, so the search repeats on each
            // call until an element is found.
            var element = overlayElement ??= FindOverlayElement();
            // A hidden or collapsed overlay reserves no width.
            if (element is null || element.Visibility != Visibility.Visible)
            {
                return 0;
            }
            // Margins are added because ActualWidth excludes them.
            return element.ActualWidth + element.Margin.Left + element.Margin.Right;
        }

        private FrameworkElement? FindOverlayElement()
        {
            if (string.IsNullOrEmpty(OverlayElementName))
            {
                return null;
            }

            if (AssociatedObject.TemplatedParent is not Control templatedParent)
            {
                return null;
            }

            // The name is resolved in the template of the control that templates this
            // ScrollViewer, so the overlay must be a named part of that same template.
            return templatedParent.Template?.FindName(OverlayElementName, templatedParent) as FrameworkElement;
        }

        private static T? FindVisualAncestor<T>(DependencyObject element) where T : DependencyObject
        {
            if (element is null)
            {
                return null;
            }

            // Starts at the parent, so the element itself is never returned even if it is a T.
            var current = VisualTreeHelper.GetParent(element);
            while (current is not null)
            {
                if (current is T t)
                {
                    return t;
                }
                current = VisualTreeHelper.GetParent(current);
            }

            return null;
        }
    }
}
