/*
 * Gives the five integer parameters inherited from CeVIOVoiceParameter5 localized names and
 * descriptions for this cast. Every value is still stored and handled by the base class.
 */
using System.ComponentModel.DataAnnotations;


namespace YukkuriMovieMaker.Voice;

class CeVIOAIVoiceParameterChifuyu : CeVIOVoiceParameter5
{
    /// <summary>
    /// Each override only forwards to base and exists to carry its Display attribute. Resource keys
    /// are taken with nameof, so renaming a key breaks the build instead of the label. All five
    /// share Order = 10, so Order does not rank them against each other.
    /// </summary>
    [Display(Name = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP1Name), Description = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP1Desc), Order = 10, ResourceType = typeof(Resources.Localization.Texts))]
    public override int P1 { get => base.P1; set => base.P1 = value; }

    [Display(Name = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP2Name), Description = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP2Desc), Order = 10, ResourceType = typeof(Resources.Localization.Texts))]
    public override int P2 { get => base.P2; set => base.P2 = value; }

    [Display(Name = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP3Name), Description = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP3Desc), Order = 10, ResourceType = typeof(Resources.Localization.Texts))]
    public override int P3 { get => base.P3; set => base.P3 = value; }

    [Display(Name = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP4Name), Description = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP4Desc), Order = 10, ResourceType = typeof(Resources.Localization.Texts))]
    public override int P4 { get => base.P4; set => base.P4 = value; }

    [Display(Name = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP5Name), Description = nameof(Resources.Localization.Texts.CeVIOAIVoiceParameterChifuyuP5Desc), Order = 10, ResourceType = typeof(Resources.Localization.Texts))]
    public override int P5 { get => base.P5; set => base.P5 = value; }
}
