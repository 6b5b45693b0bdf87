/*
 * Wrapping modes with values 1, 3 and 4 and no Flags attribute. Zero matches no member, so
 * default(WordWrap) is an undefined value. WholeWord and Character carry YMM4Only.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum WordWrap
    {
        [Display(Name = nameof(Texts.WordWrapNoWrapName), Description = nameof(Texts.WordWrapNoWrapDesc), ResourceType = typeof(Texts))]
        NoWrap = 1 << 0,

        [Display(Name = nameof(Texts.WordWrapWholeWordName), Description = nameof(Texts.WordWrapWholeWordDesc), ResourceType = typeof(Texts))]
        [YMM4Only]
        WholeWord = 3,

        [Display(Name = nameof(Texts.WordWrapCharacterName), Description = nameof(Texts.WordWrapCharacterDesc), ResourceType = typeof(Texts))]
        [YMM4Only]
        Character = 1 << 2,
    }
}
