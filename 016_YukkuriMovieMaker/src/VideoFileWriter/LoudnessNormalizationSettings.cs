/*
 * Bindable loudness normalization options: a target level defaulting to -15 and a LoudnessFixMode
 * defaulting to DownMaximumVolume; nothing here changes Version.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.VideoFileWriter;

public class LoudnessNormalizationSettings : Bindable
{
    private LoudnessFixMode mode = LoudnessFixMode.DownMaximumVolume;
    private float target = -15;

    public int Version { get; set; } = 0;
    public float Target { get => target; set => Set(ref target, value); }
    public LoudnessFixMode Mode { get => mode; set => Set(ref mode, value); }
}
