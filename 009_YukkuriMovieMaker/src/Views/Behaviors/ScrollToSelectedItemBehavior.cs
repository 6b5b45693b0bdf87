/*
 * Scrolls an ItemsControl so that the item bound to SelectedItem becomes visible whenever that
 * property changes. A DataGrid uses its own ScrollIntoView. A TabControl brings the header at the
 * item's index within its TabPanel into view. Any other ItemsControl asks the virtualizing panel
 * under its ItemsPresenter to bring the index into view. A change that arrives before the behavior
 * is attached is remembered and replayed in OnAttached.
 */
using Microsoft.Xaml.Behaviors;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace YukkuriMovieMaker.Views.Behaviors
{
    class ScrollToSelectedItemBehavior : Behavior<ItemsControl>
    {
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register(nameof(SelectedItem), typeof(object), typeof(ScrollToSelectedItemBehavior), new PropertyMetadata(null, SelectedItemChanged));

        private static void SelectedItemChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            (d as ScrollToSelectedItemBehavior)?.ScrollToSelectedItem();
        }

        /// <summary>
        /// Set when SelectedItem changes while no control is attached yet; OnAttached reads it to
        /// run the pending scroll.
        /// </summary>
        private bool isScrollRequested;


        private void ScrollToSelectedItem()
        {
            if (AssociatedObject == null)
            {
                isScrollRequested = true;
                return;
            }
            var index = AssociatedObject.Items.IndexOf(SelectedItem);
            // An item that is not in the control's Items leaves the scroll position unchanged.
            if (index == -1)
            {
                return;
            }
            if (AssociatedObject is DataGrid grid)
            {
                grid.ScrollIntoView(SelectedItem);
            }
            else if (AssociatedObject is TabControl)
            {
                var panel = GetVisualChild<TabPanel>(AssociatedObject);
                // Takes the TabPanel's children to be in the same order as Items, so the index
                // selects the header of the selected item.
                var visual = panel?.Children[index] as FrameworkElement;
                // Updating layout first makes the header's size and position current before they
                // are read.
                visual?.UpdateLayout();
                // The header's top-left corner in panel coordinates; together with its size it
                // gives the rectangle to bring into view.
                var p = visual?.TranslatePoint(new Point(0, 0), panel);

                panel?.BringIntoView(new Rect(p?.X ?? 0, p?.Y ?? 0, visual.ActualWidth, visual.ActualHeight));
            }
            else
            {
                var itemPresenter = GetVisualChild<ItemsPresenter>(AssociatedObject);
                var panel = itemPresenter != null && VisualTreeHelper.GetChildrenCount(itemPresenter) > 0
                    ? VisualTreeHelper.GetChild(itemPresenter, 0) as VirtualizingPanel
                    : null;

                if (index != -1)
                {
                    // Going through the panel by index also reaches items whose containers are not
                    // generated yet; if the presenter's first child is not a VirtualizingPanel,
                    // nothing scrolls.
                    panel?.BringIndexIntoViewPublic(index);
                }
            }
        }

        /// <summary>
        /// Searches depth-first: each child is tested, then its whole subtree, before moving to the
        /// next sibling. Returns the first match, or null if there is none.
        /// </summary>
        private static T? GetVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            int count = VisualTreeHelper.GetChildrenCount(parent);
            for (int i = 0; i < count; i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                
                if ((child as T ?? GetVisualChild<T>(child)) is T child3)
                {
                    return child3;
                }
            }
            return null;
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            if (isScrollRequested)
            {
                ScrollToSelectedItem();
            }
        }
    }
}
