/*
 * Holds one mouth animation as an immutable, ordered list of layer names, which is empty when
 * built without arguments.
 */
using System.Collections.Immutable;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class PsdMouthAnimation
    {
        public ImmutableList<string> Layers { get; set; }

        public PsdMouthAnimation()
        {
            Layers = [];
        }

        public PsdMouthAnimation(ImmutableList<string> layers)
        {
            Layers = layers;
        }
    }
}
