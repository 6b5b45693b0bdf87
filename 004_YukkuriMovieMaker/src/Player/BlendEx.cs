/*
 * Extension methods that translate the project's Blend setting into Direct2D terms, which splits
 * blending into two families. IsCompositionEffect says which family a value belongs to.
 * ToD2DCompositionMode maps the composition family to CompositeMode, and ToD2DBlendMode maps the
 * rest to BlendMode. Calling either converter with a value from the other family throws
 * NotImplementedException, so IsCompositionEffect is the test that decides which converter
 * applies.
 */
using Vortice.Direct2D1;
using YukkuriMovieMaker.Project;

namespace YukkuriMovieMaker.Player
{
    public static class BlendEx
    {
        /// <summary>
        /// Returns true for the same seven values that ToD2DCompositionMode maps. Every other Blend
        /// returns false, including values that neither converter knows.
        /// </summary>
        public static bool IsCompositionEffect(this Blend blend)
        {
            return blend switch
            {
                Blend.Normal or Blend.DestinationOver or Blend.DestinationOut or Blend.SourceAtop or Blend.XOR or Blend.MaskInvert or Blend.Add => true,
                _ => false,
            };
        }

        /// <summary>
        /// Normal becomes SourceOver, meaning the source is drawn over the destination, and Add
        /// becomes Plus. The other five values map to the Direct2D modes of the same name.
        /// </summary>
        public static CompositeMode ToD2DCompositionMode(this Blend blend)
        {
            return blend switch
            {
                Blend.Normal => CompositeMode.SourceOver,
                Blend.Add => CompositeMode.Plus,
                Blend.DestinationOver => CompositeMode.DestinationOver,
                Blend.DestinationOut => CompositeMode.DestinationOut,
                Blend.SourceAtop => CompositeMode.SourceAtop,
                Blend.XOR => CompositeMode.Xor,
                Blend.MaskInvert => CompositeMode.MaskInvert,
                _ => throw new NotImplementedException($"{blend} is not composite mode"),
            };
        }
        /// <summary>
        /// Darker and Lighter map to Darken and Lighten, and the remaining names match Direct2D's.
        /// Composition values and unlisted values throw.
        /// </summary>
        public static BlendMode ToD2DBlendMode(this Blend blend)
        {
            return blend switch
            {
                Blend.Dissolve => BlendMode.Dissolve,
                Blend.Darker => BlendMode.Darken,
                Blend.Multiply => BlendMode.Multiply,
                Blend.ColorBurn => BlendMode.ColorBurn,
                Blend.LinearBurn => BlendMode.LinearBurn,
                Blend.Subtract => BlendMode.Subtract,
                Blend.Lighter => BlendMode.Lighten,
                Blend.Screen => BlendMode.Screen,
                Blend.ColorDodge => BlendMode.ColorDodge,
                Blend.LinearDodge => BlendMode.LinearDodge,
                Blend.Overlay => BlendMode.Overlay,
                Blend.SoftLight => BlendMode.SoftLight,
                Blend.HardLight => BlendMode.HardLight,
                Blend.Difference => BlendMode.Difference,
                Blend.VividLight => BlendMode.VividLight,
                Blend.LinearLight => BlendMode.LinearLight,
                Blend.PinLight => BlendMode.PinLight,
                Blend.HardMix => BlendMode.HardMix,
                Blend.Exclusion => BlendMode.Exclusion,
                Blend.DarkerColor => BlendMode.DarkerColor,
                Blend.LighterColor => BlendMode.LighterColor,
                Blend.Division => BlendMode.Division,
                Blend.Hue => BlendMode.Hue,
                Blend.Saturation => BlendMode.Saturation,
                Blend.Color => BlendMode.Color,
                Blend.Luminosity => BlendMode.Luminosity,
                _ => throw new NotImplementedException($"{blend} is not blend mode"),
            };
        }
    }
}
