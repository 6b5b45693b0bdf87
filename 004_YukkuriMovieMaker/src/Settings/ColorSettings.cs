/*
 * Stores the user's colour palettes and which one is selected, and seeds four default palettes the
 * first time the list is empty. Initialize is the entry point. It repairs a null list and then
 * fills an empty one from three static builders: one makes an HSV grid, one a fixed table of
 * shades and one blank slots. Each palette is a ColorPalette, a bindable name plus an observable
 * list of colours, and both stored values here are written through Set. The selected index and the
 * palette list are separate properties, and nothing in this class keeps the index inside the
 * list's bounds.
 */
using System.Collections.ObjectModel;
using System.Windows.Media;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Plugin;
using YukkuriMovieMaker.Resources.Localization;

namespace YukkuriMovieMaker.Settings
{
    public class ColorSettings : SettingsBase<ColorSettings>
    {
        /// <summary>
        /// Index into Palettes. The default of 0 selects the first palette Initialize adds, the HSV
        /// grid. The setter does not check the value against Palettes.Count, so any integer is
        /// stored as given.
        /// </summary>
        private int selectedPaletteIndex = 0;

        public int SelectedPaletteIndex
        {
            get => selectedPaletteIndex;
            set => Set(ref selectedPaletteIndex, value);
        }

        /// <summary>
        /// Starts empty so that Initialize can tell a fresh settings object, which needs the
        /// default palettes, from one whose palettes were already loaded.
        /// </summary>
        private ObservableCollection<ColorPalette> palettes = [];

        public ObservableCollection<ColorPalette> Palettes
        {
            get => palettes;
            set => Set(ref palettes, value);
        }

        /// <summary>
        /// Defaults are added only when the list has no palettes. Palettes the user has edited,
        /// renamed or kept are left untouched. A user who deletes every palette gets all four
        /// defaults back on the next call.
        /// </summary>
        public override void Initialize()
        {
            // A deserialized settings file may leave the list null, so it is replaced before Count
            // is read.
            Palettes ??= [];

            if (Palettes.Count == 0)
            {
                //カラーパレットを初期化
                Palettes.Add(GetBasicPallet());
                // The order of these Add calls fixes the indices: 0 is the HSV grid, 1 the shade
                // table, and 2 and 3 are the two blank palettes.
                Palettes.Add(GetMaterialPallet());
                // Both custom palettes share one localized name and differ only in the appended
                // digit, "1" or "2".
                Palettes.Add(GetUserPallet(Texts.ColorSettingsCustomPalletName + "1"));
                Palettes.Add(GetUserPallet(Texts.ColorSettingsCustomPalletName + "2"));
            }
        }

        public override SettingsCategory Category => SettingsCategory.None;

        public override string Name => Texts.ColorSettingsName;

        public override bool HasSettingView => false;
        /// <summary>
        /// HasSettingView is false and reading this property throws NotSupportedException, so
        /// colour settings have no settings page of their own.
        /// </summary>
        public override object SettingView => throw new NotSupportedException();

