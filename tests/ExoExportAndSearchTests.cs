/*
 * Checks the exo text two effects write, how AviUtlDirectories accepts an executable path or a
 * folder, and SearchContext matching and replacing. The export tests build an ExoOutputDescription
 * in a fresh temporary folder through CreateDescription and delete that folder in finally.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Project.Effects;
using YukkuriMovieMaker.ViewModels;
using Xunit;

namespace YukkuriMovieMaker.Tests;

public class ExoExportAndSearchTests
{
    /// <summary>
    /// TryCreate succeeds here only because an empty exedit.auf is written into the folder first;
    /// the AviUtlDirectories test shows that it refuses a folder without one.
    /// </summary>
    static ExoOutputDescription CreateDescription(string dir)
    {
        File.WriteAllText(Path.Combine(dir, "exedit.auf"), "");
        Assert.True(AviUtlDirectories.TryCreate(Path.Combine(dir, "aviutl.exe"), out var aviUtl));
        return new ExoOutputDescription(new VideoInfo { FPS = 30 }, dir, aviUtl);
    }

    // Exo export: an effect's filter section in the second key-frame section of an item, as
    // ExoTimeline asks each effect for it; a fixed value keeps its own value there.
    [Fact]
    public void ExoEffect_FixedValueIsWrittenInEveryKeyFrameSection()
    {
        var dir = Directory.CreateTempSubdirectory("exo-").FullName;
        try
        {
            var blur = new GaussianBlurEffect { IsEnabled = false, IsHardBorderMode = true };
            blur.Blur.Values[0].Value = 12;

            var text = Assert.Single(blur.CreateExoVideoFilters(1, CreateDescription(dir)));

            // The expected text ties each setting to its key. IsEnabled false gives _disable=1,
            // IsHardBorderMode gives サイズ固定=1, and the value 12 is written as 範囲=24, twice what was
            // set. Every line ends in CRLF.
            Assert.Equal("_name=ぼかし\r\n_disable=1\r\n範囲=24\r\n縦横比=0.0\r\n光の強さ=0\r\nサイズ固定=1\r\n", text);
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // The flash filter (閃光) reads its strength under 強さ; 範囲 is the radial blur's key.
    [Fact]
    public void ExoEffect_RadialLightWritesStrengthUnderFlashKey()
    {
        var dir = Directory.CreateTempSubdirectory("exo-").FullName;
        try
        {
            var light = new RadialLightEffect();
            light.Value.Values[0].Value = 40;

            // Line endings are normalised before splitting, so the checks hold whether the section
            // uses CRLF or LF.
            var lines = Assert.Single(light.CreateExoVideoFilters(0, CreateDescription(dir))).ReplaceLineEndings("\n").Split('\n');

            Assert.Equal("_name=閃光", lines[0]);
            Assert.Contains("強さ=40.0", lines);
            Assert.DoesNotContain(lines, x => x.StartsWith("範囲="));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void AviUtlDirectories_TakesFolderOfExeOrFolderItself_FindsExedit_AndRefusesMissing()
    {
        var dir = Directory.CreateTempSubdirectory("aviutl-").FullName;
        try
        {
            // With no exedit.auf in the folder or in its plugins folder, the path is refused.
            Assert.False(AviUtlDirectories.TryCreate(Path.Combine(dir, "aviutl.exe"), out _));
            var plugins = Directory.CreateDirectory(Path.Combine(dir, "plugins")).FullName;
            File.WriteAllText(Path.Combine(plugins, "exedit.auf"), "");
            // An exedit.auf under plugins is enough. Root is the executable's folder, while Script
            // and Transition resolve under plugins.
            Assert.True(AviUtlDirectories.TryCreate(Path.Combine(dir, "aviutl.exe"), out var fromExe));
            Assert.Equal(dir, fromExe.Root);
            Assert.Equal(Path.Combine(plugins, "script"), fromExe.Script);
            Assert.Equal(Path.Combine(plugins, "transition"), fromExe.Transition);
            File.WriteAllText(Path.Combine(dir, "exedit.auf"), "");
            // Once exedit.auf also sits in the root, the folder path itself is accepted and Script
            // resolves under the root, although the plugins copy still exists.
            Assert.True(AviUtlDirectories.TryCreate(dir, out var fromDir));
            Assert.Equal(dir, fromDir.Root);
            Assert.Equal(Path.Combine(dir, "script"), fromDir.Script);

            // Null, empty and nonexistent paths return false rather than throwing.
            Assert.False(AviUtlDirectories.TryCreate(null, out _));
            Assert.False(AviUtlDirectories.TryCreate("", out _));
            Assert.False(AviUtlDirectories.TryCreate(Path.Combine(dir, "missing", "aviutl.exe"), out _));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    // Search tool: the matching and replacing rules every search result of the pane shares.
    [Fact]
    public void SearchContext_CaseRegexGroupsAndBadPatterns()
    {
        // With both flags false, a plain match tells case apart.
        Assert.False(new SearchContext("bgm", false, false).Match("BGM"));
        Assert.True(new SearchContext("", false, false).Match(null));
        // An empty plain search lists every item; replacing in it leaves the text as it was.
        Assert.Equal("abc", new SearchContext("", false, false).Replace("abc", "x"));
        Assert.False(new SearchContext("a", false, true).Match(""));

        var regex = new SearchContext(@"(\d+)秒", true, false);
        Assert.True(regex.Match("待つ 3秒"));
        // In regex mode, $1 refers to the captured digits, so 3秒 becomes 3s.
        Assert.Equal("待つ 3s", regex.Replace("待つ 3秒", "$1s"));
        // In plain search "$1" is copied literally.
        Assert.Equal("$1s", new SearchContext("3秒", false, false).Replace("3秒", "$1s"));

        // An invalid pattern matches nothing, not even its own text, and Replace returns the input
        // unchanged.
        var bad = new SearchContext("(", true, false);
        Assert.False(bad.Match("("));
        Assert.Equal("(", bad.Replace("(", "x"));
    }
}
