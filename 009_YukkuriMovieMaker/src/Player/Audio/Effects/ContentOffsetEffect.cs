/*
 * Skips the first `offsetTime` of the input: seeks are shifted forward by that amount, the
 * reported duration shrinks by it (never below zero), and samples pass through unchanged.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;
class ContentOffsetEffect(TimeSpan offsetTime) : SimpleEffectBase
{
    public override long Duration => Math.Max(Input.Duration - TimeToPosition(offsetTime), 0);

    protected override void Process(float[] destBuffer, int offset, int count)
    {
    }

    protected override void seek(long position)
    {
        base.seek(TimeToPosition(offsetTime) + position);
    }
}
