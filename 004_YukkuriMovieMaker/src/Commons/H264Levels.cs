/*
 * Keeps the Table A-1 limits of every H.264 level as shared records in ascending order and picks
 * the lowest level that a picture size and frame rate fit in; a limit record converts to the
 * H264Level value with the same number.
 */
namespace YukkuriMovieMaker.Commons;

/// <summary>
/// The limits of each H.264 level (ITU-T H.264 Table A-1): ID is the level_idc, the sizes are in macroblocks.
/// </summary>
public sealed record H264LevelLimit(int ID, int MaxMacroblocksPerSecond, int MaxFrameSizeInMacroblocks)
{
    /// <summary>
    /// This works because each ID equals the matching enum value, so Level3_1 (31) becomes
    /// H264Level.Level3_1.
    /// </summary>
    public static implicit operator H264Level(H264LevelLimit limit) => (H264Level)limit.ID;
}

public static class H264Levels
{
    public static H264LevelLimit Level1 { get; } = new(10, 1485, 99);
    public static H264LevelLimit Level1_1 { get; } = new(11, 3000, 396);
    public static H264LevelLimit Level1_2 { get; } = new(12, 6000, 396);
    public static H264LevelLimit Level1_3 { get; } = new(13, 11880, 396);
    public static H264LevelLimit Level2 { get; } = new(20, 11880, 396);
    public static H264LevelLimit Level2_1 { get; } = new(21, 19800, 792);
    public static H264LevelLimit Level2_2 { get; } = new(22, 20250, 1620);
    public static H264LevelLimit Level3 { get; } = new(30, 40500, 1620);
    public static H264LevelLimit Level3_1 { get; } = new(31, 108000, 3600);
    public static H264LevelLimit Level3_2 { get; } = new(32, 216000, 5120);
    public static H264LevelLimit Level4 { get; } = new(40, 245760, 8192);
    public static H264LevelLimit Level4_1 { get; } = new(41, 245760, 8192);
    public static H264LevelLimit Level4_2 { get; } = new(42, 522240, 8704);
    public static H264LevelLimit Level5 { get; } = new(50, 589824, 22080);
    public static H264LevelLimit Level5_1 { get; } = new(51, 983040, 36864);
    public static H264LevelLimit Level5_2 { get; } = new(52, 2073600, 36864);

    /// <summary>
    /// The list must stay in ascending order, because GetMinimumLevel returns the first entry that
    /// fits.
    /// </summary>
    public static IReadOnlyList<H264LevelLimit> Levels { get; } =
    [
        Level1, Level1_1, Level1_2, Level1_3, Level2, Level2_1, Level2_2, Level3, Level3_1, Level3_2,
        Level4, Level4_1, Level4_2, Level5, Level5_1, Level5_2,
    ];

    /// <summary>
    /// The lowest level whose frame size and macroblock rate hold the given picture; Level5_2 when none does.
    /// </summary>
    public static H264LevelLimit GetMinimumLevel(int width, int height, int fps)
    {
        // Width and height are rounded up to whole 16-pixel macroblocks, and the long keeps the
        // product and the rate from overflowing int. For 1920x1080 this gives 120 * 68 = 8160
        // macroblocks.
        var frameSize = (long)((width + 15) / 16) * ((height + 15) / 16);
        var rate = frameSize * fps;
        // At 30 fps that is 244800 macroblocks a second: Level3_2 is too small (5120), and Level4
        // holds both (8192, 245760). An fps of zero leaves only the frame size to check.
        return Levels.FirstOrDefault(x => frameSize <= x.MaxFrameSizeInMacroblocks && rate <= x.MaxMacroblocksPerSecond) ?? Level5_2;
    }
}
