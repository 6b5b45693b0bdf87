/*
 * Three wait outcomes; Available is 0, the default.
 */
namespace YukkuriMovieMaker.Player.Audio
{
    internal enum LipSyncEnvelopeWaitResult
    {
        Available,
        TimedOut,
        Unavailable,
    }
}
