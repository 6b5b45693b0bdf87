/*
 * Holds a character's image folder as an editable setting that raises change notifications. It
 * reports that folder to the host both as a file path and as a directory resource, so a moved
 * folder can be rewritten. Face selectors lock their browsing folder to this value.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.SimpleTachie
{
    class CharacterParameter : Animatable, ITachieCharacterParameter
    {
        [Display(Name = nameof(Texts.CharacterParameterDirectoryName), Description = nameof(Texts.CharacterParameterDirectoryDesc), Order = 1, ResourceType = typeof(Texts))]
        [Controls.DirectorySelector]
        public string Directory
        {
            get => directory;
            set => Set(ref directory, value);
        }
        private string directory;
        public IEnumerable<string> GetFiles()
        {
            yield return Directory;
        }

        public void ReplaceFile(string from, string to)
        {
            // Only an exact string match is replaced. A path that merely lies inside the folder is
            // left unchanged.
            if (Directory == from) Directory = to;
        }

        public IEnumerable<TimelineResource> GetResources()
        {
            // Yields nothing when the path does not parse as a directory resource.
            if (TimelineResource.TryParseFromPath(Directory, TimelineResourceType.Directory, out var resource))
            {
                yield return resource;
            }
        }

        protected override IEnumerable<IAnimatable> GetAnimatables() => Array.Empty<IAnimatable>();
    }
}
