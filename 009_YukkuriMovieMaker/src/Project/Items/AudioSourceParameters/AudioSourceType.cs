/*
 * Internal choice of audio source: file, scene or timeline. Each Name is a literal Texts resource
 * key rather than a nameof expression, so the compiler does not check that the key exists.
 */
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Project.Items.AudioSourceParameters
{
    enum AudioSourceType
    {
        [Display(Name = "File", ResourceType = typeof(Resources.Localization.Texts))]
        File,
        [Display(Name = "Scene", ResourceType = typeof(Resources.Localization.Texts))]
        Scene,
        [Display(Name = "Timeline", ResourceType = typeof(Resources.Localization.Texts))]
        Timeline,
    }
}
