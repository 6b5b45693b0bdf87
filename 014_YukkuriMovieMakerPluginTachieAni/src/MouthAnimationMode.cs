/*
 * Defines the mouth animation modes for an animated tachie, each labelled through Display
 * attributes whose Name and Description are keys into the localized Texts resources. The obsolete
 * Default member is an alias, so it shares the value 1 with VowelLipSyncPriority instead of having
 * a value of its own.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Windows;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Plugin.Tachie;
using YukkuriMovieMaker.Project;
using YukkuriMovieMaker.Resources.Localization;
using Vortice.Mathematics;
namespace YukkuriMovieMaker.Plugin.Tachie.AnimationTachie;

/// <summary>
/// Every member has an explicit number, so reordering the members leaves each mode's numeric value
/// unchanged.
/// </summary>
public enum MouthAnimationMode
{
    /// <summary>
    /// Value 0 is what an uninitialized field of this enum holds, so this mode is the fallback.
    /// </summary>
    [Display(Name = nameof(Texts.AnimationModeVolumeLipSyncPriorityName), Description = nameof(Texts.AnimationModeVolumeLipSyncPriorityName), ResourceType = typeof(Texts))]
    VolumeLipSyncPriority = 0,
    [Display(Name = nameof(Texts.AnimationModeVowelLipSyncPriorityName), Description = nameof(Texts.AnimationModeVowelLipSyncPriorityName), ResourceType = typeof(Texts))]
    VowelLipSyncPriority = 1,
    [Display(Name = nameof(Texts.AnimationModeAlwaysOpenName), Description = nameof(Texts.AnimationModeAlwaysOpenDesc), ResourceType = typeof(Texts))]
    AlwaysOpen = 2,
    [Display(Name = nameof(Texts.AnimationModeAlwaysCloseName), Description = nameof(Texts.AnimationModeAlwaysCloseDesc), ResourceType = typeof(Texts))]
    AlwaysClose = 3,
    /// <summary>
    /// 互換用
    /// </summary>
    [Display(Name = nameof(Texts.AnimationModeDefaultName), Description = nameof(Texts.AnimationModeDefaultDesc), ResourceType = typeof(Texts))]
    [Obsolete("VolumeLipSyncPriorityまたはVowelLipSyncPriorityを使用してください。")]
    Default = VowelLipSyncPriority,
}
