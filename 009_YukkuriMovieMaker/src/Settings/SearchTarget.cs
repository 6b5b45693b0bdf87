/*
 * Flags for which fields a search covers. Each member is a distinct power of two, so targets
 * combine with |; for example, CharacterName | Serif is 3, and all eight together are 255.
 */
using System.ComponentModel.DataAnnotations;

namespace YukkuriMovieMaker.Settings
{
    [Flags]
    enum SearchTarget
    {
        [Display(Name = "キャラクターの名前")]
        CharacterName = 1,
        [Display(Name = "セリフ")]
        Serif = 2,
        [Display(Name = "発音")]
        Hatsuon = 4,
        [Display(Name = "テキスト")]
        Text = 8,
        [Display(Name = "ファイルパス")]
        FilePath = 16,
        [Display(Name = "エフェクトの名前")]
        EffectName = 32,
        [Display(Name = "図形の名前")]
        ShapeName = 64,
        [Display(Name = "備考")]
        Remark = 128,
    }
}
