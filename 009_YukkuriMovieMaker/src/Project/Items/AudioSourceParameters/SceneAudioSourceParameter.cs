/*
 * Holds the Guid of a scene used as an audio source and has no animated values. The id is mirrored
 * into and out of a shared data store through a private snapshot class. A parameter created from
 * the same store can then pick up the chosen scene.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    class SceneAudioSourceParameter : SharedParameterBase, IAudioSourceParameter
    {
        private Guid sceneId;
        [Display(Name = nameof(Texts.Scene), ResourceType = typeof(Texts))]
        [SceneComboBox]
        public Guid SceneId
        {
            get => sceneId;
            set => Set(ref sceneId, value);
        }

        public SceneAudioSourceParameter()
        {
        }

        public SceneAudioSourceParameter(SharedDataStore? store = null) : base(store)
        {
        }

        protected override IEnumerable<IAnimatable> GetAnimatables()
        {
            return [];
        }

        protected override void SaveSharedData(SharedDataStore store)
        {
            store.Save(new SharedData(this));
        }

        protected override void LoadSharedData(SharedDataStore store)
        {
            // A missing snapshot leaves SceneId as it is.
            store.Load<SharedData>()?.ApplyTo(this);
        }

        private class SharedData
        {
            public Guid SceneId { get; set; }

            public SharedData(SceneAudioSourceParameter parameter)
            {
                SceneId = parameter.SceneId;
            }

            public void ApplyTo(SceneAudioSourceParameter parameter)
            {
                parameter.SceneId = SceneId;
            }
        }
    }

}
