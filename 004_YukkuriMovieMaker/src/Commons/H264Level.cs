namespace YukkuriMovieMaker.Commons;

/// <summary>
/// H.264 levels (ITU-T H.264 Annex A); the value is the level_idc. Auto leaves the choice to the encoder.
/// </summary>
public enum H264Level
{
    Auto = 0,
    Level1 = 10,
    Level1_1 = 11,
    Level1_2 = 12,
    Level1_3 = 13,
    Level2 = 20,
    Level2_1 = 21,
    Level2_2 = 22,
    Level3 = 30,
    Level3_1 = 31,
    Level3_2 = 32,
    Level4 = 40,
    Level4_1 = 41,
    Level4_2 = 42,
    Level5 = 50,
    Level5_1 = 51,
    Level5_2 = 52,
}

public static class H264LevelEx
{
    /// <summary>
    /// MaxBR of Table A-1 in kbit/s (Baseline/Main/Extended), times 1.25 for High (cpbBrVclFactor 1250 / 1000).
    /// Auto gives the largest level's limit.
    /// </summary>
    public static int GetMaximumVideoBitRateKbpsWithProfile(this H264Level level, H264Profile profile)
    {
        int maxBr = level switch
        {
            H264Level.Level1 => 64,
            H264Level.Level1_1 => 192,
            H264Level.Level1_2 => 384,
            H264Level.Level1_3 => 768,
            H264Level.Level2 => 2000,
            H264Level.Level2_1 => 4000,
            H264Level.Level2_2 => 4000,
            H264Level.Level3 => 10000,
            H264Level.Level3_1 => 14000,
            H264Level.Level3_2 => 20000,
            H264Level.Level4 => 20000,
            H264Level.Level4_1 => 50000,
            H264Level.Level4_2 => 50000,
            H264Level.Level5 => 135000,
            H264Level.Level5_1 => 240000,
            _ => 240000,
        };
        return profile == H264Profile.High ? maxBr * 5 / 4 : maxBr;
    }
}
