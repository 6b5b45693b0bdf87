/*
 * Holds an audio file path as an audio source setting and reports it through the file and resource
 * interfaces. On save, the path is copied into a shared data store through a private snapshot
 * class; on load, it is copied back. This lets the value carry across parameter instances built on
 * the same store. The parameter has no animated values.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    class FileAudioSourceParameter : SharedParameterBase, IFileItem, IResourceItem, IAudioSourceParameter
    {
        private string filePath = "";
        [Display(Name = nameof(Texts.File), ResourceType = typeof(Texts))]
        [FileSelector(FileGroupType.音声データファイル)]
        public string FilePath
        {
            get => filePath;
            set => Set(ref filePath, value);
        }

        public FileAudioSourceParameter()
        {
        }

        public FileAudioSourceParameter(SharedDataStore? store = null) : base(store)
        {
        }

        public IEnumerable<string> GetFiles()
        {
            // Null or empty paths are skipped, so an unset file reports no entry.
            if (!string.IsNullOrEmpty(FilePath))
            {
                yield return FilePath;
            }
        }

        public void ReplaceFile(string from, string to)
        {
            // Replacement happens only on an exact, case-sensitive match, and it goes through the
            // setter.
            if (FilePath == from)
            {
                FilePath = to;
            }
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // Yields nothing when the path does not parse as an audio resource.
            if (TimelineResource.TryParseFromPath(FilePath, TimelineResourceType.Audio, out var resource))
            {
                yield return resource;
            }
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
            // If the store holds no snapshot, the null result from Load leaves the current path
            // unchanged.
            store.Load<SharedData>()?.ApplyTo(this);
        }

        private class SharedData
        {
            public string FilePath { get; set; }

            public SharedData()
            {
            }

            public SharedData(FileAudioSourceParameter parameter)
            {
                FilePath = parameter.FilePath;
            }

            public void ApplyTo(FileAudioSourceParameter parameter)
            {
                parameter.FilePath = FilePath;
            }
        }
    }
}
