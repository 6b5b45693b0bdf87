/*
 * Tests project helpers: recognising old-format project files by their header, building resource
 * and content-id lists, naming a plugin from a type, and tracking selected layers. IsYmm3 passes
 * content through a temporary file because the loader takes a path.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ProjectModelTests
{
    /// <summary>
    /// The test expects exactly these two lines. The case with an encoding attribute and no
    /// namespace declarations is rejected.
    /// </summary>
    const string Ymm3Header =
        "<?xml version=\"1.0\"?>\n<YukkuriMovieMakerProject xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">\n";

    static bool IsYmm3(string content)
    {
        var path = Path.GetTempFileName();
        try
        {
            File.WriteAllText(path, content);
            return YMM3ProjectLoader.IsYMM3Project(path);
        }
        finally
        {
            // Runs whether the check returns or throws, so no temporary file is left behind.
            File.Delete(path);
        }
    }

    // Importing characters from an old-format project starts with this header check.
    [Fact]
    public void OldFormatProjectIsRecognisedByItsTwoHeaderLines()
    {
        Assert.True(IsYmm3(Ymm3Header + "  <Width>1920</Width>\n</YukkuriMovieMakerProject>\n"));
    }

    [Theory]
    [InlineData("")]
    [InlineData("<?xml version=\"1.0\"?>\n")]
    [InlineData("{\"FilePath\":\"a.ymmp\",\"Timelines\":[]}\n")]
    [InlineData("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<YukkuriMovieMakerProject>\n")]
    public void OtherFilesAreNotOldFormatProjects(string content)
    {
        // The cases cover an empty file, the first header line alone, a JSON project, and a
        // near-miss header.
        Assert.False(IsYmm3(content));
    }

    // The resource list of a project (one line per resource, content ids listed once).
    [Fact]
    public void ResourceListHasOneLinePerResourceAndEachContentIdOnce()
    {
        // The two identical font resources are expected to merge, which is why Items has 3 entries
        // for 4 inputs.
        var list = new TimelineResourceList(
        [
            TimelineResource.FromFont("Meiryo"),
            TimelineResource.FromFont("Meiryo"),
            TimelineResource.CreateFromContentId("sm9"),
            new TimelineResource(TimelineResourceType.Other, "voice.wav", "素材 nc123"),
        ]);

        Assert.Equal(3, list.Items.Count);
        var lines = list.ToResourceListText().Split(Environment.NewLine, StringSplitOptions.RemoveEmptyEntries);
        // Each line has five tab-separated fields: type, name, an empty field, content id, and a
        // trailing empty field. The id nc123 is taken from the description text "素材 nc123".
        Assert.Equal(
        [
            $"{TimelineResourceType.Font}\tMeiryo\t\t\t",
            $"{TimelineResourceType.Other}\tsm9\t\tsm9\t",
            $"{TimelineResourceType.Other}\tvoice.wav\t\tnc123\t",
        ], lines);
        // Content ids are joined by spaces in list order, and fonts with no id add nothing.
        Assert.Equal("sm9 nc123", list.ToContentIdListText());
    }

    [Fact]
    public void EditedContentIdsAreListedAndEmptyOnesLeftOut()
    {
        var list = new TimelineResourceList([TimelineResource.FromFont("A"), TimelineResource.FromFont("B"), TimelineResource.CreateFromContentId("im5")]);
        // Copying im5 to the first item still gives "im5" only once, and the font left without an
        // id adds nothing.
        list.Items[0].ContentId = list.Items[2].ContentId;
        Assert.Equal("im5", list.ToContentIdListText());
    }

    [Fact]
    public void OnlyTypesFromOutsideTheSdkNameAPlugin()
    {
        // Both an SDK type and null are refused. Only a type from another assembly succeeds, and
        // the resource is named after that assembly.
        Assert.False(TimelineResource.TryCreateFromPlugin(typeof(TimelineResource), out _));
        Assert.False(TimelineResource.TryCreateFromPlugin(null, out _));

        Assert.True(TimelineResource.TryCreateFromPlugin(typeof(ProjectModelTests), out var resource));
        Assert.Equal(TimelineResourceType.Plugin, resource.Type);
        Assert.Equal("YukkuriMovieMaker.Tests", resource.Name);
    }

    // The editing commands paste and add layers at the lowest selected layer, or at 0 when
    // none is selected (MinSelectedLayer is then -1).
    [Fact]
    public void LayerSelectionKeepsEachLayerOnceAndReportsMinusOneWhenEmpty()
    {
        var selection = new LayerSelection();
        Assert.Equal(-1, selection.MinSelectedLayer);
        Assert.Equal(-1, selection.MaxSelectedLayer);

        // Setting layer 4 twice keeps one entry. GetSelectedLayers returns layers in the order
        // they were selected, not sorted.
        selection[4] = true;
        selection[2] = true;
        selection[4] = true;
        Assert.Equal([4, 2], selection.GetSelectedLayers());
        Assert.Equal(2, selection.MinSelectedLayer);
        Assert.Equal(4, selection.MaxSelectedLayer);

        selection[4] = false;
        Assert.False(selection[4]);
        selection.Clear();
        // After Clear, the empty-selection value -1 is reported again.
        Assert.Equal(-1, selection.MinSelectedLayer);
    }
}
