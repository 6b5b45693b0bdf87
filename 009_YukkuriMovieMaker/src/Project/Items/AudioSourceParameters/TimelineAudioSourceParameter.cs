/*
 * Represents an audio source taken from the timeline, with no settings of its own. It animates
 * nothing, and its shared data load and save are empty, so the store is never touched.
 */
using YukkuriMovieMaker.Commons;

namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    class TimelineAudioSourceParameter : SharedParameterBase, IAudioSourceParameter
    {
        public TimelineAudioSourceParameter()
        {
        }

        public TimelineAudioSourceParameter(SharedDataStore? store = null) : base(store)
        {
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return [];
        }

        protected override void LoadSharedData(SharedDataStore store)
        {
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
        }
    }
}
