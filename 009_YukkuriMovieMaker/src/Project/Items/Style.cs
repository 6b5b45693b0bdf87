/*
 * Drawing styles with explicit numbers 0 to 6, labelled through Texts keys. After Normal, members
 * come in pairs, each plain style followed by its Light variant: Shadow 1 and ShadowLight 2,
 * Border 3 and BorderLight 4, SharpBorder 5 and SharpBorderLight 6.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Project.Items
{
    public enum Style
    {
        /// <summary>
        /// Normal is 0, the default value for this type.
        /// </summary>
        [Display(Name = nameof(Texts.StyleNormalName), Description = nameof(Texts.StyleNormalDesc), ResourceType = typeof(Texts))]
        Normal = 0,
        [Display(Name = nameof(Texts.StyleShadowName), Description = nameof(Texts.StyleShadowDesc), ResourceType = typeof(Texts))]
        Shadow = 1,
        [Display(Name = nameof(Texts.StyleShadowLightName), Description = nameof(Texts.StyleShadowLightDesc), ResourceType = typeof(Texts))]
        ShadowLight = 2,

        [Display(Name = nameof(Texts.StyleBorderName), Description = nameof(Texts.StyleBorderDesc), ResourceType = typeof(Texts))]
        Border = 3,
        [Display(Name = nameof(Texts.StyleBorderLightName), Description = nameof(Texts.StyleBorderLightDesc), ResourceType = typeof(Texts))]
        BorderLight = 4,

        [Display(Name = nameof(Texts.StyleSharpBorderName), Description = nameof(Texts.StyleSharpBorderDesc), ResourceType = typeof(Texts))]
        SharpBorder = 5,
        [Display(Name = nameof(Texts.StyleSharpBorderLightName), Description = nameof(Texts.StyleSharpBorderLightDesc), ResourceType = typeof(Texts))]
        SharpBorderLight = 6,
    }
}
