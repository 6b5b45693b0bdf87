/*
 * Tests stand-alone SDK helpers through their public entry points: easing curves, interpolation,
 * SRT subtitle files, text display units, content-id parsing, effect templates and their
 * categories, encoding detection, plugin list ordering, version comparison, and natural text
 * sorting. Tests that write files use a unique temporary path and delete it in finally.
 */
using System.Text;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Settings;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>The SDK's helpers: easing, subtitle files, text units, content ids, effect templates, encodings and sorting.</summary>
public class SdkTests
{
    /// <summary>
    /// Quad In at 0.5 gives 0.5² = 0.25, and Quad Out gives 1 - 0.5² = 0.75. Cubic InOut is
    /// symmetric, so its midpoint is 0.5, and Linear returns the rate unchanged. Every case must
    /// also map 0 to 0 and 1 to 1.
    /// </summary>
    [Theory]
    [InlineData(nameof(EasingType.Quad), nameof(EasingMode.In), 0.5, 0.25)]
    [InlineData(nameof(EasingType.Quad), nameof(EasingMode.Out), 0.5, 0.75)]
    [InlineData(nameof(EasingType.Cubic), nameof(EasingMode.InOut), 0.5, 0.5)]
    [InlineData(nameof(EasingType.Linear), nameof(EasingMode.In), 0.3, 0.3)]
    public void Easing_GivesTheCurveValue(string typeName, string modeName, double rate, double expected)
    {
        var (type, mode) = (Enum.Parse<EasingType>(typeName), Enum.Parse<EasingMode>(modeName));
        Assert.Equal(expected, Easing.GetValue(type, mode, rate), 6);
        Assert.Equal(0, Easing.GetValue(type, mode, 0), 6);
        Assert.Equal(1, Easing.GetValue(type, mode, 1), 6);
    }

    [Fact]
    public void NearestNeighbor_AtTheMidpointAveragesTheTwoSamples()
    {
        double[] buffer = [10, 20, 30, 40];
        // At 1.2 the nearest sample is buffer[1] = 20. At exactly 1.5 the result is the mean of 20
        // and 30.
        Assert.Equal(20, Interpolation.GetValue(new NearestNeighbor(), 1.2, buffer), 6);
        Assert.Equal(25, Interpolation.GetValue(new NearestNeighbor(), 1.5, buffer), 6);
    }

