/*
 * An IAudioEffect that also exposes a read-only Strength Animation.
 */
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin.Effects;
using YukkuriMovieMaker.Settings;

namespace YukkuriMovieMaker.Project.Effects.Audio;

internal interface IWetDryAudioEffect : IAudioEffect
{
	Animation Strength { get; }
}
