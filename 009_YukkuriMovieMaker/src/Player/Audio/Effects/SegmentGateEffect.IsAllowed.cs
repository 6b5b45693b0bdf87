namespace YukkuriMovieMaker.Player.Audio.Effects;

internal partial class SegmentGateEffect
{
    /// <summary>Whether the position lies in one of the allowed ranges.</summary>
    private bool IsAllowed(long position) => FindRange(position) is not null;
}
