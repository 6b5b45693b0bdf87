/*
 * Two options, Add (0) and AddAndSeek (1), each labelled by localized Display texts; a
 * zero-initialized setting means Add.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum AddVoiceMode
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddVoiceModeAddName), Description = nameof(Texts.AddVoiceModeAddDesc))]
        Add,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddVoiceModeAddAndSeekName), Description = nameof(Texts.AddVoiceModeAddAndSeekDesc))]
        AddAndSeek
    }
}
