/*
 * Contract for timeline items that play sound. It exposes read-only volume and pan animations,
 * fade lengths and echo settings, and a writable waveform toggle and audio effect list.
 * CreateAudioSource builds an AudioStreamBase for a given scene.
 */
using YukkuriMovieMaker.Player.Audio;

namespace YukkuriMovieMaker.Project.Items
{
    public interface IAudioItem : IItem, IFileItem, IResourceItem
    {
        Commons.Animation Volume { get; }
        Commons.Animation Pan { get; }
        double FadeIn { get; }
        double FadeOut { get; }

        bool EchoIsEnabled { get; }
        double EchoInterval { get; }
        double EchoAttenuation { get; }

        bool IsWaveformEnabled { get; set; }

        System.Collections.Immutable.ImmutableList<Plugin.Effects.IAudioEffect> AudioEffects { get; set; }

        AudioStreamBase CreateAudioSource(Scene scene);
    }
}
