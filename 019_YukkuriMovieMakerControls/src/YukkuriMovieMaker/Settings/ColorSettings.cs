/*
 * Keeps the application's list of named color palettes and the index of the selected one, and
 * seeds the list with built-in palettes the first time it is found empty. Initialize is the only
 * place the list is filled: it adds one computed palette, one palette copied from a fixed table of
 * RGB values and two blank user palettes, in that order, so their indexes are stable.
 * SelectedPaletteIndex starts at 0, which points at the computed palette once seeding has run.
 * ColorPalette pairs a name with an observable, get-only collection of colors that the factory
 * methods fill through Add.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;

namespace YukkuriMovieMaker.Settings
{
    /// <summary>
    /// Settings entry for color palettes; it has no view of its own and its data lives in two
    /// properties that both go through Set.
    /// </summary>
    public class ColorSettings : SettingsBase<ColorSettings>
    {
        /// <summary>
        /// Zero by default, so after a first seeding the selection lands on the computed palette
        /// added first; the setter does no range check against Palettes.Count.
        /// </summary>
        private int selectedPaletteIndex = 0;
        public int SelectedPaletteIndex { get => selectedPaletteIndex; set => Set(ref selectedPaletteIndex, value); }
        /// <summary>
        /// Starts as an empty collection, but the setter accepts any value, including null, which
        /// is why Initialize checks for null before checking for emptiness.
        /// </summary>
        private ObservableCollection<ColorPalette> palettes = new();
        public ObservableCollection<ColorPalette> Palettes { get => palettes; set => Set(ref palettes, value); }

        /// <summary>
        /// Seeds default palettes only when the list is null or has no items, so a list that
        /// already holds any palette, even one, is left exactly as it is.
        /// </summary>
        public override void Initialize()
        {
            // Replaces a null list with an empty one so the Any call below cannot throw and the
            // seeding branch then runs.
            if (Palettes is null)
                Palettes = new();
            // Seeding happens as a whole: all four palettes are added together, never a partial
            // set.
            if (!Palettes.Any())
            {
                // Order of these adds fixes the indexes: computed palette at 0, fixed-table
                // palette at 1 and the two user palettes at 2 and 3.
                Palettes.Add(GetBasicPallet());
                Palettes.Add(GetMaterialPallet());
                // User palettes get the localized custom name with a numeric suffix, giving two
                // distinct names such as the custom name followed by 1 and by 2.
                Palettes.Add(GetUserPallet(Resources.Localization.Texts.ColorSettingsCustomPalletName + "1"));
                Palettes.Add(GetUserPallet(Resources.Localization.Texts.ColorSettingsCustomPalletName + "2"));
            }
        }

        /// <summary>
        /// Metadata for the settings system: listed under the UI category, with a localized display
        /// name.
        /// </summary>
        public override SettingsCategory Category => SettingsCategory.UI;
        public override string Name => Resources.Localization.Texts.ColorSettingsName;
        /// <summary>
        /// No dedicated view is offered; SettingView returns null with the null-forgiving operator,
        /// matching HasSettingView being false.
        /// </summary>
        public override bool HasSettingView => false;
        public override object SettingView => null!;

        /// <summary>
        /// Builds a palette from a fixed list of RGB literals, each with full opacity as FromRgb
        /// gives; the order of the literals is the order colors appear in the palette.
        /// </summary>
        private static ColorPalette GetMaterialPallet()
        {
            // The Colors initializer adds each entry to the collection ColorPalette already
            // created, since that property has no setter.
            return new ColorPalette()
            {
                Name = Resources.Localization.Texts.ColorSettingsMaterialPalletName,
                Colors =
                {
                    Color.FromRgb(0xFF, 0xEB, 0xEE),
                    Color.FromRgb(0xFF, 0xCD, 0xD2),
                    Color.FromRgb(0xEF, 0x9A, 0x9A),
                    Color.FromRgb(0xE5, 0x73, 0x73),
                    Color.FromRgb(0xEF, 0x53, 0x50),
                    Color.FromRgb(0xF4, 0x43, 0x36),
                    Color.FromRgb(0xE5, 0x39, 0x35),
                    Color.FromRgb(0xD3, 0x2F, 0x2F),
                    Color.FromRgb(0xC6, 0x28, 0x28),
                    Color.FromRgb(0xB7, 0x1C, 0x1C),
                    Color.FromRgb(0xFC, 0xE4, 0xEC),
                    Color.FromRgb(0xF8, 0xBB, 0xD0),
                    Color.FromRgb(0xF4, 0x8F, 0xB1),
                    Color.FromRgb(0xF0, 0x62, 0x92),
                    Color.FromRgb(0xEC, 0x40, 0x7A),
                    Color.FromRgb(0xE9, 0x1E, 0x63),
                    Color.FromRgb(0xD8, 0x1B, 0x60),
                    Color.FromRgb(0xC2, 0x18, 0x5B),
                    Color.FromRgb(0xAD, 0x14, 0x57),
                    Color.FromRgb(0x88, 0x0E, 0x4F),
                    Color.FromRgb(0xF3, 0xE5, 0xF5),
                    Color.FromRgb(0xE1, 0xBE, 0xE7),
                    Color.FromRgb(0xCE, 0x93, 0xD8),
                    Color.FromRgb(0xBA, 0x68, 0xC8),
                    Color.FromRgb(0xAB, 0x47, 0xBC),
                    Color.FromRgb(0x9C, 0x27, 0xB0),
                    Color.FromRgb(0x8E, 0x24, 0xAA),
                    Color.FromRgb(0x7B, 0x1F, 0xA2),
                    Color.FromRgb(0x6A, 0x1B, 0x9A),
                    Color.FromRgb(0x4A, 0x14, 0x8C),
                    Color.FromRgb(0xED, 0xE7, 0xF6),
                    Color.FromRgb(0xD1, 0xC4, 0xE9),
                    Color.FromRgb(0xB3, 0x9D, 0xDB),
                    Color.FromRgb(0x95, 0x75, 0xCD),
                    Color.FromRgb(0x7E, 0x57, 0xC2),
                    Color.FromRgb(0x67, 0x3A, 0xB7),
                    Color.FromRgb(0x5E, 0x35, 0xB1),
                    Color.FromRgb(0x51, 0x2D, 0xA8),
                    Color.FromRgb(0x45, 0x27, 0xA0),
                    Color.FromRgb(0x31, 0x1B, 0x92),
                    Color.FromRgb(0xE8, 0xEA, 0xF6),
                    Color.FromRgb(0xC5, 0xCA, 0xE9),
                    Color.FromRgb(0x9F, 0xA8, 0xDA),
                    Color.FromRgb(0x79, 0x86, 0xCB),
                    Color.FromRgb(0x5C, 0x6B, 0xC0),
                    Color.FromRgb(0x3F, 0x51, 0xB5),
                    Color.FromRgb(0x39, 0x49, 0xAB),
                    Color.FromRgb(0x30, 0x3F, 0x9F),
                    Color.FromRgb(0x28, 0x35, 0x93),
                    Color.FromRgb(0x1A, 0x23, 0x7E),
                    Color.FromRgb(0xE3, 0xF2, 0xFD),
                    Color.FromRgb(0xBB, 0xDE, 0xFB),
                    Color.FromRgb(0x90, 0xCA, 0xF9),
                    Color.FromRgb(0x64, 0xB5, 0xF6),
                    Color.FromRgb(0x42, 0xA5, 0xF5),
                    Color.FromRgb(0x21, 0x96, 0xF3),
                    Color.FromRgb(0x1E, 0x88, 0xE5),
                    Color.FromRgb(0x19, 0x76, 0xD2),
                    Color.FromRgb(0x15, 0x65, 0xC0),
                    Color.FromRgb(0x0D, 0x47, 0xA1),
                    Color.FromRgb(0xE1, 0xF5, 0xFE),
                    Color.FromRgb(0xB3, 0xE5, 0xFC),
                    Color.FromRgb(0x81, 0xD4, 0xFA),
                    Color.FromRgb(0x4F, 0xC3, 0xF7),
                    Color.FromRgb(0x29, 0xB6, 0xF6),
                    Color.FromRgb(0x03, 0xA9, 0xF4),
                    Color.FromRgb(0x03, 0x9B, 0xE5),
                    Color.FromRgb(0x02, 0x88, 0xD1),
                    Color.FromRgb(0x02, 0x77, 0xBD),
                    Color.FromRgb(0x01, 0x57, 0x9B),
                    Color.FromRgb(0xE0, 0xF7, 0xFA),
                    Color.FromRgb(0xB2, 0xEB, 0xF2),
                    Color.FromRgb(0x80, 0xDE, 0xEA),
                    Color.FromRgb(0x4D, 0xD0, 0xE1),
                    Color.FromRgb(0x26, 0xC6, 0xDA),
                    Color.FromRgb(0x00, 0xBC, 0xD4),
                    Color.FromRgb(0x00, 0xAC, 0xC1),
                    Color.FromRgb(0x00, 0x97, 0xA7),
                    Color.FromRgb(0x00, 0x83, 0x8F),
                    Color.FromRgb(0x00, 0x60, 0x64),
                    Color.FromRgb(0xE0, 0xF2, 0xF1),
                    Color.FromRgb(0xB2, 0xDF, 0xDB),
                    Color.FromRgb(0x80, 0xCB, 0xC4),
                    Color.FromRgb(0x4D, 0xB6, 0xAC),
                    Color.FromRgb(0x26, 0xA6, 0x9A),
                    Color.FromRgb(0x00, 0x96, 0x88),
                    Color.FromRgb(0x00, 0x89, 0x7B),
                    Color.FromRgb(0x00, 0x79, 0x6B),
                    Color.FromRgb(0x00, 0x69, 0x5C),
                    Color.FromRgb(0x00, 0x4D, 0x40),
                    Color.FromRgb(0xE8, 0xF5, 0xE9),
                    Color.FromRgb(0xC8, 0xE6, 0xC9),
                    Color.FromRgb(0xA5, 0xD6, 0xA7),
                    Color.FromRgb(0x81, 0xC7, 0x84),
                    Color.FromRgb(0x66, 0xBB, 0x6A),
                    Color.FromRgb(0x4C, 0xAF, 0x50),
                    Color.FromRgb(0x43, 0xA0, 0x47),
                    Color.FromRgb(0x38, 0x8E, 0x3C),
                    Color.FromRgb(0x2E, 0x7D, 0x32),
                    Color.FromRgb(0x1B, 0x5E, 0x20),
                    Color.FromRgb(0xF1, 0xF8, 0xE9),
                    Color.FromRgb(0xDC, 0xED, 0xC8),
                    Color.FromRgb(0xC5, 0xE1, 0xA5),
                    Color.FromRgb(0xAE, 0xD5, 0x81),
                    Color.FromRgb(0x9C, 0xCC, 0x65),
                    Color.FromRgb(0x8B, 0xC3, 0x4A),
                    Color.FromRgb(0x7C, 0xB3, 0x42),
                    Color.FromRgb(0x68, 0x9F, 0x38),
                    Color.FromRgb(0x55, 0x8B, 0x2F),
                    Color.FromRgb(0x33, 0x69, 0x1E),
                    Color.FromRgb(0xF9, 0xFB, 0xE7),
                    Color.FromRgb(0xF0, 0xF4, 0xC3),
                    Color.FromRgb(0xE6, 0xEE, 0x9C),
                    Color.FromRgb(0xDC, 0xE7, 0x75),
                    Color.FromRgb(0xD4, 0xE1, 0x57),
                    Color.FromRgb(0xCD, 0xDC, 0x39),
                    Color.FromRgb(0xC0, 0xCA, 0x33),
                    Color.FromRgb(0xAF, 0xB4, 0x2B),
                    Color.FromRgb(0x9E, 0x9D, 0x24),
                    Color.FromRgb(0x82, 0x77, 0x17),
                    Color.FromRgb(0xFF, 0xFD, 0xE7),
                    Color.FromRgb(0xFF, 0xF9, 0xC4),
                    Color.FromRgb(0xFF, 0xF5, 0x9D),
                    Color.FromRgb(0xFF, 0xF1, 0x76),
                    Color.FromRgb(0xFF, 0xEE, 0x58),
                    Color.FromRgb(0xFF, 0xEB, 0x3B),
                    Color.FromRgb(0xFD, 0xD8, 0x35),
                    Color.FromRgb(0xFB, 0xC0, 0x2D),
                    Color.FromRgb(0xF9, 0xA8, 0x25),
                    Color.FromRgb(0xF5, 0x7F, 0x17),
                    Color.FromRgb(0xFF, 0xF8, 0xE1),
                    Color.FromRgb(0xFF, 0xEC, 0xB3),
                    Color.FromRgb(0xFF, 0xE0, 0x82),
                    Color.FromRgb(0xFF, 0xD5, 0x4F),
                    Color.FromRgb(0xFF, 0xCA, 0x28),
                    Color.FromRgb(0xFF, 0xC1, 0x07),
                    Color.FromRgb(0xFF, 0xB3, 0x00),
                    Color.FromRgb(0xFF, 0xA0, 0x00),
                    Color.FromRgb(0xFF, 0x8F, 0x00),
                    Color.FromRgb(0xFF, 0x6F, 0x00),
                    Color.FromRgb(0xFF, 0xF3, 0xE0),
                    Color.FromRgb(0xFF, 0xE0, 0xB2),
                    Color.FromRgb(0xFF, 0xCC, 0x80),
                    Color.FromRgb(0xFF, 0xB7, 0x4D),
                    Color.FromRgb(0xFF, 0xA7, 0x26),
                    Color.FromRgb(0xFF, 0x98, 0x00),
                    Color.FromRgb(0xFB, 0x8C, 0x00),
                    Color.FromRgb(0xF5, 0x7C, 0x00),
                    Color.FromRgb(0xEF, 0x6C, 0x00),
                    Color.FromRgb(0xE6, 0x51, 0x00),
                    Color.FromRgb(0xFB, 0xE9, 0xE7),
                    Color.FromRgb(0xFF, 0xCC, 0xBC),
                    Color.FromRgb(0xFF, 0xAB, 0x91),
                    Color.FromRgb(0xFF, 0x8A, 0x65),
                    Color.FromRgb(0xFF, 0x70, 0x43),
                    Color.FromRgb(0xFF, 0x57, 0x22),
                    Color.FromRgb(0xF4, 0x51, 0x1E),
                    Color.FromRgb(0xE6, 0x4A, 0x19),
                    Color.FromRgb(0xD8, 0x43, 0x15),
                    Color.FromRgb(0xBF, 0x36, 0x0C),
                    Color.FromRgb(0xEF, 0xEB, 0xE9),
                    Color.FromRgb(0xD7, 0xCC, 0xC8),
                    Color.FromRgb(0xBC, 0xAA, 0xA4),
                    Color.FromRgb(0xA1, 0x88, 0x7F),
                    Color.FromRgb(0x8D, 0x6E, 0x63),
                    Color.FromRgb(0x79, 0x55, 0x48),
                    Color.FromRgb(0x6D, 0x4C, 0x41),
                    Color.FromRgb(0x5D, 0x40, 0x37),
                    Color.FromRgb(0x4E, 0x34, 0x2E),
                    Color.FromRgb(0x3E, 0x27, 0x23),
                    Color.FromRgb(0xFA, 0xFA, 0xFA),
                    Color.FromRgb(0xF5, 0xF5, 0xF5),
                    Color.FromRgb(0xEE, 0xEE, 0xEE),
                    Color.FromRgb(0xE0, 0xE0, 0xE0),
                    Color.FromRgb(0xBD, 0xBD, 0xBD),
                    Color.FromRgb(0x9E, 0x9E, 0x9E),
                    Color.FromRgb(0x75, 0x75, 0x75),
                    Color.FromRgb(0x61, 0x61, 0x61),
                    Color.FromRgb(0x42, 0x42, 0x42),
                    Color.FromRgb(0x21, 0x21, 0x21),
                    Color.FromRgb(0xEC, 0xEF, 0xF1),
                    Color.FromRgb(0xCF, 0xD8, 0xDC),
                    Color.FromRgb(0xB0, 0xBE, 0xC5),
                    Color.FromRgb(0x90, 0xA4, 0xAE),
                    Color.FromRgb(0x78, 0x90, 0x9C),
                    Color.FromRgb(0x60, 0x7D, 0x8B),
                    Color.FromRgb(0x54, 0x6E, 0x7A),
                    Color.FromRgb(0x45, 0x5A, 0x64),
                    Color.FromRgb(0x37, 0x47, 0x4F),
                    Color.FromRgb(0x26, 0x32, 0x38),
                }
            };
        }

        /// <summary>
        /// Builds a 100-color palette computed from a ten-by-ten grid rather than a table.
        /// </summary>
        private static ColorPalette GetBasicPallet()
        {
            // Outer value h runs 10 down to 1 and, for each h, inner value s runs 0 to 9, so every
            // run of ten consecutive colors shares one h. Integer division scales both into byte
            // range: h=10 gives 255 and h=1 gives 25 (255/10 truncated), while s=0 gives 0 and s=9
            // gives 229 (2295/10). The third and fourth arguments are always 255. The query is
            // lazy and is only evaluated by the loop below.
            var colors =
                Enumerable
                .Reverse(Enumerable.Range(1, 10))
                .SelectMany(h => Enumerable.Range(0, 10), (h, s) => ColorEx.FromHSV(
                    (byte)(h * 255 / 10),
                    (byte)(s * 255 / 10),
                    255,
                    255
                ));

            // Palette object is created with the localized basic name and an empty color
            // collection.
            var pallet = new ColorPalette()
            {
                Name = Resources.Localization.Texts.ColorSettingsBasicPalletName,
            };

            // Enumerating here runs the query once, adding all 100 colors in grid order (h
            // descending, s ascending within each h).
            foreach (var color in colors)
            {
                pallet.Colors.Add(color);
            }

            return pallet;
        }

        /// <summary>
        /// Creates an empty-looking user palette of a fixed size so each slot can later be assigned
        /// in place.
        /// </summary>
        private static ColorPalette GetUserPallet(string name)
        {
            var pallet = new ColorPalette() { Name = name };

            // Fixed slot count of 10 * 4 = 40.
            for (int i = 0; i < 10 * 4; i++)
            {
                // default(Color) is the zero-initialized struct, so every slot starts with all
                // four channels, alpha included, at 0.
                pallet.Colors.Add(default);
            }

            return pallet;
        }
    }

    /// <summary>
    /// Named palette whose color collection raises change notifications through
    /// ObservableCollection, so edits to slots or added colors can be observed.
    /// </summary>
    public class ColorPalette : ValidatableBindable
    {
        /// <summary>
        /// New palettes start with a localized default name until one of the factories or a caller
        /// sets Name.
        /// </summary>
        private string name = Resources.Localization.Texts.ColorPaletteDefaultName;
        public string Name { get => name; set => Set(ref name, value); }
        /// <summary>
        /// Get-only, so the collection instance never changes for a palette; callers edit, add or
        /// remove items on it instead of replacing it.
        /// </summary>
        public ObservableCollection<Color> Colors { get; } = new ObservableCollection<Color>();
    }
}
