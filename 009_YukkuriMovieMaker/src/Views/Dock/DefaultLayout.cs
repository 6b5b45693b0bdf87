/*
 * Builds the starting dock layout as AvalonDock layout XML, and resets single panes to the same
 * sizes. Create returns a layout with the Preview anchorable above an empty document pane, plus a
 * right-hand pane holding the ItemEditor anchorable. The two Initialize overloads apply the same
 * dock and floating sizes to an existing pane, so a rebuilt pane matches the default layout. All
 * sizes come from the shared constants below, so changing one constant changes both paths.
 */
using AvalonDock.Layout;
using System.Globalization;
using System.Windows;

namespace YukkuriMovieMaker.Views.Dock
{
    internal class DefaultLayout
    {
        /// <summary>
        /// Pixel sizes used when docked: the preview row height and the editor column width.
        /// </summary>
        const double defaultPreviewHeight = 400;
        const double defaultEditorWidth = 400;

        /// <summary>
        /// Floating window size used by every pane and anchorable here, so an undocked pane opens
        /// at 600 by 400.
        /// </summary>
        const double floatingWidth = 600;
        const double floatingHeight = 400;

        public static string Create()
        {
            // Note: No leading spaces in the XML text lines
            var NaN = double.NaN.ToString(CultureInfo.InvariantCulture);
            // NaN FloatingLeft and FloatingTop leave the floating position unset. The Preview
            // anchorable's PreviousContainerId equals the Id of the ItemEditor pane, with
            // PreviousContainerIndex 1. The Preview anchorable is therefore tied to the pane that
            // sits after the editor.
            var text = $"""
<?xml version="1.0" encoding="utf-16"?>
<LayoutRoot>
  <RootPanel Orientation="Horizontal">
    <LayoutPanel Orientation="Vertical">
      <LayoutAnchorablePaneGroup Orientation="Horizontal" DockHeight="{defaultPreviewHeight}" FloatingWidth="{floatingWidth}" FloatingHeight="{floatingHeight}" FloatingLeft="{NaN}" FloatingTop="{NaN}">
        <LayoutAnchorablePane DockHeight="{defaultPreviewHeight}" FloatingWidth="{floatingWidth}" FloatingHeight="{floatingHeight}" FloatingLeft="{NaN}" FloatingTop="{NaN}">
          <LayoutAnchorable ContentId="Preview" FloatingWidth="{floatingWidth}" FloatingHeight="{floatingHeight}" FloatingLeft="{NaN}" FloatingTop="{NaN}" AutoHideWidth="300" AutoHideHeight="300" PreviousContainerId="45fc1f97-0cad-4d69-b7a4-d1bd495daf7f" PreviousContainerIndex="1" />
        </LayoutAnchorablePane>
      </LayoutAnchorablePaneGroup>
      <LayoutDocumentPaneGroup Orientation="Horizontal">
        <LayoutDocumentPane FloatingWidth="{floatingWidth}" FloatingHeight="{floatingHeight}" FloatingLeft="{NaN}" FloatingTop="{NaN}">
          
        </LayoutDocumentPane>
      </LayoutDocumentPaneGroup>
    </LayoutPanel>
    <LayoutAnchorablePane Id="45fc1f97-0cad-4d69-b7a4-d1bd495daf7f" DockWidth="{defaultEditorWidth}">
      <LayoutAnchorable ContentId="ItemEditor" FloatingWidth="{floatingWidth}" FloatingHeight="{floatingHeight}" FloatingLeft="{NaN}" FloatingTop="{NaN}" AutoHideWidth="300" AutoHideHeight="300"/>
    </LayoutAnchorablePane>
  </RootPanel>
  <TopSide />
  <RightSide />
  <LeftSide />
  <BottomSide />
  <FloatingWindows/>
  <Hidden/>
</LayoutRoot>
""";
            // The returned string still has to be parsed by the caller into a layout.
            return text;
        }

        /// <summary>
        /// Sets both DockWidth and DockHeight, because the pane may be placed in either a row or a
        /// column.
        /// </summary>
        public static void Initialize(LayoutAnchorablePane pane)
        {
            pane.DockWidth = new GridLength(defaultEditorWidth, GridUnitType.Pixel);
            pane.DockHeight = new GridLength(defaultPreviewHeight, GridUnitType.Pixel);
            pane.FloatingWidth = floatingWidth;
            pane.FloatingHeight = floatingHeight;
            // NaN clears any stored floating position, as in the XML layout.
            pane.FloatingLeft = double.NaN;
            pane.FloatingTop = double.NaN;
        }

        /// <summary>
        /// Document panes get only the floating sizes, with no dock width or height.
        /// </summary>
        public static void Initialize(LayoutDocumentPane pane)
        {
            pane.FloatingWidth = floatingWidth;
            pane.FloatingHeight = floatingHeight;
            pane.FloatingLeft = double.NaN;
            pane.FloatingTop = double.NaN;
        }
    }
}
