/*
 * Covers how the PSD character picks blink and mouth layers, and how the animation-tachie parts
 * folders behave on disk. That covers listing parts and their numbered frames, renaming them,
 * reading their .ini settings, driving them through the manager view model, and saving presets.
 * Disk tests work in a unique temporary folder deleted in finally. PSD tests call static
 * PsdTachieSource methods on plain lists of layer names.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;
using YukkuriMovieMaker.Plugin.Tachie.Psd;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>The PSD character's blink timing and vowel mouths, and the animation-tachie parts folders.</summary>
public class TachiePluginTests
{
    [Fact]
    public void PsdTachieSource_BlinksThroughTheLayersAfterTheFirstOncePerInterval()
    {
        // The offset of 1 s starts the first blink, and the interval of 2 s separates blinks.
        // Layer 0 is the eye shown between blinks.
        var eye = new PsdEyeAnimation(["open", "half", "closed"], offset: 1, interval: 2);
        // Before the offset and after the 0.3 s blink the eye stays open.
        Assert.Equal(0, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(0.5), eye));
        // At 1.5 s the 0.3 s blink that began at 1.0 s is over, so layer 0 shows again.
        Assert.Equal(0, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(1.5), eye));
        // During a blink the index moves through the later layers: 1 at its start, 2 by 1.2 s. The
        // next blink starts at 1.0 + 0.3 + 2 = 3.3 s.
        Assert.Equal(1, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(1.0), eye));
        Assert.Equal(2, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(1.2), eye));
        // The next blink comes one interval (plus the blink) later.
        Assert.Equal(1, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(3.3), eye));
        // A single layer cannot blink.
        Assert.Equal(0, PsdTachieSource.GetBlinkIndex(TimeSpan.FromSeconds(1.0), new PsdEyeAnimation(["open"], 1, 2)));
    }

    [Fact]
    public void PsdTachieSource_PicksTheVowelMouthByPriorityAndFallsBackToVolume()
    {
        var settings = new PsdFileSettings
        {
            MouthAnimations = [new PsdMouthAnimation(["closed", "half", "open"])],
            VowelMouthAnimations = [new PsdVowelMouthAnimation("mouth", "a", "i", "u", "e", "o", "n")],
        };
        // Each call starts from a fresh list because SetMouthLayers rewrites the names in place.
        // The layers closed and mouth are the ones the volume set and the vowel set replace.
        List<string> Mouths(Plugin.Tachie.Psd.MouthAnimationMode mode, bool hasVowels, Plugin.Voice.MouthShape? vowel, PsdFileSettings? s = null)
        {
            var layers = new List<string> { "body", "closed", "mouth" };
            PsdTachieSource.SetMouthLayers(layers, s ?? settings, mode, 1, hasVowels, vowel);
            return layers;
        }
        // Vowel priority shows the vowel spoken (the silence layer between vowels) and leaves the
        // volume mouth shut.
        Assert.Equal(["body", "closed", "o"], Mouths(Plugin.Tachie.Psd.MouthAnimationMode.VowelLipSyncPriority, true, Plugin.Voice.MouthShape.O));
        // With no vowel given, the vowel set's last name, n, is shown.
        Assert.Equal(["body", "closed", "n"], Mouths(Plugin.Tachie.Psd.MouthAnimationMode.VowelLipSyncPriority, true, null));
        // A voice without vowels, or volume priority with volume mouths, opens by the volume.
        Assert.Equal(["body", "open", "mouth"], Mouths(Plugin.Tachie.Psd.MouthAnimationMode.VowelLipSyncPriority, false, null));
        // Under volume priority with volume mouths, the volume layer becomes open, and the vowel
        // layer keeps its name.
        Assert.Equal(["body", "open", "mouth"], Mouths(Plugin.Tachie.Psd.MouthAnimationMode.VolumeLipSyncPriority, true, Plugin.Voice.MouthShape.A));
        // Volume priority takes the vowels when the file has no volume mouths.
        Assert.Equal(["body", "closed", "i"], Mouths(Plugin.Tachie.Psd.MouthAnimationMode.VolumeLipSyncPriority, true, Plugin.Voice.MouthShape.I, new PsdFileSettings { VowelMouthAnimations = settings.VowelMouthAnimations }));
    }

    [Fact]
    public void AnimationTachieParts_ListsFramesInOrderAndRenamesAllFilesOfAPart()
    {
        // The parts folder 目 sits inside a uniquely named parent, which is what the finally block
        // deletes.
        var dir = Path.Combine(Path.GetTempPath(), "ymm-parts-" + Guid.NewGuid().ToString("N"), "目");
        Directory.CreateDirectory(dir);
        try
        {
            foreach (var name in new[] { "a.png", "a.10.png", "a.2.png", "a.ini", "b.png", "a.x.png" })
                File.WriteAllText(Path.Combine(dir, name), name);

            // a.ini, the numbered frames and a.x.png are not listed as parts, and a.x.png is not
            // listed as a frame of a either.
            var parts = new AnimationTachiePartsDirectory(dir);
            Assert.Equal("目", parts.DirectoryName);
            Assert.Equal(["a.png", "b.png"], parts.Children.Select(x => Path.GetFileName(x.Path)));
            var a = parts.Children[0];
            // Frames sort by number, so a.2 comes before a.10 rather than in text order.
            Assert.Equal(["a.2.png", "a.10.png"], a.Children.Select(x => x.Name));

            // Renaming is refused for a name another part already uses and for a name containing a
            // dot.
            Assert.False(a.CanRename("b"));
            Assert.False(a.CanRename("c.d"));
            Assert.True(a.CanRename("c"));
            // Rename moves the picture, its numbered frames and its .ini together and keeps each
            // file's content. The child list follows the new names.
            a.Rename("c");
            Assert.Equal(Path.Combine(dir, "c.png"), a.Path);
            Assert.Equal("a.10.png", File.ReadAllText(Path.Combine(dir, "c.10.png")));
            Assert.True(File.Exists(Path.Combine(dir, "c.ini")));
            Assert.False(File.Exists(Path.Combine(dir, "a.png")));
            Assert.Equal(["c.2.png", "c.10.png"], a.Children.Select(x => x.Name));
        }
        finally
        {
            Directory.Delete(Path.GetDirectoryName(dir)!, true);
        }
    }

    [Fact]
    public void AnimationTachieLayerConfig_KeyAbsentFromTheNextPartsIniIsDefault()
    {
        var dir = Directory.CreateTempSubdirectory("ymm-layerconfig-").FullName;
        try
        {
            File.WriteAllText(Path.Combine(dir, "a.ini"), "blend=3\nopacity=50\nplaceon=hair\n");
            File.WriteAllText(Path.Combine(dir, "b.ini"), "blend=1\n");
            var config = new LayerConfig();
            config.SetPartsPath(Path.Combine(dir, "a.png"));
            Assert.Equal((3, 50d, "hair"), (config.blend, config.opacity, config.placeon));
            // b.ini sets only blend, so opacity returns to 100 and placeon to null rather than
            // keeping the values a.ini gave.
            config.SetPartsPath(Path.Combine(dir, "b.png"));
            Assert.Equal((1, 100d, (string?)null), (config.blend, config.opacity, config.placeon));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }

    [Fact]
    public void AnimationTachieManager_ListsTheFoldersParts_TakesDroppedPartsAndAddsOrRemovesFrames()
    {
        var root = Directory.CreateTempSubdirectory("ymm-manager-").FullName;
        try
        {
            var eye = Directory.CreateDirectory(Path.Combine(root, "目")).FullName;
            File.WriteAllText(Path.Combine(eye, "a.png"), "a");
            File.WriteAllText(Path.Combine(eye, "a.0.png"), "a0");
            File.WriteAllText(Path.Combine(root, "preset.ini"), "");
            File.WriteAllText(Path.Combine(root, "b.png"), "b");
            File.WriteAllText(Path.Combine(root, "a.png"), "other a");

            var manager = new AnimationTachieManagerViewModel();
            manager.Open(root);
            // Only subfolders of the character folder become parts folders, so preset.ini and the
            // loose pictures at the root are not listed.
            Assert.Equal(["目"], manager.PartsDirectories.Select(x => x.DirectoryName));
            manager.SelectedPartsDirectory = manager.PartsDirectories[0];
            manager.SelectedPartsGroup = manager.SelectedPartsDirectory.Children[0];
            var group = manager.PartsGroupViewModel!;
            Assert.Equal("a", group.PartsName);

            // A new frame is the part file's copy under the next number; removing takes the last.
            group.IncreaseAnimationCommand.Execute(null);
            Assert.Equal(["a.0.png", "a.1.png"], group.AnimationPartsFiles.Select(x => x.Name));
            Assert.Equal("a", File.ReadAllText(Path.Combine(eye, "a.1.png")));
            group.DecreaseAnimationCommand.Execute(null);
            group.DecreaseAnimationCommand.Execute(null);
            // Only two frames existed, so the third decrease removes nothing, and a.png itself
            // survives.
            group.DecreaseAnimationCommand.Execute(null);
            Assert.Empty(group.AnimationPartsFiles);
            Assert.Equal(["a.png"], Directory.GetFiles(eye).Select(Path.GetFileName));

            // Dropped pictures join the chosen folder (a part of the same name stays), which stays chosen.
            manager.Drop([Path.Combine(root, "b.png"), Path.Combine(root, "a.png"), Path.Combine(root, "preset.ini")]);
            // preset.ini is not taken as a part, and 目's a.png keeps its own content rather than
            // the root's other a.
            Assert.Equal(["a", "b"], manager.SelectedPartsDirectory!.Children.Select(x => x.Name));
            Assert.Equal("a", manager.SelectedPartsGroup!.Name);
            Assert.Equal("a", File.ReadAllText(Path.Combine(eye, "a.png")));

            // A dropped folder is opened as the character folder.
            manager.Drop([eye]);
            Assert.Equal(eye, manager.Directory);
            // 目 has no subfolders, so the newly opened folder lists no parts folders.
            Assert.Empty(manager.PartsDirectories);
        }
        finally
        {
            Directory.Delete(root, true);
        }
    }

    // Presets holding parts are not written here: setting a part path validates the property's
    // attributes, whose editor types need WPF at run time.
    [Fact]
    public void AnimationTachiePresets_AreWrittenReadBackAndUnregistered()
    {
        var dir = Directory.CreateTempSubdirectory("ymm-preset-").FullName;
        try
        {
            // A folder without a preset file reads as an empty list.
            Assert.Empty(PresetFile.Read(dir));
            PresetFile.Write(dir, [new Preset("smile", null), new Preset("empty", null)]);
            // Presets read back in the order they were written.
            Assert.Equal(["smile", "empty"], PresetFile.Read(dir).Select(x => x.Name));

            // Unregistering rewrites the file from its own lazy reading.
            PresetFile.Write(dir, PresetFile.Read(dir).Where(x => x.Name != "smile"));
            Assert.Equal(["empty"], PresetFile.Read(dir).Select(x => x.Name));
        }
        finally
        {
            Directory.Delete(dir, true);
        }
    }
}
