using YukkuriMovieMaker.Commons;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>Issue 6 (the SDK whole): classes written from their callers.</summary>
public class SdkTests
{
    [Theory]
    [InlineData(EasingType.Quad, EasingMode.In, 0.5, 0.25)]
    [InlineData(EasingType.Quad, EasingMode.Out, 0.5, 0.75)]
    [InlineData(EasingType.Cubic, EasingMode.InOut, 0.5, 0.5)]
    [InlineData(EasingType.Linear, EasingMode.In, 0.3, 0.3)]
    public void Easing_GivesTheCurveValue(EasingType type, EasingMode mode, double rate, double expected)
    {
        Assert.Equal(expected, Easing.GetValue(type, mode, rate), 6);
        Assert.Equal(0, Easing.GetValue(type, mode, 0), 6);
        Assert.Equal(1, Easing.GetValue(type, mode, 1), 6);
    }

    [Fact]
    public void SubtitleFile_SavesAndLoadsSrt()
    {
        var path = Path.Combine(Path.GetTempPath(), $"sdk-{Guid.NewGuid():N}.srt");
        try
        {
            new SubtitleFile([new SubtitleItem("こんにちは\nworld", TimeSpan.FromSeconds(1.5), TimeSpan.FromSeconds(3))]).Save(path);
            var item = Assert.Single(SubtitleFile.Load(path).Items);
            Assert.Equal("こんにちは\nworld", item.Text);
            Assert.Equal(TimeSpan.FromSeconds(1.5), item.Start);
            Assert.Equal(TimeSpan.FromSeconds(3), item.End);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void ExoItem_SplitsAtKeyFramesAndChains()
    {
        var items = ExoItem.CreateExoItems(1, 100, 2, 0, [30, 60, 500], false).ToList();
        Assert.Equal([(1, 30), (31, 60), (61, 100)], items.Select(x => (x.Start, x.End)));
        Assert.False(items[0].IsChained);
        Assert.True(items[2].IsChained);
        Assert.Contains("chain=1", items[1].GetExoItemString(1));
    }

    [Fact]
    public void TextDisplayUnits_CountsSurrogatePairsAsOne()
    {
        var text = "a😀b";
        Assert.Equal(3, TextDisplayUnits.Count(text));
        Assert.Equal([0, 1, 1, 2, 3], TextDisplayUnits.BuildCleanToDisplayIndexMap(text));
    }

    [Fact]
    public void ContentId_FindsIdsAndRejectsPlainText()
    {
        Assert.True(ContentId.TryParses("素材: sm9 と nc12345", out var ids));
        Assert.Equal(["sm9", "nc12345"], ids);
        Assert.False(ContentId.TryParses("no ids here", out _));
    }

    [Fact]
    public void H264Level_HighProfileAllowsAQuarterMore()
    {
        Assert.Equal(20000, H264Level.Level4.GetMaximumVideoBitRateKbpsWithProfile(H264Profile.Main));
        Assert.Equal(25000, H264Level.Level4.GetMaximumVideoBitRateKbpsWithProfile(H264Profile.High));
    }
}
