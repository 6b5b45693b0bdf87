/*
 * Public enum with three members, Percent, Octaves and Semitones. Percent is 0 and therefore the
 * default. Display names come from Texts resource keys, with no description set.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Player.Audio;
using YukkuriMovieMaker.Player.Audio.Effects;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

public enum PitchType
{
	[Display(Name = nameof(Texts.PitchEffectPercent), ResourceType = typeof(Texts))]
	Percent,
	[Display(Name = nameof(Texts.PitchEffectOctaves), ResourceType = typeof(Texts))]
	Octaves,
	[Display(Name = nameof(Texts.PitchEffectSemitones), ResourceType = typeof(Texts))]
	Semitones,
}
