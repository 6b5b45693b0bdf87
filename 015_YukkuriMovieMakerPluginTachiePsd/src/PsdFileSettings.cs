/*
 * Per-PSD presets and animation lists, kept as JSON beside the PSD and cached in memory by PSD
 * path. LoadFromPsdFilePath returns the cached instance or reads the JSON once, falling back to
 * empty settings; SaveFromPsdFilePath writes the lists back. The GetActive methods filter each
 * list against the layer names currently shown. Lists are immutable, so changes go through the
 * setters, which raise change notification.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.IO;
using System.Linq;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Json;

namespace YukkuriMovieMaker.Plugin.Tachie.Psd
{
    internal class PsdFileSettings : Bindable
    {
        private ImmutableList<PsdPreset> presets = ImmutableList.Create<PsdPreset>();
        public ImmutableList<PsdPreset> Presets
        {
            get => presets;
            set => Set(ref presets, value);
        }

        private ImmutableList<PsdMouthAnimation> mouthAnimations = ImmutableList.Create<PsdMouthAnimation>();
        public ImmutableList<PsdMouthAnimation> MouthAnimations
        {
            get => mouthAnimations;
            set => Set(ref mouthAnimations, value);
        }

        /// <summary>
        /// Mouths by vowel: while its Key layer is shown, the layer of the vowel spoken replaces it.
        /// </summary>
        private ImmutableList<PsdVowelMouthAnimation> vowelMouthAnimations = ImmutableList.Create<PsdVowelMouthAnimation>();
        public ImmutableList<PsdVowelMouthAnimation> VowelMouthAnimations
        {
            get => vowelMouthAnimations;
            set => Set(ref vowelMouthAnimations, value);
        }

        private ImmutableList<PsdEyeAnimation> eyeAnimations = ImmutableList.Create<PsdEyeAnimation>();
        public ImmutableList<PsdEyeAnimation> EyeAnimations
        {
            get => eyeAnimations;
            set => Set(ref eyeAnimations, value);
        }

        /// <summary>
        /// Keyed by the PSD path string exactly as passed, so two spellings of one file get
        /// separate instances; entries are only ever added, and every caller for a path shares one
        /// mutable object.
        /// </summary>
        static readonly Dictionary<string, PsdFileSettings> settings = [];
        /// <summary>
        /// Example: "C:\chars\reimu.psd" gives "C:\chars\reimu-ymm.json"; when GetDirectoryName
        /// returns null only the bare file name is used, so it resolves against the current
        /// directory.
        /// </summary>
        static string GetJsonPath(string psdFilePath)
        {
            var directory = Path.GetDirectoryName(psdFilePath);
            if (directory != null)
            {
                return Path.Combine(directory, Path.GetFileNameWithoutExtension(psdFilePath) + "-ymm.json");
            }
            else
            {
                return Path.GetFileNameWithoutExtension(psdFilePath) + "-ymm.json";
            }
        }
        public static PsdFileSettings LoadFromPsdFilePath(string filePath)
        {
            lock (settings)
            {
                // A blank path yields a fresh, uncached instance whose edits are not shared.
                if (string.IsNullOrWhiteSpace(filePath))
                {
                    return new PsdFileSettings();
                }
                if (settings.TryGetValue(filePath, out PsdFileSettings? value))
                {
                    return value;
                }

                var path = GetJsonPath(filePath);
                PsdFileSettings result;
                // Any load error, including malformed JSON, is swallowed and replaced by empty
                // settings, which are then cached like a successful load.
                try
                {
                    result = File.Exists(path)
                        ? Json.Json.Load<PsdFileSettings>(path) ?? new PsdFileSettings()
                        : new PsdFileSettings();
                }
                catch
                {
                    result = new PsdFileSettings();
                }

                settings.Add(filePath, result);
                return result;
            }
        }

        public void SaveFromPsdFilePath(string filePath)
        {
            // No JSON is written when the PSD itself does not exist, including for a blank path.
            if (!File.Exists(filePath))
            {
                return;
            }

            var path = GetJsonPath(filePath);
            // Auto type names let derived types round-trip, enums are written as names, and values
            // equal to their declared defaults are omitted.
            var options = new JsonSerializerSettings()
            {
                TypeNameHandling = TypeNameHandling.Auto,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                Formatting = Formatting.Indented,
                Converters = { new StringEnumConverter(), },
                DefaultValueHandling = DefaultValueHandling.Ignore,
            };
            Json.Json.Save(this, path, options);
        }

        public IEnumerable<PsdEyeAnimation> GetActiveEyeAnimations(IEnumerable<string> activeLayers)
        {
            // Active means the first layer name is among the shown layers: Layers ["eyes-open",
            // "eyes-half"] is active while "eyes-open" is shown, and an empty list never is.
            return EyeAnimations.Where(x => !x.Layers.IsEmpty && activeLayers.Contains(x.Layers.First()));
        }

        public IEnumerable<PsdMouthAnimation> GetActiveMouthAnimations(IEnumerable<string> activeLayers)
        {
            return MouthAnimations.Where(x => !x.Layers.IsEmpty && activeLayers.Contains(x.Layers.First()));
        }

        public IEnumerable<PsdVowelMouthAnimation> GetActiveVowelMouthAnimations(IEnumerable<string> activeLayers)
        {
            // Vowel mouths match on Key rather than a first layer, and a null or empty Key never
            // matches.
            return VowelMouthAnimations.Where(x => !string.IsNullOrEmpty(x.Key) && activeLayers.Contains(x.Key));
        }
    }
}
