/*
 * Time-stretches by the playback rate through SolaTimeStretchEffect, reporting unbounded duration
 * unchanged when the input is unbounded.
 */
namespace YukkuriMovieMaker.Player.Audio.Effects;

internal class PlaybackRateSolaTimeStretchEffect : SolaTimeStretchEffect
{
    public PlaybackRateSolaTimeStretchEffect(double tempo) : base(tempo, 1)
    {
    }

    public override long Duration
    {
        get
        {
            if (Input.Duration is long.MaxValue) return long.MaxValue;
            return base.Duration;
        }
    }
}