    [Fact]
    public void SubtitleFile_SavesAndLoadsSrt()
    {
        var path = Path.Combine(Path.GetTempPath(), $"sdk-{Guid.NewGuid():N}.srt");
        try
        {
            // The text holds non-ASCII characters and a line break, and a start time with a
            // fractional second, so all three must survive the save and load.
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
    public void TextDisplayUnits_CountsSurrogatePairsAsOne()
    {
        // The emoji is one surrogate pair, or two UTF-16 chars, so the string length is 4 but it
        // counts as 3 units.
        var text = "a😀b";
        Assert.Equal(3, TextDisplayUnits.Count(text));
        // The map has length + 1 entries. Both halves of the emoji map to display index 1, and the
        // end index maps to 3.
        Assert.Equal([0, 1, 1, 2, 3], TextDisplayUnits.BuildCleanToDisplayIndexMap(text));
    }

    [Fact]
    public void ContentId_FindsIdsAndRejectsPlainText()
    {
        // TryParses returns every id in order of appearance, while TryParse returns only the
        // first.
        Assert.True(ContentId.TryParses("素材: sm9 と nc12345", out var ids));
        Assert.Equal(["sm9", "nc12345"], ids);
        Assert.False(ContentId.TryParses("no ids here", out _));
        Assert.True(ContentId.TryParse("素材: sm9 と nc123", out var first));
        Assert.Equal("sm9", first!.Id);
        // "xsm9" has a letter before the id and "sm" has no digits, so neither matches, and the
        // out value is null.
        Assert.False(ContentId.TryParse("xsm9 sm", out var none));
        Assert.Null(none);
    }

    public class PlainEffect
    {
        public double Strength { get; set; }
    }

    [Fact]
    public void EffectTemplate_SavesAndLoadsWithCategories()
    {
        var path = Path.Combine(Path.GetTempPath(), $"sdk-{Guid.NewGuid():N}.json");
        try
        {
            var source = new PlainEffect { Strength = 3 };
            var template = new EffectTemplate<PlainEffect>("glow", [source]) { Categories = ["YMM4Key_EffectTemplateGroupName", "mine"] };
            // The template copies the effect when it is built, so the later change to 9 is not
            // saved and 3 is read back.
            source.Strength = 9; // the template holds clones
            Json.Json.Save(template, path);

            var loaded = Json.Json.Load<EffectTemplate<PlainEffect>>(path)!;
            Assert.Equal("glow", loaded.Name);
            Assert.Equal(3, Assert.Single(loaded.CreateEffects()).Strength);
            Assert.Equal(["YMM4Key_EffectTemplateGroupName", "mine"], loaded.Categories);
        }
        finally
        {
            File.Delete(path);
        }
    }

    [Fact]
    public void EffectTypeGrouping_SplitsAndDropsTheTemplateGroupAlone()
    {
        // Both the ideographic comma and the ASCII comma split the text. Parts are trimmed, and
        // empty and repeated entries are dropped.
        Assert.Equal(["a", "b"], EffectTypeGrouping.SplitCategories(" a、b ,a,, "));
        Assert.Equal(["a", "b"], EffectTypeGrouping.ParseTemplateCategoryText("a, b", typeof(YukkuriMovieMaker.Plugin.Effects.AudioEffectCategories)));
    }

    [Fact]
    public void EffectTemplateFactory_ListsTheTemplateUnderTheCategoriesItWasSavedWith()
    {
        var template = new EffectTemplate<YukkuriMovieMaker.Plugin.Effects.IAudioEffect>("mix", []) { Categories = ["mine"] };
        // The factory reports the categories stored in the template.
        Assert.Equal(["mine"], new AudioEffectTemplateFactory(template).Categories);
    }

    [Fact]
    public void EncodingChecker_TellsShiftJisFromUtf8()
    {
        // Code page 932 is available on .NET only after this provider is registered.
        Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        using var sjis = new MemoryStream(Encoding.GetEncoding(932).GetBytes("ゆっくり"));
        Assert.Equal(932, EncodingChecker.GetAvailableEncodings(sjis).First().CodePage);
        // Detection must rewind the stream, so callers can read it again from the start.
        Assert.Equal(0, sjis.Position);

        using var utf8 = new MemoryStream(Encoding.UTF8.GetBytes("ゆっくり"));
        Assert.Equal(65001, EncodingChecker.GetAvailableEncodings(utf8).First().CodePage);

        // These bytes are invalid in every encoding tried, so no encoding is returned.
        using var invalid = new MemoryStream([0x81, 0x20]);
        Assert.Empty(EncodingChecker.GetAvailableEncodings(invalid));
    }

    [Fact]
    public void PluginTypeGrouping_OrdersGroupsBySortKeyAndFavouritesFirst()
    {
        // Each tuple is (name, group, sort key, favourite). Groups are ordered by their lowest
        // key, so B (10) comes before A (20). GroupHeader puts the favourite d in front of
        // everything, giving "dbca". Float keeps d inside group A but ahead of a, giving "bcda".
        var items = new[] { ("c", "B", 30.0, false), ("a", "A", 20.0, false), ("b", "B", 10.0, false), ("d", "A", 40.0, true) };
        string Order(FavoriteDisplayMode mode) => string.Concat(PluginTypeGrouping.Order(items, x => x.Item4, x => x.Item2, x => x.Item3, mode).Select(x => x.Item1));
        Assert.Equal("dbca", Order(FavoriteDisplayMode.GroupHeader));
        Assert.Equal("bcda", Order(FavoriteDisplayMode.Float));
        Assert.Equal("B", PluginTypeGrouping.GetDisplayGroupName(false, "B", FavoriteDisplayMode.GroupHeader));
        Assert.Equal("A", PluginTypeGrouping.GetDisplayGroupName(true, "A", FavoriteDisplayMode.Float));
    }

    [Fact]
    public void PluginVersion_RanksTheReleaseAboveItsPreRelease()
    {
        Assert.True(YukkuriMovieMaker.Plugin.Update.PluginVersion.TryParse("1.2.0", out var release));
        Assert.True(YukkuriMovieMaker.Plugin.Update.PluginVersion.TryParse("1.2.0-beta.1", out var beta));
        // A release ranks above its own pre-release, and the comparison works in both directions.
        Assert.True(release.CompareTo(beta) > 0);
        Assert.True(beta.CompareTo(release) < 0);
    }

    [Fact]
    public void CompareText_ComparesNumbersByValueAndIgnoresCase()
    {
        // Digit runs compare by value, so 2 sorts before 10, and letter case is ignored.
        var sorted = new[] { "item10", "Item2", "item1" }.OrderBy(x => x, new CompareText()).ToArray();
        Assert.Equal(["item1", "Item2", "item10"], sorted);
    }
}
