using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    /// <summary>
    /// Where an audio-driven shape takes its sound from (a file, a scene or the timeline); switching
    /// types carries the shared data over.
    /// </summary>
    interface IAudioSourceParameter : ISharedParameter
    {
    }
}
