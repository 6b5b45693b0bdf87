/*
 * Declares two public enums of placement choices: BasePoint, an anchor among eighteen named
 * positions, and GroupItemCompositeCenter, a choice between screen center and image center.
 * Members take implicit values from 0 in declaration order. Each member gets a localized name and
 * description from Texts resource keys.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Items;
/// <summary>
/// The first nine members, values 0 to 8, cover a three by three grid read row by row: the top row
/// left to right, then the center row, then the bottom row. CenterCenter is therefore 4. The
/// V-prefixed members follow as 9 to 17.
/// </summary>
public enum BasePoint
{
	[Display(Name = nameof(Texts.BasePointLeftTopName), Description = nameof(Texts.BasePointLeftTopDesc), ResourceType = typeof(Texts))]
	LeftTop,
	[Display(Name = nameof(Texts.BasePointCenterTopName), Description = nameof(Texts.BasePointCenterTopDesc), ResourceType = typeof(Texts))]
	CenterTop,
	[Display(Name = nameof(Texts.BasePointRightTopName), Description = nameof(Texts.BasePointRightTopDesc), ResourceType = typeof(Texts))]
	RightTop,
	[Display(Name = nameof(Texts.BasePointLeftCenterName), Description = nameof(Texts.BasePointLeftCenterDesc), ResourceType = typeof(Texts))]
	LeftCenter,
	[Display(Name = nameof(Texts.BasePointCenterCenterName), Description = nameof(Texts.BasePointCenterCenterDesc), ResourceType = typeof(Texts))]
	CenterCenter,
	[Display(Name = nameof(Texts.BasePointRightCenterName), Description = nameof(Texts.BasePointRightCenterDesc), ResourceType = typeof(Texts))]
	RightCenter,
	[Display(Name = nameof(Texts.BasePointLeftBottomName), Description = nameof(Texts.BasePointLeftBottomDesc), ResourceType = typeof(Texts))]
	LeftBottom,
	[Display(Name = nameof(Texts.BasePointCenterBottomName), Description = nameof(Texts.BasePointCenterBottomDesc), ResourceType = typeof(Texts))]
	CenterBottom,
	[Display(Name = nameof(Texts.BasePointRightBottomName), Description = nameof(Texts.BasePointRightBottomDesc), ResourceType = typeof(Texts))]
	RightBottom,
	/// <summary>
	/// The second group of nine starts at 9 and runs column by column from the right: top, center
	/// and bottom of the right column, then the center column, then the left, ending with
	/// VBottomLeft at 17. Inserting a member anywhere above shifts every later value.
	/// </summary>
	[Display(Name = nameof(Texts.BasePointVTopRightName), Description = nameof(Texts.BasePointVTopRightDesc), ResourceType = typeof(Texts))]
	VTopRight,
	[Display(Name = nameof(Texts.BasePointVCenterRightName), Description = nameof(Texts.BasePointVCenterRightDesc), ResourceType = typeof(Texts))]
	VCenterRight,
	[Display(Name = nameof(Texts.BasePointVBottomRightName), Description = nameof(Texts.BasePointVBottomRightDesc), ResourceType = typeof(Texts))]
	VBottomRight,
	[Display(Name = nameof(Texts.BasePointVTopCenterName), Description = nameof(Texts.BasePointVTopCenterDesc), ResourceType = typeof(Texts))]
	VTopCenter,
	[Display(Name = nameof(Texts.BasePointVCenterCenterName), Description = nameof(Texts.BasePointVCenterCenterDesc), ResourceType = typeof(Texts))]
	VCenterCenter,
	[Display(Name = nameof(Texts.BasePointVBottomCenterName), Description = nameof(Texts.BasePointVBottomCenterDesc), ResourceType = typeof(Texts))]
	VBottomCenter,
	[Display(Name = nameof(Texts.BasePointVTopLeftName), Description = nameof(Texts.BasePointVTopLeftDesc), ResourceType = typeof(Texts))]
	VTopLeft,
	[Display(Name = nameof(Texts.BasePointVCenterLeftName), Description = nameof(Texts.BasePointVCenterLeftDesc), ResourceType = typeof(Texts))]
	VCenterLeft,
	[Display(Name = nameof(Texts.BasePointVBottomLeftName), Description = nameof(Texts.BasePointVBottomLeftDesc), ResourceType = typeof(Texts))]
	VBottomLeft,
}
/// <summary>
/// ScreenCenter is first, so it is 0 and the default value; ImageCenter is 1.
/// </summary>
public enum GroupItemCompositeCenter
{
	[Display(Name = nameof(Texts.GroupItemCompositeCenterScreenCenterName), Description = nameof(Texts.GroupItemCompositeCenterScreenCenterDesc), ResourceType = typeof(Texts))]
	ScreenCenter,
	[Display(Name = nameof(Texts.GroupItemCompositeCenterImageCenterName), Description = nameof(Texts.GroupItemCompositeCenterImageCenterDesc), ResourceType = typeof(Texts))]
	ImageCenter,
}
