/*
 * Carries an exception raised during timeline playback, together with whether the video thread or
 * the audio thread raised it.
 */
namespace YukkuriMovieMaker.Player
{
    class TimelinePlayerExceptionThrownEventArgs(
        TimelinePlayerExceptionThrownEventArgs.SourceThread source,
        Exception exception)
    {
        public enum SourceThread
        {
            Video,
            Audio,
        }

        public SourceThread Source { get; private set; } = source;

        public Exception Exception { get; private set; } = exception;
    }
}
