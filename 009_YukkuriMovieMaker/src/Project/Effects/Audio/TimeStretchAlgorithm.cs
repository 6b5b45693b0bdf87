/*
 * Internal enum, since it has no access modifier, naming two time-stretch algorithms. Sola is 0
 * and the default, and PhaseVocoderPhaseLocking is 1; each is labeled by a Texts resource key.
 */
using System.ComponentModel.DataAnnotations;
using System.Diagnostics.CodeAnalysis;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

enum TimeStretchAlgorithm
{
	[Display(Name = nameof(Texts.TimeStretchAlgorithmSolaName), ResourceType = typeof(Texts))]
	Sola,
	[Display(Name = nameof(Texts.TimeStretchAlgorithmPhaseVocoderPhaseLockingName), ResourceType = typeof(Texts))]
	PhaseVocoderPhaseLocking,
}
