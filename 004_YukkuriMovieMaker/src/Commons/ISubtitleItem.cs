/*
 * One subtitle cue: its text with its start and end times.
 */
namespace YukkuriMovieMaker.Commons;

public interface ISubtitleItem
{
    string Text { get; }
    TimeSpan Start { get; }
    TimeSpan End { get; }
}
