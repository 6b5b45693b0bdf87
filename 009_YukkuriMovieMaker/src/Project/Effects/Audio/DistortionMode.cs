/*
 * Lists five distortion modes as a public enum with implicit values 0 to 4. Each Display Name is
 * the member's own identifier through nameof, with no ResourceType, so the label is that literal
 * name rather than localized text.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

public enum DistortionMode
{
	[Display(Name = nameof(SoftClipping))]
	SoftClipping,
	[Display(Name = nameof(HardClipping))]
	HardClipping,
	[Display(Name = nameof(Exponential))]
	Exponential,
	[Display(Name = nameof(FullWaveRectify))]
	FullWaveRectify,
	[Display(Name = nameof(HalfWaveRectify))]
	HalfWaveRectify,
}
