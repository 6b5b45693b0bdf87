/*
 * Public enum of five noise colors with implicit values 0 to 4, so White is the default. Each
 * Display sets only a Name key and a ResourceType, so unlike the tone and shape enums, no
 * description text is attached.
 */
using System.Buffers;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

public enum NoiseType
{
	[Display(Name = nameof(Texts.AudioNoiseTypeWhite), ResourceType = typeof(Texts))]
	White,
	[Display(Name = nameof(Texts.AudioNoiseTypePink), ResourceType = typeof(Texts))]
	Pink,
	[Display(Name = nameof(Texts.AudioNoiseTypeBrown), ResourceType = typeof(Texts))]
	Brown,
	[Display(Name = nameof(Texts.AudioNoiseTypeBlue), ResourceType = typeof(Texts))]
	Blue,
	[Display(Name = nameof(Texts.AudioNoiseTypeViolet), ResourceType = typeof(Texts))]
	Violet,
}
