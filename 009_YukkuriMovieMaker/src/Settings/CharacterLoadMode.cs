/*
 * How characters load: OverWriteAsProjet, AddCharacter or OverWriteAsAppSettings, each labelled by
 * Texts keys sharing its spelling. Implicit values 0 to 2 make OverWriteAsProjet the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum CharacterLoadMode
    {
        [Display(Name = nameof(Texts.CharacterLoadModeOverWriteAsProjetName), Description = nameof(Texts.CharacterLoadModeOverWriteAsProjetDesc), ResourceType = typeof(Texts))]
        OverWriteAsProjet,

        [Display(Name = nameof(Texts.CharacterLoadModeAddCharacterName), Description = nameof(Texts.CharacterLoadModeAddCharacterDesc), ResourceType = typeof(Texts))]
        AddCharacter,

        [Display(Name = nameof(Texts.CharacterLoadModeOverWriteAsAppSettingsName), Description = nameof(Texts.CharacterLoadModeOverWriteAsAppSettingsDesc), ResourceType = typeof(Texts))]
        OverWriteAsAppSettings,
    }
}
