/*
 * Selects which AquesTalk1 engine version to use, V1_7 or V2_0, with display names and
 * descriptions localized through Texts. V1_7 is 0, so it is the default.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Voice
{
    enum AquesTalk1EngineVersion
    {
        [Display(Name = nameof(Texts.AquesTalk1EngineVersionV1_7Name), Description = nameof(Texts.AquesTalk1EngineVersionV1_7Desc), ResourceType = typeof(Texts))]
        V1_7,
        [Display(Name = nameof(Texts.AquesTalk1EngineVersionV2_0Name), Description = nameof(Texts.AquesTalk1EngineVersionV2_0Desc), ResourceType = typeof(Texts))]
        V2_0
    }
}
