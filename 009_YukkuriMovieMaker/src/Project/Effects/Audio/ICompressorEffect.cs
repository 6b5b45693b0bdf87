/*
 * Internal contract for compressor settings: five read-only Animation values, plus MinAmplitudeDb,
 * a floor in decibels held as a plain double.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Project.Items;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

internal interface ICompressorEffect
{
	Animation Ratio { get; }
	Animation Threshold { get; }
	Animation MakeupGain { get; }
	Animation Attack { get; }
	Animation Release { get; }
	double MinAmplitudeDb { get; }
}
