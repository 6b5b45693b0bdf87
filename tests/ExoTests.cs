/*
 * Builds exo timeline sections and a SubViewer caption file through the editor's Exo classes and
 * checks the exact text produced. The static constructor registers the code-page encodings first,
 * since .NET Core does not include Shift-JIS by default, and GetEncoding("shift-jis") would fail
 * without that registration.
 */
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ExoTests
{
    static ExoTests() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    [Fact]
    public void ExoText_KeyFramedItemBecomesChainedShiftJisSections()
    {
        // An item at frames 1..90 on layer 1 with a key frame 30 frames in, as ExoTimeline lays out a tachie.
        var x = new Animation(12.5, -1000, 1000);
        // A key frame 30 frames in splits frames 1..90 into two items, 1..30 and 31..90, with the
        // second chained to the first.
        var sections = ExoItem.CreateExoItems(1, 90, 1, 0, [30], false)
            .Select((item, index) =>
            {
                item.Filters.Add($"_name=標準描画\r\nX={x.ToExoString(index, "F1", 30)}\r\n");
                // Layer 1 with an offset of 2 is written as layer=3.
                item.SetLayerOffset(2);
                return item.GetExoItemString(index);
            })
            .ToList();

        Assert.Equal(2, sections.Count);
        // The filter added above becomes the [0.0] subsection under the item's header lines.
        Assert.Equal("[0]\r\nstart=1\r\nend=30\r\nlayer=3\r\noverlay=1\r\ncamera=0\r\n[0.0]\r\n_name=標準描画\r\nX=12.5", sections[0]);
        Assert.StartsWith("[1]\r\nstart=31\r\nend=90\r\nlayer=3\r\noverlay=1\r\nchain=1\r\n", sections[1]);

        // The file is Shift-JIS: 標準描画 takes two bytes a character and reads back unchanged.
        var sjis = Encoding.GetEncoding("shift-jis");
        var bytes = sjis.GetBytes(sections[0]);
        Assert.Contains("\x95\x57\x8f\x80\x95\x60\x89\xe6", new string(bytes.Select(b => (char)b).ToArray()));
        Assert.Equal(sections[0], sjis.GetString(bytes));
    }

    [Fact]
    public void ExoItem_GroupAndAudioLinesOnlyWhenSet()
    {
        // Audio is set but no group value is given, so only audio= appears. One of the flags
        // yields clipping=1 in place of camera=0.
        var item = new ExoItem(1, 10, 0, 1, 0, [], true, false) { Audio = 1 };
        var text = item.GetExoItemString(5);
        Assert.DoesNotContain("group=", text);
        Assert.Contains("clipping=1", text);
        Assert.Contains("audio=1", text);
        Assert.DoesNotContain("camera=0", text);
        Assert.Contains("layer=1", text);
    }

    [Fact]
    public void SubFile_WritesSubViewerCaptionsWithBrLineBreaks()
    {
        var path = Path.Combine(Path.GetTempPath(), $"exo-{Guid.NewGuid():N}.sub");
        try
        {
            var file = new SubFile();
            // 1.5 s and 61.25 s are written as 00:00:01.50 and 00:01:01.25, and the CRLF inside
            // the caption becomes [br].
            file.Items.Add(new SubItem(TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(61.25), ">> 霊夢\r\nこんにちは"));
            file.Save(path);
            var text = File.ReadAllText(path);
            Assert.StartsWith("[INFORMATION]", text);
            Assert.Contains("00:00:01.50,00:01:01.25\r\n>> 霊夢[br]こんにちは\r\n\r\n", text);
        }
        finally
        {
            // Runs in finally so the temporary file goes even when an assertion fails.
            File.Delete(path);
        }
    }
}
