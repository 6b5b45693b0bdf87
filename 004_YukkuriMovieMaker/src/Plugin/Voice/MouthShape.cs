namespace YukkuriMovieMaker.Plugin.Voice;

/// <summary>
/// 口の形（母音）
/// </summary>
public enum MouthShape
{
    A,
    I,
    U,
    E,
    O,
}
