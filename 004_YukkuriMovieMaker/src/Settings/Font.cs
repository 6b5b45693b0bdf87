/*
 * Holds one font's settings entry: a display name, a group, a DirectWrite face description
 * (family, weight, style, stretch), ExoFontName, and enabled and favorite flags. The [JsonIgnore]
 * members are left out of JSON and are either set from outside or computed from the stored values.
 * CanDisplayFontName asks WPF whether the described face has a glyph for every character of
 * FontName. DisplayFontGroupName and IsFavoriteGroup place favorites that have no group of their
 * own into a favorite group.
 */
using Newtonsoft.Json;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Resources.Localization;
using FontStretch = Vortice.DirectWrite.FontStretch;
using FontStyle = Vortice.DirectWrite.FontStyle;
using FontWeight = Vortice.DirectWrite.FontWeight;

namespace YukkuriMovieMaker.Settings
{
    public class Font : Bindable
    {
        private string fontName = "Arial";
        private string groupName = string.Empty;
        private string canonicalFontName = "Arial";
        private FontWeight canonicalFontWeight = FontWeight.Normal;
        /// <summary>
        /// Left at the enum default, which is FontStyle.Normal (0) in DirectWrite, so a new entry
        /// describes an upright face like the other canonical defaults.
        /// </summary>
        private FontStyle canonicalFontStyle;
        private FontStretch canonicalFontStretch = FontStretch.Normal;
        private string exoFontName = "";
        private bool isEnabled = true;
        private bool isFavorite;

        /// <summary>
        /// Each setter goes through the base Set with the property's name, so its behaviour on
        /// assignment is whatever Bindable.Set does.
        /// </summary>
        public string FontName
        {
            get => fontName;
            set => Set(ref fontName, value, nameof(FontName));
        }

        public string GroupName
        {
            get => groupName;
            set => Set(ref groupName, value, nameof(GroupName));
        }

        public string CanonicalFontName
        {
            get => canonicalFontName;
            set => Set(ref canonicalFontName, value, nameof(CanonicalFontName));
        }

        public FontWeight CanonicalFontWeight
        {
            get => canonicalFontWeight;
            set => Set(ref canonicalFontWeight, value, nameof(CanonicalFontWeight));
        }

        public FontStyle CanonicalFontStyle
        {
            get => canonicalFontStyle;
            set => Set(ref canonicalFontStyle, value, nameof(CanonicalFontStyle));
        }

        public FontStretch CanonicalFontStretch
        {
            get => canonicalFontStretch;
            set => Set(ref canonicalFontStretch, value, nameof(CanonicalFontStretch));
        }

        public string ExoFontName
        {
            get => exoFontName;
            set => Set(ref exoFontName, value, nameof(ExoFontName));
        }

        public bool IsEnabled
        {
            get => isEnabled;
            set => Set(ref isEnabled, value, nameof(IsEnabled));
        }

        public bool IsFavorite
        {
            get => isFavorite;
            set => Set(ref isFavorite, value, nameof(IsFavorite));
        }

        [JsonIgnore]
        public bool IsExist { get; set; }

        [JsonIgnore]
        public bool CanDisplayFontName
        {
            get
            {
                try
                {
                    // Only Normal and Italic map one to one; every other DirectWrite style becomes
                    // Oblique.
                    var style = CanonicalFontStyle == FontStyle.Normal
                        ? System.Windows.FontStyles.Normal
                        : CanonicalFontStyle == FontStyle.Italic
                            ? System.Windows.FontStyles.Italic
                            : System.Windows.FontStyles.Oblique;
                    // The casts pass the DirectWrite numbers straight through as OpenType values,
                    // e.g. weight 400 or stretch 5; a value WPF rejects throws, and the catch
                    // below turns that into false.
                    var typeface = new System.Windows.Media.Typeface(
                        new System.Windows.Media.FontFamily(CanonicalFontName),
                        style,
                        System.Windows.FontWeight.FromOpenTypeWeight((int)CanonicalFontWeight),
                        System.Windows.FontStretch.FromOpenTypeStretch((int)CanonicalFontStretch));
                    // False when the family, weight, style and stretch resolve to no glyph
                    // typeface.
                    if (!typeface.TryGetGlyphTypeface(out var glyphTypeface))
                    {
                        return false;
                    }
                    var characterToGlyphMap = glyphTypeface.CharacterToGlyphMap;
                    // An empty FontName skips the loop and yields true once the typeface resolves.
                    foreach (var character in FontName)
                    {
                        if (!characterToGlyphMap.ContainsKey(character))
                        {
                            return false;
                        }
                    }
                    return true;
                }
                catch
                {
                    // Any failure while resolving the face counts as "cannot display" instead of
                    // propagating out of a getter that the UI may read.
                    return false;
                }
            }
        }

        [JsonIgnore]
        public string DisplayFontGroupName
        {
            get
            {
                if (string.IsNullOrEmpty(GroupName))
                {
                    if (!IsFavorite)
                    {
                        return string.Empty;
                    }
                    return Texts.Favorite + "\t";
                }
                return GroupName;
            }
        }

        [JsonIgnore]
        public bool IsFavoriteGroup => string.IsNullOrEmpty(GroupName) && IsFavorite;
    }
}
