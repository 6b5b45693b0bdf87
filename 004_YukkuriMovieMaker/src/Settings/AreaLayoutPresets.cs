/*
 * Layout preset choices, each labelled by Texts resource keys looked up through DisplayAttribute,
 * with Reset declared as a member alongside the four arrangements. Members are numbered implicitly
 * from 0 to 4 in declaration order, so RightItemBottomTimeline is 0 and is the default value.
 */
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public enum AreaLayoutPresets
    {
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AreaLayoutPresetsRightItemBottomTimelineName), Description = nameof(Texts.AreaLayoutPresetsRightItemBottomTimelineDesc))]
        RightItemBottomTimeline,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AreaLayoutPresetsLeftItemBottmTimelineName), Description = nameof(Texts.AreaLayoutPresetsLeftItemBottmTimelineDesc))]
        LeftItemBottmTimeline,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AreaLayoutPresetsBottomTimelineRightItemName), Description = nameof(Texts.AreaLayoutPresetsBottomTimelineRightItemDesc))]
        BottomTimelineRightItem,
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AreaLayoutPresetsBottomTimelineLeftItemName), Description = nameof(Texts.AreaLayoutPresetsBottomTimelineLeftItemDesc))]
        BottomTimelineLeftItem,
        /// <summary>
        /// Reset is last, with value 4; a new preset declared before it would shift Reset to 5.
        /// </summary>
        [Display(ResourceType = typeof(Texts), Name = nameof(Texts.AreaLayoutPresetsResetName), Description = nameof(Texts.AreaLayoutPresetsResetDesc))]
        Reset,
    }
}
