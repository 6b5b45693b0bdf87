/*
 * Decides where AvalonDock places an anchorable or document that is being inserted into the
 * layout. For both kinds, the Before methods return false to let the dock use a destination
 * container that is already part of the layout. Otherwise the item goes into the first docked pane
 * of the matching type that is not its current parent. If there is no such pane, the existing root
 * panel is wrapped in a new horizontal panel beside a fresh pane prepared by
 * DefaultLayout.Initialize. Returning true tells the dock the insertion is done.
 */
using AvalonDock.Layout;
using System.Windows.Controls;

namespace YukkuriMovieMaker.Views.Dock
{
    internal class LayoutStrategy : ILayoutUpdateStrategy
    {
        public void AfterInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableShown)
        {
            // A newly inserted anchorable becomes the selected tab of its pane.
            anchorableShown.IsSelected = true;
        }

        public void AfterInsertDocument(LayoutRoot layout, LayoutDocument anchorableShown)
        {
            
        }

        public bool BeforeInsertAnchorable(LayoutRoot layout, LayoutAnchorable anchorableToShow, ILayoutContainer? destinationContainer)
        {

            // A destination is honoured only when it is actually part of this layout.
            if (destinationContainer is not null && layout.Descendents().Any(x => x == destinationContainer))
            {
                return false;
            }
            // Panes in floating windows are skipped, so the item is placed in a docked pane; the
            // first match in Descendents order wins.
            var lastFocusedDocumentPane = layout.Descendents()
                .OfType<LayoutAnchorablePane>()
                .FirstOrDefault(pane => pane != anchorableToShow.Parent && !pane.IsHostedInFloatingWindow);

            if (lastFocusedDocumentPane is not null)
            {
                lastFocusedDocumentPane.Children.Add(anchorableToShow);
                return true;
            }

            // The old root becomes the first child, so the new pane is added after it in the
            // horizontal panel.
            LayoutPanel newRootPanel = new LayoutPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            if (layout.RootPanel is not null)
            {
                newRootPanel.Children.Add(layout.RootPanel);
            }

            layout.RootPanel = newRootPanel;

            lastFocusedDocumentPane = new LayoutAnchorablePane();
            DefaultLayout.Initialize(lastFocusedDocumentPane);
            lastFocusedDocumentPane.Children.Add(anchorableToShow);
            newRootPanel.Children.Add(lastFocusedDocumentPane);

            return true;
        }

        public bool BeforeInsertDocument(LayoutRoot layout, LayoutDocument anchorableToShow, ILayoutContainer? destinationContainer)
        {
            if (destinationContainer is not null && layout.Descendents().Any(x => x == destinationContainer))
            {
                return false;
            }
            // Same choice as for anchorables, applied to document panes.
            var lastFocusedDocumentPane = layout.Descendents()
                .OfType<LayoutDocumentPane>()
                .FirstOrDefault(pane => pane != anchorableToShow.Parent && !pane.IsHostedInFloatingWindow);

            if (lastFocusedDocumentPane is not null)
            {
                lastFocusedDocumentPane.Children.Add(anchorableToShow);
                return true;
            }

            LayoutPanel newRootPanel = new LayoutPanel() { Orientation = System.Windows.Controls.Orientation.Horizontal };
            if (layout.RootPanel is not null)
            {
                newRootPanel.Children.Add(layout.RootPanel);
            }

            layout.RootPanel = newRootPanel;

            lastFocusedDocumentPane = new LayoutDocumentPane();
            DefaultLayout.Initialize(lastFocusedDocumentPane);
            lastFocusedDocumentPane.Children.Add(anchorableToShow);
            newRootPanel.Children.Add(lastFocusedDocumentPane);

            return true;
        }
    }
}
