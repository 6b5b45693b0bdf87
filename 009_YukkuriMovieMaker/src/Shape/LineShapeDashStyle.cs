/*
 * Internal choice of dash pattern for a line: solid, four preset patterns, or Custom. Values are
 * implicit, 0 to 5, so Solid is the default. Adding a member before Custom changes Custom's number
 * from 5, and labels come from Texts by nameof keys.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Shape
{
    enum LineShapeDashStyle
    {
        [Display(Name = nameof(Texts.LineShapeDashStyleSolidName), Description = nameof(Texts.LineShapeDashStyleSolidDesc), ResourceType = typeof(Texts))]
        Solid,
        [Display(Name = nameof(Texts.LineShapeDashStyleDashName), Description = nameof(Texts.LineShapeDashStyleDashDesc), ResourceType = typeof(Texts))]
        Dash,
        [Display(Name = nameof(Texts.LineShapeDashStyleDotName), Description = nameof(Texts.LineShapeDashStyleDotDesc), ResourceType = typeof(Texts))]
        Dot,
        [Display(Name = nameof(Texts.LineShapeDashStyleDashDotName), Description = nameof(Texts.LineShapeDashStyleDashDotDesc), ResourceType = typeof(Texts))]
        DashDot,
        [Display(Name = nameof(Texts.LineShapeDashStyleDashDotDotName), Description = nameof(Texts.LineShapeDashStyleDashDotDotDesc), ResourceType = typeof(Texts))]
        DashDotDot,
        [Display(Name = nameof(Texts.LineShapeDashStyleCustomName), Description = nameof(Texts.LineShapeDashStyleCustomDesc), ResourceType = typeof(Texts))]
        Custom,

    }
}
