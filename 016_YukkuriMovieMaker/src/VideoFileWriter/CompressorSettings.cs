/*
 * Holds the bindable compressor parameters, each setter raising change notification through Set.
 */
using System.ComponentModel;
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.VideoFileWriter;

public class CompressorSettings : Bindable
{
    private float threshold = -18;
    private CompressorRatioMode ratioMode = CompressorRatioMode.Auto;
    private float peakLimit = -0.2f;
    private float ratio = 4;
    private float attack = 0.006f;
    private float release = 0.06f;
    private bool isLookAheadEnabled = true;

    /// <summary>
    /// Stays 0 until Initialize runs, which always stamps 1.
    /// </summary>
    public int Version { get; set; } = 0;

    public float Threshold { get => threshold; set => Set(ref threshold, value); }
    public CompressorRatioMode RatioMode { get => ratioMode; set => Set(ref ratioMode, value); }
    public float PeakLimit { get => peakLimit; set => Set(ref peakLimit, value); }
    public float Ratio { get => ratio; set => Set(ref ratio, value); }
    public float Attack { get => attack; set => Set(ref attack, value); }
    public float Release { get => release; set => Set(ref release, value); }
    public bool IsLookAheadEnabled { get => isLookAheadEnabled; set => Set(ref isLookAheadEnabled, value); }

    public void Initialize()
    {
        // Version-0 data holding exactly -5, -1, 0 and 0 for these four values is reset to the
        // field defaults above.
        if(Version == 0)
        {
            // Exact float comparison: if any one of the four differs, all values are kept as
            // loaded.
            if (Threshold == -5 && PeakLimit == -1 && Attack == 0 && Release == 0)
            {
                Threshold = -18;
                PeakLimit = -0.2f;
                Attack = 0.006f;
                Release = 0.06f;
            }
        }
        Version = 1;
    }
}
