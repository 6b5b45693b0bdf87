/*
 * Lists the layer blend modes, each with a localized name, a description and a Display Order.
 * Numeric value and list position are independent: the explicit number fixes the value, while
 * Order gives the position a consumer reading DisplayAttribute.GetOrder would sort by, so Subtract
 * (value 2) sorts as 21st. The values fall into two blocks, 0 to 12 and 101 to 120. Every member
 * of the second block, plus Color (9), carries YMM4Only.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.ItemEditor;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project
{
    /// <summary>
    /// Every member has an explicit value, so moving, adding or renaming members leaves existing
    /// numbers unchanged. A new member needs a number not already in use; the highest in use is
    /// 120.
    /// </summary>
    public enum Blend
    {
        /// <summary>
        /// Normal is 0, so default(Blend) and any zero-initialized field select it.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendNormalName), Description = nameof(Texts.BlendNormalDesc), Order = 1)]
        Normal = 0,
        /// <summary>
        /// Dissolve has value 114 but Order 2, so it lists second while its number sits in the
        /// upper block.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDissolveName), Description = nameof(Texts.BlendDissolveDesc), Order = 2)]
        [YMM4Only]
        Dissolve = 114,
        /// <summary>
        /// Darker (7) and Multiply (3) show how value and Order diverge: Orders 3 and 4 list them
        /// third and fourth regardless of their numbers.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDarkerName), Description = nameof(Texts.BlendDarkerDesc), Order = 3)]
        Darker = 7,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendMultiplyName), Description = nameof(Texts.BlendMultiplyDesc), Order = 4)]
        Multiply = 3,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendColorBurnName), Description = nameof(Texts.BlendColorBurnDesc), Order = 5)]
        [YMM4Only]
        ColorBurn = 101,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLinearBurnName), Description = nameof(Texts.BlendLinearBurnDesc), Order = 6)]
        LinearBurn = 10,
        /// <summary>
        /// Subtract keeps the low value 2 but has Order 21, which places it after Exclusion (20)
        /// and before Division (22).
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendSubtractName), Description = nameof(Texts.BlendSubtractDesc), Order = 21)]
        Subtract = 2,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLighterName), Description = nameof(Texts.BlendLighterDesc), Order = 7)]
        Lighter = 6,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendScreenName), Description = nameof(Texts.BlendScreenDesc), Order = 8)]
        Screen = 4,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendColorDodgeName), Description = nameof(Texts.BlendColorDodgeDesc), Order = 9)]
        [YMM4Only]
        ColorDodge = 103,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLinearDodgeName), Description = nameof(Texts.BlendLinearDodgeDesc), Order = 10)]
        [YMM4Only]
        LinearDodge = 104,
        /// <summary>
        /// Add is 1, the lowest nonzero value, yet it lists 11th by Order.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendAddName), Description = nameof(Texts.BlendAddDesc), Order = 11)]
        Add = 1,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendOverlayName), Description = nameof(Texts.BlendOverlayDesc), Order = 12)]
        Overlay = 5,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendSoftLightName), Description = nameof(Texts.BlendSoftLightDesc), Order = 13)]
        [YMM4Only]
        SoftLight = 106,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendHardLightName), Description = nameof(Texts.BlendHardLightDesc), Order = 14)]
        [YMM4Only]
        HardLight = 107,
        /// <summary>
        /// Difference (12) has the highest value in the low block and lists 19th.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDifferenceName), Description = nameof(Texts.BlendDifferenceDesc), Order = 19)]
        Difference = 12,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendVividLightName), Description = nameof(Texts.BlendVividLightDesc), Order = 15)]
        [YMM4Only]
        VividLight = 108,
        /// <summary>
        /// LinearLight (11) lists 16th, between VividLight (Order 15) and PinLight (Order 17).
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLinearLightName), Description = nameof(Texts.BlendLinearLightDesc), Order = 16)]
        LinearLight = 11,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendPinLightName), Description = nameof(Texts.BlendPinLightDesc), Order = 17)]
        [YMM4Only]
        PinLight = 109,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendHardMixName), Description = nameof(Texts.BlendHardMixDesc), Order = 18)]
        [YMM4Only]
        HardMix = 110,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendExclusionName), Description = nameof(Texts.BlendExclusionDesc), Order = 20)]
        [YMM4Only]
        Exclusion = 111,
        /// <summary>
        /// DarkerColor (102) and LighterColor (105) have Orders 28 and 27, so LighterColor lists
        /// before DarkerColor although its value is higher.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDarkerColorName), Description = nameof(Texts.BlendDarkerColorDesc), Order = 28)]
        [YMM4Only]
        DarkerColor = 102,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLighterColorName), Description = nameof(Texts.BlendLighterColorDesc), Order = 27)]
        [YMM4Only]
        LighterColor = 105,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDivisionName), Description = nameof(Texts.BlendDivisionDesc), Order = 22)]
        [YMM4Only]
        Division = 115,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendHueName), Description = nameof(Texts.BlendHueDesc), Order = 23)]
        [YMM4Only]
        Hue = 112,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendSaturationName), Description = nameof(Texts.BlendSaturationDesc), Order = 24)]
        [YMM4Only]
        Saturation = 113,
        /// <summary>
        /// Color has value 9 in the low block, yet it is the only low-block member marked YMM4Only.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendColorName), Description = nameof(Texts.BlendColorDesc), Order = 25)]
        [YMM4Only]
        Color = 9,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendLuminosityName), Description = nameof(Texts.BlendLuminosityDesc), Order = 26)]
        Luminosity = 8,
        /// <summary>
        /// DestinationOver through MaskInvert take the consecutive values 116 to 120 and Orders 27
        /// to 31.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDestinationOverName), Description = nameof(Texts.BlendDestinationOverDesc), Order = 27)]
        [YMM4Only]
        DestinationOver = 116,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendDestinationOutName), Description = nameof(Texts.BlendDestinationOutDesc), Order = 28)]
        [YMM4Only]
        DestinationOut = 117,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendSourceAtopName), Description = nameof(Texts.BlendSourceAtopDesc), Order = 29)]
        [YMM4Only]
        SourceAtop = 118,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendXORName), Description = nameof(Texts.BlendXORDesc), Order = 30)]
        [YMM4Only]
        XOR = 119,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.BlendMaskInvertName), Description = nameof(Texts.BlendMaskInvertDesc), Order = 31)]
        [YMM4Only]
        MaskInvert = 120
    }
}
