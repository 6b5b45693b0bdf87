/*
 * Three render modes with explicit values; Auto is 0, the default.
 */
namespace YukkuriMovieMaker.Player.Video.Effects
{
    internal enum CircularDuplicatorRenderMode
    {
        Auto = 0,
        Legacy = 1,
        Custom = 2,
    }
}