        /// <summary>
        /// Builds a palette of 190 fixed RGB colours in 19 groups marked by the comments, from red
        /// through blueGrey. Each group has ten shades ordered from light to dark. Colors is a
        /// get-only collection, so the Colors = { ... } initializer adds each value to the list
        /// that ColorPalette already created rather than replacing that list.
        /// </summary>
        private static ColorPalette GetMaterialPallet()
        {
            return new ColorPalette
            {
                Name = Texts.ColorSettingsMaterialPalletName,
                Colors = {
                    //red
                    Color.FromRgb(255,235,238),
                    Color.FromRgb(255,205,210),
                    Color.FromRgb(239,154,154),
                    Color.FromRgb(229,115,115),
                    Color.FromRgb(239,83,80),
                    Color.FromRgb(244,67,54),
                    Color.FromRgb(229,57,53),
                    Color.FromRgb(211,47,47),
                    Color.FromRgb(198,40,40),
                    Color.FromRgb(183,28,28),
                    //pink
                    Color.FromRgb(252,228,236),
                    Color.FromRgb(248,187,208),
                    Color.FromRgb(244,143,177),
                    Color.FromRgb(240,98,146),
                    Color.FromRgb(236,64,122),
                    Color.FromRgb(233,30,99),
                    Color.FromRgb(216,27,96),
                    Color.FromRgb(194,24,91),
                    Color.FromRgb(173,20,87),
                    Color.FromRgb(136,14,79),
                    //purple
                    Color.FromRgb(243,229,245),
                    Color.FromRgb(225,190,231),
                    Color.FromRgb(206,147,216),
                    Color.FromRgb(186,104,200),
                    Color.FromRgb(171,71,188),
                    Color.FromRgb(156,39,176),
                    Color.FromRgb(142,36,170),
                    Color.FromRgb(123,31,162),
                    Color.FromRgb(106,27,154),
                    Color.FromRgb(74,20,140),
                    //deepPurple
                    Color.FromRgb(237,231,246),
                    Color.FromRgb(209,196,233),
                    Color.FromRgb(179,157,219),
                    Color.FromRgb(149,117,205),
                    Color.FromRgb(126,87,194),
                    Color.FromRgb(103,58,183),
                    Color.FromRgb(94,53,177),
                    Color.FromRgb(81,45,168),
                    Color.FromRgb(69,39,160),
                    Color.FromRgb(49,27,146),
                    //indigo
                    Color.FromRgb(232,234,246),
                    Color.FromRgb(197,202,233),
                    Color.FromRgb(159,168,218),
                    Color.FromRgb(121,134,203),
                    Color.FromRgb(92,107,192),
                    Color.FromRgb(63,81,181),
                    Color.FromRgb(57,73,171),
                    Color.FromRgb(48,63,159),
                    Color.FromRgb(40,53,147),
                    Color.FromRgb(26,35,126),
                    //blue
                    Color.FromRgb(227,242,253),
                    Color.FromRgb(187,222,251),
                    Color.FromRgb(144,202,249),
                    Color.FromRgb(100,181,246),
                    Color.FromRgb(66,165,245),
                    Color.FromRgb(33,150,243),
                    Color.FromRgb(30,136,229),
                    Color.FromRgb(25,118,210),
                    Color.FromRgb(21,101,192),
                    Color.FromRgb(13,71,161),
                    //lightBlue
                    Color.FromRgb(225, 245, 254),
                    Color.FromRgb(179, 229, 252),
                    Color.FromRgb(129, 212, 250),
                    Color.FromRgb(79, 195, 247),
                    Color.FromRgb(41, 182, 246),
                    Color.FromRgb(3, 169, 244),
                    Color.FromRgb(3, 155, 229),
                    Color.FromRgb(2, 136, 209),
                    Color.FromRgb(2, 119, 189),
                    Color.FromRgb(1, 87, 155),
                    //cyan
                    Color.FromRgb(224, 247, 250),
                    Color.FromRgb(178, 235, 242),
                    Color.FromRgb(128, 222, 234),
                    Color.FromRgb(77, 208, 225),
                    Color.FromRgb(38, 198, 218),
                    Color.FromRgb(0, 188, 212),
                    Color.FromRgb(0, 172, 193),
                    Color.FromRgb(0, 151, 167),
                    Color.FromRgb(0, 131, 143),
                    Color.FromRgb(0, 96, 100),
                    //teal
                    Color.FromRgb(224, 242, 241),
                    Color.FromRgb(178, 223, 219),
                    Color.FromRgb(128, 203, 196),
                    Color.FromRgb(77, 182, 172),
                    Color.FromRgb(38, 166, 154),
                    Color.FromRgb(0, 150, 136),
                    Color.FromRgb(0, 137, 123),
                    Color.FromRgb(0, 121, 107),
                    Color.FromRgb(0, 105, 92),
                    Color.FromRgb(0, 77, 64),
                    //green
                    Color.FromRgb(232, 245, 233),
                    Color.FromRgb(200, 230, 201),
                    Color.FromRgb(165, 214, 167),
                    Color.FromRgb(129, 199, 132),
                    Color.FromRgb(102, 187, 106),
                    Color.FromRgb(76, 175, 80),
                    Color.FromRgb(67, 160, 71),
                    Color.FromRgb(56, 142, 60),
                    Color.FromRgb(46, 125, 50),
                    Color.FromRgb(27, 94, 32),
                    //lightGreen
                    Color.FromRgb(241, 248, 233),
                    Color.FromRgb(220, 237, 200),
                    Color.FromRgb(197, 225, 165),
                    Color.FromRgb(174, 213, 129),
                    Color.FromRgb(156, 204, 101),
                    Color.FromRgb(139, 195, 74),
                    Color.FromRgb(124, 179, 66),
                    Color.FromRgb(104, 159, 56),
                    Color.FromRgb(85, 139, 47),
                    Color.FromRgb(51, 105, 30),
                    //lime
                    Color.FromRgb(249, 251, 231),
                    Color.FromRgb(240, 244, 195),
                    Color.FromRgb(230, 238, 156),
                    Color.FromRgb(220, 231, 117),
                    Color.FromRgb(212, 225, 87),
                    Color.FromRgb(205, 220, 57),
                    Color.FromRgb(192, 202, 51),
                    Color.FromRgb(175, 180, 43),
                    Color.FromRgb(158, 157, 36),
                    Color.FromRgb(130, 119, 23),
                    //yellow
                    Color.FromRgb(255, 253, 231),
                    Color.FromRgb(255, 249, 196),
                    Color.FromRgb(255, 245, 157),
                    Color.FromRgb(255, 241, 118),
                    Color.FromRgb(255, 238, 88),
                    Color.FromRgb(255, 235, 59),
                    Color.FromRgb(253, 216, 53),
                    Color.FromRgb(251, 192, 45),
                    Color.FromRgb(249, 168, 37),
                    Color.FromRgb(245, 127, 23),
                    //amber
                    Color.FromRgb(255, 248, 225),
                    Color.FromRgb(255, 236, 179),
                    Color.FromRgb(255, 224, 130),
                    Color.FromRgb(255, 213, 79),
                    Color.FromRgb(255, 202, 40),
                    Color.FromRgb(255, 193, 7),
                    Color.FromRgb(255, 179, 0),
                    Color.FromRgb(255, 160, 0),
                    Color.FromRgb(255, 143, 0),
                    Color.FromRgb(255, 111, 0),
                    //orange
                    Color.FromRgb(255, 243, 224),
                    Color.FromRgb(255, 224, 178),
                    Color.FromRgb(255, 204, 128),
                    Color.FromRgb(255, 183, 77),
                    Color.FromRgb(255, 167, 38),
                    Color.FromRgb(255, 152, 0),
                    Color.FromRgb(251, 140, 0),
                    Color.FromRgb(245, 124, 0),
                    Color.FromRgb(239, 108, 0),
                    Color.FromRgb(230, 81, 0),
                    //deepOrange
                    Color.FromRgb(251, 233, 231),
                    Color.FromRgb(255, 204, 188),
                    Color.FromRgb(255, 171, 145),
                    Color.FromRgb(255, 138, 101),
                    Color.FromRgb(255, 112, 67),
                    Color.FromRgb(255, 87, 34),
                    Color.FromRgb(244, 81, 30),
                    Color.FromRgb(230, 74, 25),
                    Color.FromRgb(216, 67, 21),
                    Color.FromRgb(191, 54, 12),
                    //brown
                    Color.FromRgb(239, 235, 233),
                    Color.FromRgb(215, 204, 200),
                    Color.FromRgb(188, 170, 164),
                    Color.FromRgb(161, 136, 127),
                    Color.FromRgb(141, 110, 99),
                    Color.FromRgb(121, 85, 72),
                    Color.FromRgb(109, 76, 65),
                    Color.FromRgb(93, 64, 55),
                    Color.FromRgb(78, 52, 46),
                    Color.FromRgb(62, 39, 35),
                    //grey
                    Color.FromRgb(250, 250, 250),
                    Color.FromRgb(245, 245, 245),
                    Color.FromRgb(238, 238, 238),
                    Color.FromRgb(224, 224, 224),
                    Color.FromRgb(189, 189, 189),
                    Color.FromRgb(158, 158, 158),
                    Color.FromRgb(117, 117, 117),
                    Color.FromRgb(97, 97, 97),
                    Color.FromRgb(66, 66, 66),
                    Color.FromRgb(33, 33, 33),
                    //blueGrey
                    Color.FromRgb(236, 239, 241),
                    Color.FromRgb(207, 216, 220),
                    Color.FromRgb(176, 190, 197),
                    Color.FromRgb(144, 164, 174),
                    Color.FromRgb(120, 144, 156),
                    Color.FromRgb(96, 125, 139),
                    Color.FromRgb(84, 110, 122),
                    Color.FromRgb(69, 90, 100),
                    Color.FromRgb(55, 71, 79),
                    Color.FromRgb(38, 50, 56),
                }
            };
        }

