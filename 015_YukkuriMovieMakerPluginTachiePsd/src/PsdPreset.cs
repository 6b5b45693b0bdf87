/*
 * Stores a named preset as an immutable list of enabled layer entries. PsdPreset has no Equals
 * override, so equality is by reference, which preset removal relies on.
 */
using System.Collections.Immutable;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    class PsdPreset
    {
        public string Name { get; set; }
        public ImmutableList<string> Layers { get; set; }

        public PsdPreset()
        {
            Name = string.Empty;
            Layers = [];
        }

        public PsdPreset(string name, ImmutableList<string> layers)
        {
            Name = name;
            Layers = layers;
        }
    }
}
