/*
 * Holds what a transcription run gives a plugin: a progress reporter, plus the timeline, scenes,
 * audio format and start time that CreateAudioStream needs.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Transcription;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Transcription
{
    internal class TranscriptionProcessArgs : ITranscriptionProcessArgs
    {
        public ProgressMessage ProgressMessage { get; }

        private TimeSpan startFrom;
        private readonly Timeline timeline;
        private readonly Scenes scenes;
        private readonly TranscriptionSupportedAudioFormat format;

        public TranscriptionProcessArgs(ProgressMessage progressMessage, Timeline timeline, Scenes scenes, TranscriptionSupportedAudioFormat format, TimeSpan startFrom)
        {
            this.startFrom = startFrom;
            this.ProgressMessage = progressMessage;
            this.timeline = timeline;
            this.scenes = scenes;
            this.format = format;
        }

        /// <summary>
        /// Each call builds a separate stream chain that begins at the stored start time and has
        /// its own disposer.
        /// </summary>
        public IAudioStream CreateAudioStream() => new TranscriptionAudioSource(this.timeline, this.scenes, this.format, this.startFrom);
    }
}
