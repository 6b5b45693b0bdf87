/*
 * Pairs a layer's effect set with the opacity to apply to it.
 */
using Vortice.Direct2D1.Effects;

namespace YukkuriMovieMaker.Plugin.FileSource.Psd
{
    internal record LayerResources(LayerEffects LayerEffects,float Opacity) { }
}
