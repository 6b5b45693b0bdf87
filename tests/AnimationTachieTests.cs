using System.Text;
using YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;
using Xunit;

namespace YukkuriMovieMaker.Tests;

/// <summary>Issue 18: 014's face presets, written by Preset.Write and read back from the character folder.</summary>
public class AnimationTachieTests
{
    [Fact]
    public void PresetsWrittenToTheCharacterFolderAreReadBack()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        try
        {
            var face = new ParameterBase { Eye = Path.Combine(dir, "目", "a.png"), Etc2 = Path.Combine(dir, "他", "x.png") };
            using (var writer = new StreamWriter(Path.Combine(dir, PresetComboBoxAttribute.PresetFileName), false, Encoding.UTF8))
            {
                new Preset("smile", face).Write(writer);
                new Preset("empty", null).Write(writer);
            }

            var presets = PresetComboBoxAttribute.ReadPresets(dir).ToList();

            Assert.Equal(["smile", "empty"], presets.Select(x => x.Name));
            Assert.True(presets[0].Parameter.IsEqualsFace(face));
            Assert.Null(presets[1].Parameter.Eye);
        }
        finally { Directory.Delete(dir, true); }
    }

    [Fact]
    public void NoPresetFileGivesNoPresets()
    {
        var dir = Directory.CreateTempSubdirectory().FullName;
        try { Assert.Empty(PresetComboBoxAttribute.ReadPresets(dir)); }
        finally { Directory.Delete(dir, true); }
    }
}
