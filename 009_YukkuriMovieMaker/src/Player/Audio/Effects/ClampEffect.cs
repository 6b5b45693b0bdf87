/*
 * Limits every sample read from the input to the range −1..1. Samples beyond the returned read
 * count are left untouched.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

class ClampEffect : AudioEffectProcessorBase
{
    public override int Hz => Input.Hz;

    public override long Duration => Input.Duration;

    protected override int read(float[] destBuffer, int offset, int count)
    {
        var readCount = Input.Read(destBuffer, offset, count);

        for (int i = 0; i < readCount; i++)
        {
            // For example, 1.4 becomes 1 and −2.0 becomes −1.
            destBuffer[offset + i] = Math.Clamp(destBuffer[offset + i], -1, 1);
        }

        return readCount;
    }

    protected override void seek(long position)
    {
        Input.Seek(position);
    }
}
