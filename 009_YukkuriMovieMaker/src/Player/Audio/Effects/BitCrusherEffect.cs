/*
 * Wraps the NWaves bit crusher in the wet/dry base effect. The bit depth is read once, when the
 * filter is created, so changing it later has no effect on an existing instance.
 */
using NWaves.Effects;
using YukkuriMovieMaker.Project.Effects.Audio;

namespace YukkuriMovieMaker.Player.Audio.Effects;
class BitCrusherEffect(YukkuriMovieMaker.Project.Effects.Audio.BitCrusherEffect item, TimeSpan duration) : WetDryNWavesOnlineEffectFilterEffectBase<NWaves.Effects.BitCrusherEffect>(item, duration)
{
    protected override NWaves.Effects.BitCrusherEffect CreateFilter()
    {
        return new NWaves.Effects.BitCrusherEffect(item.BitDepth);
    }
}
