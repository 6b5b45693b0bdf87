/*
 * Three choices for a file-item setting, each shown with localized text looked up from Texts. The
 * implicit values are Default 0, AddEmptyItem 1 and Cancel 2, so an unset field reads as Default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum AddFileItemMode
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddFileItemModeDefaultName), Description = nameof(Texts.AddFileItemModeDefaultDesc))]
        Default,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddFileItemModeAddEmptyItemName), Description = nameof(Texts.AddFileItemModeAddEmptyItemDesc))]
        AddEmptyItem,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AddFileItemModeCancelName), Description = nameof(Texts.AddFileItemModeCancelDesc))]
        Cancel
    }
}
