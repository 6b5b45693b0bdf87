/*
 * Plays an item's audio backwards at a fixed rate. Input passes through VirtualContentWindowEffect
 * sized to the item's duration, then ReverseStreamEffect, then, for rates other than 1, a SOLA
 * time stretch or PlaybackRateEffect chosen by mode. Input is forwarded to the first stage, and
 * read and seek go straight to the last.
 */
using YukkuriMovieMaker.Project.Items;

namespace YukkuriMovieMaker.Player.Audio.Effects;

internal class FixedReversePlaybackRateAudioEffect : EffectBase
{
    private readonly VirtualContentWindowEffect contentWindowEffect;
    private readonly ReverseStreamEffect reverseEffect;
    private readonly IAudioEffectProcessor output;

    public override int Hz => output.Hz;

    public override long Duration => output.Duration;

    public override IAudioStream Input
    {
        get => contentWindowEffect.Input;
        set => contentWindowEffect.Input = value;
    }

    public FixedReversePlaybackRateAudioEffect(
        TimeSpan itemDuration,
        double playbackRate,
        PlaybackRateAudioProcessingMode mode)
    {
        // Zero or negative rates are rejected before any stage is built.
        ArgumentOutOfRangeException.ThrowIfNegativeOrZero(playbackRate);

        contentWindowEffect = new VirtualContentWindowEffect(itemDuration);
        reverseEffect = new ReverseStreamEffect { Input = contentWindowEffect };

        output = playbackRate switch
        {
            1 => reverseEffect,
            _ => mode switch
            {
                PlaybackRateAudioProcessingMode.Sola
                    => new PlaybackRateSolaTimeStretchEffect(playbackRate) { Input = reverseEffect },
                _ => new PlaybackRateEffect(playbackRate) { Input = reverseEffect },
            },
        };

        // Each stage is collected once; at rate 1 the output is reverseEffect itself, so it is not
        // collected twice.
        disposer.Collect(contentWindowEffect);
        disposer.Collect(reverseEffect);
        if (output != reverseEffect)
        {
            disposer.Collect(output);
        }
    }

    protected override int read(float[] destBuffer, int offset, int count)
    {
        return output.Read(destBuffer, offset, count);
    }

    protected override void seek(long position)
    {
        output.Seek(position);
    }
}
