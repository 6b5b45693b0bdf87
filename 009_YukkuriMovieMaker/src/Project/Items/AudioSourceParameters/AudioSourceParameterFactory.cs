/*
 * Builds a new audio source parameter of the requested type and hands it the shared data store
 * taken from the current parameter. Values held in that store can then carry over when the source
 * type changes. Types not listed throw NotImplementedException.
 */
namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    class AudioSourceParameterFactory
    {
        public static IAudioSourceParameter Create(AudioSourceType type, IAudioSourceParameter currentParameter)
        {
            var store = currentParameter.GetSharedData();
            return type switch
            {
                AudioSourceType.File => new FileAudioSourceParameter(store),
                AudioSourceType.Scene => new SceneAudioSourceParameter(store),
                AudioSourceType.Timeline => new TimelineAudioSourceParameter(store),
                _ => throw new NotImplementedException(),
            };
        }
    }
}
