/*
 * Defines a timer shape: settings for a counting number (start value, count direction, playback
 * rate, display format) and for how its text is styled, each shown in the property editor through
 * its Display attribute. These settings go out three ways: to a renderer through
 * CreateShapeSource, to exo filter text for shape items and masks, and to a SharedDataStore as a
 * TimerShapeParameterData snapshot. LoadSharedData copies a stored snapshot back one member at a
 * time. For that reason the Data class and this class must list the same members with the same
 * defaults.
 */
using Microsoft.Win32;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using YukkuriMovieMaker.Commons;
using YukkuriMovieMaker.Controls;
using YukkuriMovieMaker.Exo;
using YukkuriMovieMaker.Plugin.Shape;
using YukkuriMovieMaker.Resources;
using YukkuriMovieMaker.Resources.Localization;
using YukkuriMovieMaker.Settings;
using System.Windows.Media;

namespace YukkuriMovieMaker.Project.Items
{
    /// <summary>
    /// Implementing IResourceItem lets the chosen font be reported as a timeline resource through
    /// GetResources.
    /// </summary>
    public class TimerShapeParameter : ShapeParameterBase, IResourceItem
    {
        public TimerShapeParameter(SharedDataStore sharedData) : base(sharedData)
        {
        }

        [Display(Name = nameof(Texts.TimerShapeParameterFormatName), Description = nameof(Texts.TimerShapeParameterFormatDesc), Order = 31, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TimerShapeFormat Format { get => format; set => Set(ref format, value); }
        /// <summary>
        /// The default format is mmssff. TimerShapeParameterData uses the same default, so change
        /// both together.
        /// </summary>
        private TimerShapeFormat format = TimerShapeFormat.mmssff;

        /// <summary>
        /// The slider's -100 to 100 range is set apart from the int.MinValue and int.MaxValue
        /// arguments given to the Animation. The same three Animation arguments are repeated in
        /// TimerShapeParameterData.
        /// </summary>
        [Display(Name = nameof(Texts.TimerShapeParameterInitialValueName), Description = nameof(Texts.TimerShapeParameterInitialValueDesc), Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider(nameof(Texts.StringFormatF2), nameof(Texts.SecUnit), -100, 100, ResourceType = typeof(Texts))]
        public Animation InitialValue { get; } = new Animation(0, int.MinValue, int.MaxValue);

        [Display(Name = nameof(Texts.TimerShapeParameterDirectionName), Description = nameof(Texts.TimerShapeParameterDirectionDesc), Order = 31, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public TimerCountDirection Direction { get => direction; set => Set(ref direction, value); }
        private TimerCountDirection direction;

        /// <summary>
        /// The rate is in percent with a default of 100. The slider shows 0 to 1000, while the
        /// Animation arguments reach 100000.
        /// </summary>
        [Display(Name = nameof(Texts.TimerShapeParameterPlaybackRateName), Description = nameof(Texts.TimerShapeParameterPlaybackRateDesc), Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider(nameof(Texts.StringFormatF1), "%", 0, 1000)]
        public Animation PlaybackRate { get; } = new Animation(100, 0, 100000);

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterFontName), Description = nameof(Texts.TimerShapeParameterFontDesc), Order = 31, ResourceType = typeof(Texts))]
        [FontComboBox]
        public string Font { get => font; set => Set(ref font, value); }
        /// <summary>
        /// GetResources reports this font only when it is not null or empty.
        /// </summary>
        private string font = Texts.DefaultFont;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterFontSizeName), Description = nameof(Texts.TimerShapeParameterFontSizeDesc), Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider(nameof(Texts.StringFormatF1), "px", 1, 50)]
        public Animation FontSize { get; } = new Animation(34, 1, 100000);

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterLetterSpacing2Name), Description = nameof(Texts.TimerShapeParameterLetterSpacing2Desc), Order = 31, ResourceType = typeof(Texts))]
        [AnimationSlider(nameof(Texts.StringFormatF1), "px", -100, 100)]
        public Animation LetterSpacing2 { get; } = new Animation(0, -100000, 100000);

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterBasePointName), Description = nameof(Texts.TimerShapeParameterBasePointDesc), Order = 31, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public BasePoint BasePoint { get => basePoint; set => Set(ref basePoint, value); }
        private BasePoint basePoint;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterFontColorName), Description = nameof(Texts.TimerShapeParameterFontColorDesc), Order = 31, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color FontColor { get => fontColor; set => Set(ref fontColor, value); }
        private Color fontColor = Colors.White;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterStyleName), Description = nameof(Texts.TimerShapeParameterStyleDesc), Order = 31, ResourceType = typeof(Texts))]
        [EnumComboBox]
        public Style Style { get => style; set => Set(ref style, value); }
        private Style style;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterStyleColorName), Description = nameof(Texts.TimerShapeParameterStyleColorDesc), Order = 31, ResourceType = typeof(Texts))]
        [ColorPicker]
        public Color StyleColor { get => styleColor; set => Set(ref styleColor, value); }
        private Color styleColor = Colors.Black;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterBoldName), Description = nameof(Texts.TimerShapeParameterBoldDesc), Order = 31, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Bold { get => bold; set => Set(ref bold, value); }
        private bool bold = false;

        [Display(GroupName = nameof(Texts.TextGroupName), Name = nameof(Texts.TimerShapeParameterItalicName), Description = nameof(Texts.TimerShapeParameterItalicDesc), Order = 31, ResourceType = typeof(Texts))]
        [ToggleSlider]
        public bool Italic { get => italic; set => Set(ref italic, value); }
        private bool italic = false;

        /// <summary>
        /// Used only by JSON deserialization. It chains to the main constructor with null! as the
        /// shared store.
        /// </summary>
        [Obsolete("JsonSerializer用")]
        public TimerShapeParameter() : this(null!)
        {
        }

        /// <summary>
        /// Builds two exo sections: a text object, then an animation-effect section. Its track0 to
        /// track2 carry InitialValue, PlaybackRate and FontSize at keyFrameIndex with "F2"
        /// formatting. Its param line passes colors, enum values and the font as
        /// semicolon-separated local assignments. Each color is 0x plus two hex digits per channel
        /// with alpha dropped, so default white gives color1=0xFFFFFF and default black gives
        /// color2=0x000000. Enums are written as their integer values, so reordering
        /// TimerShapeFormat, Style or TimerCountDirection changes the output.
        /// </summary>
        public override IEnumerable<string> CreateShapeItemExoFilter(int keyFrameIndex, ExoOutputDescription desc)
        {
            int fps = desc.VideoInfo.FPS;
            return [
            $"_name=テキスト\r\ntext={ExoHelper.GetExoHexString("集中線")}",
            $"_name=アニメーション効果\r\n" +
            $"track0={InitialValue.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"track1={PlaybackRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"track2={FontSize.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"name=タイマー@YMM4-2\r\n" +
            $"param=" +
            $"local color1=0x{FontColor.R:X2}{FontColor.G:X2}{FontColor.B:X2};" +
            $"local color2=0x{StyleColor.R:X2}{StyleColor.G:X2}{StyleColor.B:X2};" +
            $"local format={(int)Format};" +
            $"local style={(int)Style};" +
            $"local font=\"{Font}\";" +
            $"local direction={(int)Direction};" +
            $"\r\n",
            ];
        }

        /// <summary>
        /// Mask output has no text section. It writes a settings section with the same tracks and
        /// params as the shape item, then a drawing section driven by shapeMaskParameters. In the
        /// drawing section, _disable is 0 when the mask is enabled and 1 otherwise. Its tracks
        /// carry X, Y, Rotation and Blur, and isInverted is written as the literal true or false.
        /// </summary>
        public override IEnumerable<string> CreateMaskExoFilter(int keyFrameIndex, ExoOutputDescription desc, ShapeMaskExoOutputDescription shapeMaskParameters)
        {
            int fps = desc.VideoInfo.FPS;

            return [
            $"_name=アニメーション効果\r\n" +
            $"track0={InitialValue.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"track1={PlaybackRate.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"track2={FontSize.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
            $"name=タイマーマスク（設定）@YMM4-2\r\n" +
            $"param=" +
            $"local color1=0x{FontColor.R:X2}{FontColor.G:X2}{FontColor.B:X2};" +
            $"local color2=0x{StyleColor.R:X2}{StyleColor.G:X2}{StyleColor.B:X2};" +
            $"local format={(int)Format};" +
            $"local style={(int)Style};" +
            $"local font=\"{Font}\";" +
            $"local direction={(int)Direction};" +
            $"\r\n",
                $"_name=アニメーション効果\r\n" +
                $"_disable={(shapeMaskParameters.IsEnabled ? 0 : 1)}\r\n" +
                $"track0={shapeMaskParameters.X.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track1={shapeMaskParameters.Y.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track2={shapeMaskParameters.Rotation.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"track3={shapeMaskParameters.Blur.ToExoString(keyFrameIndex, "F2", fps)}\r\n" +
                $"name=タイマーマスク（描画）@YMM4-2\r\n" +
                $"param=" +
                $"local isInverted={(shapeMaskParameters.IsInverted ? "true" : "false")}\r\n",
            ];
        }
        /// <summary>
        /// Lists the four Animation members. Format, colors, font and the other settings are plain
        /// values and are not returned here.
        /// </summary>
        protected override IEnumerable<IAnimatable> GetAnimatables() => [InitialValue, PlaybackRate, FontSize, LetterSpacing2,];

        /// <summary>
        /// Saves a TimerShapeParameterData built from the current values. LoadSharedData reads the
        /// same type back.
        /// </summary>
        protected override void SaveSharedData(SharedDataStore storage)
        {
            storage.Save(new TimerShapeParameterData(this));
        }

        protected override void LoadSharedData(SharedDataStore sharedData)
        {
            var item = sharedData.Load<TimerShapeParameterData>();
            // When nothing of this type is stored, every current value is kept as it is.
            if (item is null)
            {
                return;
            }

            // Plain values go through the property setters so that Set runs for each one. The
            // Animation properties are get-only, so their contents are brought in with CopyFrom
            // and the instances are not replaced.
            Font = item.Font;
            InitialValue.CopyFrom(item.InitialValue);
            PlaybackRate.CopyFrom(item.PlaybackRate);
            FontSize.CopyFrom(item.FontSize);
            FontColor = item.FontColor;
            Style = item.Style;
            StyleColor = item.StyleColor;
            Format = item.Format;
            Direction = item.Direction;
            Bold = item.Bold;
            Italic = item.Italic;
            LetterSpacing2.CopyFrom(item.LetterSpacing2);
            BasePoint = item.BasePoint;
        }

        /// <summary>
        /// Each call creates a new TimerShapeParameterSource from the devices and this parameter
        /// object.
        /// </summary>
        public override Player.Video.IShapeSource CreateShapeSource(IGraphicsDevicesAndContext devices)
        {
            return new Player.Video.Items.ShapeGeometry.TimerShapeParameterSource(devices, this);
        }
        /// <summary>
        /// Yields one font resource when Font is set, and nothing when it is null or empty.
        /// </summary>
        public IEnumerable<TimelineResource> GetResources()
        {
            if (!string.IsNullOrEmpty(Font)) yield return TimelineResource.FromFont(Font);
        }
    }

    /// <summary>
    /// A plain holder for the thirteen values saved to the shared store. Its defaults match those
    /// of TimerShapeParameter.
    /// </summary>
    public class TimerShapeParameterData
    {
        public Style Style { get; set; }
        public TimerCountDirection Direction { get; set; }
        public bool Bold { get; set; }
        public bool Italic { get; set; }
        public BasePoint BasePoint { get; set; }
        public string Font { get; set; } = Texts.DefaultFont;

        /// <summary>
        /// The Animation members are get-only. They are created here and filled in the constructor
        /// with CopyFrom.
        /// </summary>
        public Animation InitialValue { get; } = new Animation(0, int.MinValue, int.MaxValue);
        public Animation PlaybackRate { get; } = new Animation(100, 0, 100000);

        public Animation FontSize { get; } = new Animation(34, 1, 100000);
        public Color FontColor { get; set; } = Colors.White;
        public Color StyleColor { get; set; } = Colors.Black;
        public TimerShapeFormat Format { get; set; } = TimerShapeFormat.mmssff;
        public Animation LetterSpacing2 { get; } = new Animation(0, -100000, 100000);

        /// <summary>
        /// Copies every value from the target. A new setting added to TimerShapeParameter needs a
        /// property here, a line in this constructor and a line in LoadSharedData.
        /// </summary>
        public TimerShapeParameterData(TimerShapeParameter target)
        {
            Font = target.Font;
            InitialValue.CopyFrom(target.InitialValue);
            PlaybackRate.CopyFrom(target.PlaybackRate);
            FontSize.CopyFrom(target.FontSize);
            FontColor = target.FontColor;
            Style = target.Style;
            StyleColor = target.StyleColor;
            Format = target.Format;
            Direction = target.Direction;
            Bold = target.Bold;
            Italic = target.Italic;
            LetterSpacing2.CopyFrom(target.LetterSpacing2);
            BasePoint = target.BasePoint;
        }
    }
}
