/*
 * Eye animation settings for a PSD tachie: layer names whose first entry decides when the
 * animation is active, plus an offset and an interval.
 */
using System.Collections.Immutable;
using YukkuriMovieMaker.Plugin.FileSource.Psd;
using System.ComponentModel;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdEyeAnimation
    {
        public ImmutableList<string> Layers { get; set; }

        /// <summary>
        /// Because the settings file is written with DefaultValueHandling.Ignore, a zero Offset or
        /// Interval is left out of the JSON.
        /// </summary>
        [DefaultValue(0.0)]
        public double Offset { get; set; }

        [DefaultValue(0.0)]
        public double Interval { get; set; }

        public PsdEyeAnimation()
        {
            Layers = ImmutableList.Create<string>();
        }

        public PsdEyeAnimation(ImmutableList<string> layers, double offset, double interval)
        {
            Layers = layers;
            Offset = offset;
            Interval = interval;
        }
    }
}
