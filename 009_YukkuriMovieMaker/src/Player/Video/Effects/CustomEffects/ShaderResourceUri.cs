/*
 * Builds a WPF pack URI for a compiled .cso shader resource in the application assembly.
 */
using System;

namespace YukkuriMovieMaker.Player.Video.Effects.CustomEffects
{
    class ShaderResourceUri
    {
        public static Uri Get(string shaderName)
            => new Uri($"pack://application:,,,/YukkuriMovieMaker;component/Resources/Shader/{shaderName}.cso");
    }
}
