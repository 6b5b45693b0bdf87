/*
 * Two selectable core types, whose display name and description are looked up by resource key in
 * the localized Texts class through each member's Display attribute.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.KanjiToYomi.Core
{
    public enum KanjiToYomiCoreType
    {
        [Display(Name = nameof(Texts.KanjiToYomiCoreTypeMeCabIPADicName), Description = nameof(Texts.KanjiToYomiCoreTypeMeCabIPADicDesc), ResourceType = typeof(Texts))]
        MeCabIPADic,
        [Display(Name = nameof(Texts.KanjiToYomiCoreTypeMeCabUniDicName), Description = nameof(Texts.KanjiToYomiCoreTypeMeCabUniDicDesc), ResourceType = typeof(Texts))]
        MeCabUniDic,
    }
}
