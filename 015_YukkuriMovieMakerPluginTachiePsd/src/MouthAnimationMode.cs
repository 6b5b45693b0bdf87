/*
 * Lists the mouth animation modes a PSD tachie can pick, each labelled through Display attributes
 * that point at localized text keys in Texts.
 */
using System;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd;

internal enum MouthAnimationMode
{
    [Display(Name = nameof(Texts.AnimationModeVolumeLipSyncPriorityName), Description = nameof(Texts.AnimationModeVolumeLipSyncPriorityName), ResourceType = typeof(Texts))]
    VolumeLipSyncPriority = 0,
    [Display(Name = nameof(Texts.AnimationModeVowelLipSyncPriorityName), Description = nameof(Texts.AnimationModeVowelLipSyncPriorityName), ResourceType = typeof(Texts))]
    VowelLipSyncPriority = 1,
    [Display(Name = nameof(Texts.AnimationModeAlwaysOpenName), Description = nameof(Texts.AnimationModeAlwaysOpenDesc), ResourceType = typeof(Texts))]
    AlwaysOpen = 2,
    [Display(Name = nameof(Texts.AnimationModeAlwaysCloseName), Description = nameof(Texts.AnimationModeAlwaysCloseDesc), ResourceType = typeof(Texts))]
    AlwaysClose = 3,
    /// <summary>
    /// Default is marked Obsolete and shares the value 1 with VowelLipSyncPriority, so a stored 1
    /// compares equal to both names, and turning 1 back into text may give either name.
    /// </summary>
    [Display(Name = nameof(Texts.AnimationModeDefaultName), Description = nameof(Texts.AnimationModeDefaultDesc), ResourceType = typeof(Texts))]
    [Obsolete]
    Default = 1,
}
