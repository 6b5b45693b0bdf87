/*
 * Checks that LayoutService.ResetWindowState rewrites a saved dock layout XML so that a pane and
 * an anchorable carry the expected default geometry attributes, returning the result as XML text.
 */
using System.Xml.Linq;
using YukkuriMovieMaker.Views.Dock;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class EditorCommandTests
{
    // ResetAllWindowStates restores the layout with every pane's floating and auto-hide geometry
    // back at its default.
    [Fact]
    public void ResetWindowStateGivesEveryPaneTheDefaultGeometry()
    {
        var xml = """
            <LayoutRoot><RootPanel><LayoutAnchorablePane FloatingWidth="90"><LayoutAnchorable ContentId="Preview" FloatingLeft="5" AutoHideWidth="12" /></LayoutAnchorablePane></RootPanel><FloatingWindows /><Hidden /></LayoutRoot>
            """;
        // The second list names Preview, the one anchorable in this layout.
        var root = XElement.Parse(LayoutService.ResetWindowState(xml, [], ["Preview"]));
        var pane = root.Descendants("LayoutAnchorablePane").Single();
        var anchorable = root.Descendants("LayoutAnchorable").Single();
        Assert.Equal("600", (string?)pane.Attribute("FloatingWidth"));
        // FloatingHeight was absent from the input, so attributes are added as well as
        // overwritten.
        Assert.Equal(("NaN", "300", "400"), ((string?)anchorable.Attribute("FloatingLeft"), (string?)anchorable.Attribute("AutoHideWidth"), (string?)anchorable.Attribute("FloatingHeight")));
    }
}