        /// <summary>
        /// Builds a 10 by 10 grid of 100 colours, all at full value. The outer loop picks the hue
        /// and the inner loop the saturation, so each run of ten colours is one hue going from
        /// saturation 0 upward.
        /// </summary>
        private static ColorPalette GetBasicPallet()
        {
            // Both indices are scaled by 25.5 and truncated to a byte. For hue, h = 10 gives 255,
            // h = 9 gives 229 (from 229.5) and h = 1 gives 25. For saturation, s = 0 gives 0 and s
            // = 9 gives 229. Hue index 0 is never produced, so the hues run 255, 229, 204, 178,
            // 153, 127, 102, 76, 51, 25.
            var colors = from h in Enumerable.Range(1, 10).Reverse() //色相を360度の円で見た時に赤は360度なので、逆順にして赤色スタートのレインボーにする
                         from s in Enumerable.Range(0, 10)
                         select ColorEx.FromHSV(
                             (byte)(h * (255d / 10d)),
                             (byte)(s * (255d / 10d)),
                             byte.MaxValue
                         );

            var p = new ColorPalette
            {
                Name = Texts.ColorSettingsBasicPalletName
            };

            // The query is lazy, so the HSV conversions run while this loop enumerates it.
            foreach (var c in colors)
            {
                p.Colors.Add(c);
            }

            return p;
        }

        /// <summary>
        /// Creates a palette of 40 empty slots. Each slot is default(Color), whose channels, alpha
        /// included, are all zero, so every slot is fully transparent until a colour is assigned.
        /// </summary>
        private static ColorPalette GetUserPallet(string name)
        {
            var p = new ColorPalette
            {
                Name = name
            };

            for (var i = 0; i < 40; i++)
            {
                p.Colors.Add(default);
            }

            return p;
        }
    }

    /// <summary>
    /// A named, bindable list of colours. The Colors instance is created once and never replaced;
    /// only its contents change, so bindings to it stay attached while colours are added, removed
    /// or overwritten.
    /// </summary>
    public class ColorPalette : ValidatableBindable
    {
        /// <summary>
        /// Starts with a localized default name, which the builders in ColorSettings overwrite
        /// through their object initializers.
        /// </summary>
        private string name = Texts.ColorPaletteDefaultName;

        public ObservableCollection<Color> Colors { get; } = [];

        public string Name
        {
            get => name;
            set => Set(ref name, value);
        }
    }
}
